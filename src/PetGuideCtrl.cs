/*
 * Moves one bubble between targets and its own window. The static Attach and Dettach entry points
 * forward to the instance that woke last. Attach reparents the bubble under a target transform,
 * turns on one of four arrows, wraps the text to fit and shows the bubble; Dettach puts it back
 * under its first parent, hidden. Text layout runs HandleInputText, which calls ParseText to
 * measure each character with the global UI font and break lines at m_ScreenWidth, then AddText to
 * join the lines, and finally stretches the background to the line count. m_OnWordTap ties the
 * words to taps: ShowWord stores it after Attach (which clears it), and OnClick consumes it, so
 * one tap runs at most one step of the guide.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using PrideLor.Client.Data.Chat;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;

/// <summary>
/// Tutorial speech bubble with a direction arrow: the pet guide's window (UI_PetGuide), shown on
/// each entry to the pet room until the guide is done. The statics reach a single instance and do
/// nothing until Awake has run; the last instance to wake wins. While shown it speaks the guide's
/// words that the pet room's screens broadcast ("PetGuide_" + word): the bubble shows the word in
/// its own window and a tap on it finishes the word (its step saved, "PetGuide_Finish..." broadcast to
/// the screen that goes on from there); the egg's word is a tips box.
/// </summary>
public class PetGuideCtrl : UIWnd
{
    /// <summary>
    /// Widest a line may grow, in the label's scaled units, before ParseText starts a new line.
    /// </summary>
    [SerializeField]
    float m_ScreenWidth = 150;

    /// <summary>
    /// Label the wrapped lines are written into; its x scale doubles as the font scale used for
    /// measuring.
    /// </summary>
    [SerializeField]
    UILabel m_txtData;

    /// <summary>
    /// Background sprite whose y scale is set to the text height plus 20; that height also places
    /// the bottom arrow.
    /// </summary>
    [SerializeField]
    UISprite m_picBackGround;

    /// <summary>
    /// The four arrow objects; Attach turns on at most one of them, matching the direction it is
    /// given.
    /// </summary>
    [SerializeField]
    private GameObject m_objArrowT;
    [SerializeField]
    private GameObject m_objArrowB;
    [SerializeField]
    private GameObject m_objArrowL;
    [SerializeField]
    private GameObject m_objArrowR;
    /// <summary>
    /// Tween that bobs the active arrow; Attach sets its end offset for each direction and then
    /// resets it.
    /// </summary>
    [SerializeField]
    private TweenPosition m_ArrowTween;
    /// <summary>
    /// Moved by Attach to one of the m_arrPos spots for each direction.
    /// </summary>
    [SerializeField]
    private GameObject m_objHead;
    /// <summary>
    /// Head spots, read by index: 0 for L2R, 1 for R2L, 2 for T2B, 3 for B2T and also for no arrow,
    /// so at least four entries are needed.
    /// </summary>
    [SerializeField]
    private GameObject[] m_arrPos;

    /// <summary>
    /// Width of the text when it fits on one line, or -1 once it wraps or is empty; ParseText
    /// writes it and HandleInputText reads it straight after.
    /// </summary>
    private float m_FirstRowWidth = 0;

    /// <summary>
    /// Parent the bubble had at Awake; Dettach returns it here and ShowWord attaches to it.
    /// </summary>
    private Transform m_parentTrans;
    /// <summary>
    /// Instance that every static method forwards to; null until an Awake has run, so those calls
    /// do nothing before then.
    /// </summary>
    static private PetGuideCtrl s_petGuideArrow = null;

    // What a tap on the bubble does while it shows a word (null while it points at a target).
    private Callback m_OnWordTap = null;

    /// <summary>
    /// Records the starting parent before anything can reparent the bubble, and publishes this
    /// instance to the statics.
    /// </summary>
    void Awake()
    {
        s_petGuideArrow = this;
        GlobalFunc.SetFont(gameObject);
        m_parentTrans = transform.parent;

        Dettach();
    }

    /// <summary>
    /// Subscribes to the five guide words only while shown; OnHideWnd removes the same five, so a
    /// word broadcast while hidden reaches no handler here.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        Messenger.AddListener("PetGuide_PetRoomHelpWord", OnPetRoomHelpWord);
        Messenger.AddListener("PetGuide_GetEgg", OnGetEgg);
        Messenger.AddListener("PetGuide_GoHatch", OnGoHatch);
        Messenger.AddListener("PetGuide_SpeedUpWord", OnSpeedUpWord);
        Messenger.AddListener("PetGuide_Other1", OnOther1);
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        Messenger.RemoveListener("PetGuide_PetRoomHelpWord", OnPetRoomHelpWord);
        Messenger.RemoveListener("PetGuide_GetEgg", OnGetEgg);
        Messenger.RemoveListener("PetGuide_GoHatch", OnGoHatch);
        Messenger.RemoveListener("PetGuide_SpeedUpWord", OnSpeedUpWord);
        Messenger.RemoveListener("PetGuide_Other1", OnOther1);
        base.OnHideWnd();
    }

    /// <summary>
    /// The handler is taken and cleared before it runs, so one that calls ShowWord for a following
    /// word installs a new handler that survives, while one that sets nothing leaves later taps
    /// doing nothing.
    /// </summary>
    void OnClick()
    {
        Callback onWordTap = m_OnWordTap;
        m_OnWordTap = null;
        if (onWordTap != null)
        {
            onWordTap();
        }
    }

    /// <summary>
    /// The word's text in the bubble back in the guide's own window, with no arrow; a tap on it goes on.
    /// </summary>
    void ShowWord(string strTipsKey, Callback onWordTap)
    {
        // Attach clears m_OnWordTap, so the handler has to be stored after it, not before.
        Attach(SystemTips.GetTipsContent(strTipsKey), m_parentTrans, GuideArrowDir.None, false, Vector3.zero, Vector3.zero, GameLayer.UI);
        m_OnWordTap = onWordTap;
    }

    void OnPetRoomHelpWord()
    {
        // The tap saves PetRoomHelpWord, which moves the local step to PetRoomHelpClose (4), and
        // tells the room's screen to go on.
        ShowWord("PetGuide_PetRoomHelpWord", delegate()
        {
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.PetRoomHelpWord);
            Messenger.Broadcast("PetGuide_FinishPetRoomHelpWord");
        });
    }

    /// <summary>
    /// The tips box telling of the incubator and of where eggs come from; its OK leads to the incubator.
    /// </summary>
    void OnGetEgg()
    {
        // OK saves ShowGetEggTipbox, which moves the local step to GoIncubator1 (7), then runs the
        // go-hatch word directly instead of waiting for its broadcast.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("PetGuide_ShowGetEggTipbox"), delegate()
        {
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.ShowGetEggTipbox);
            OnGoHatch();
        });
    }

    /// <summary>
    /// The room's word toward the incubator (Pet_RoomCtrl.TipsBoxResult_ClickYes); its tap lets the
    /// pet scene point at the incubator itself.
    /// </summary>
    void OnGoHatch()
    {
        // The tap handler is set only after this call returns, so an Attach made during the call,
        // which clears m_OnWordTap, cannot wipe it.
        CSceneBehaviour.Current.GetComponent<PetScene>().PetRoomCtrl.TipsBoxResult_ClickYes();
        m_OnWordTap = delegate()
        {
            Messenger.Broadcast("PetGuide_FinishGoHatch");
        };
    }

    void OnSpeedUpWord()
    {
        // Two words in a row: the first tap shows the level-up word, and only the second tap saves
        // a step, LevelUpWord, moving the local step to ClickSpeedUp (13).
        ShowWord("PetGuide_SpeedUpWord", delegate()
        {
            ShowWord("PetGuide_LevelUpWord", delegate()
            {
                PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.LevelUpWord);
                Messenger.Broadcast("PetGuide_FinishLevelUpWord");
            });
        });
    }

    /// <summary>
    /// The last two words; after them the guide is done, which the server keeps, and its window hides.
    /// </summary>
    void OnOther1()
    {
        ShowWord("PetGuide_Other1", delegate()
        {
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.Other1);
            ShowWord("PetGuide_Other2", delegate()
            {
                PetGuideData.SendSavePetGuideStep(PetGuideData.PetGuideStep.MAX);
                // The local step becomes Other2 + 1, which is MAX, so CheckPetGuideFinish turns
                // true before the window hides.
                PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.Other2);
                Dettach();
                UIMgr.HideUI(UIID);
            });
        });
    }

    /// <summary>
    /// Sends the bubble back to its own window, hidden; this does nothing before any Awake.
    /// </summary>
    static public void DettachPetGuideArrow()
    {
        if (s_petGuideArrow != null)
        {
            s_petGuideArrow.Dettach();
        }
    }

    /// <summary>
    /// Each static variant forwards to s_petGuideArrow. The InScene variants use the Scene_UI
    /// layer, on which Attach also turns the bubble 180 degrees about Y. The variants taking posTL
    /// and posBR show the block over that rectangle; the others hide it.
    /// </summary>
    static public void AttachPetGuideArrow(string strTxt, Transform arrowNode, GuideArrowDir arrowDir)
    {
        if(s_petGuideArrow != null)
        {
            s_petGuideArrow.Attach(strTxt, arrowNode, arrowDir, false, Vector3.zero, Vector3.zero, GameLayer.UI);
        }
    }

    static public void AttachPetGuideArrowIn3DScene(string strTxt, Transform arrowNode, GuideArrowDir arrowDir)
    {
        if(s_petGuideArrow != null)
        {
            s_petGuideArrow.Attach(strTxt, arrowNode, arrowDir, false, Vector3.zero, Vector3.zero, GameLayer.Scene_UI);
        }
    }

    static public void AttachPetGuideArrow(string strTxt, Transform arrowNode, GuideArrowDir arrowDir, Vector3 posTL, Vector3 posBR)
    {
        if(s_petGuideArrow != null)
        {
            s_petGuideArrow.Attach(strTxt, arrowNode, arrowDir, true, posTL,  posBR, GameLayer.UI);
        }
    }

    static public void AttachPetGuideArrowIn3DScene(string strTxt, Transform arrowNode, GuideArrowDir arrowDir, Vector3 posTL, Vector3 posBR)
    {
        if(s_petGuideArrow != null)
        {
            s_petGuideArrow.Attach(strTxt, arrowNode, arrowDir, true, posTL,  posBR, GameLayer.Scene_UI);
        }
    }

    /// <summary>
    /// Acts only while the bubble hangs under another parent: it goes back under m_parentTrans with
    /// its transform reset, on the UI layer, and deactivated. Under its own parent the call changes
    /// nothing, not even whether the bubble is active.
    /// </summary>
    public void Dettach()
    {
        if (transform.parent != m_parentTrans)
        {
            transform.parent                = m_parentTrans;
            transform.localPosition         = Vector3.zero;
            transform.localRotation         = Quaternion.Euler(0, 0, 0);
            transform.localScale            = Vector3.one;
            GlobalFunc.SetLayer(gameObject, GameLayer.UI);
            transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clearing the pending word tap first means that pointing at a target cancels any word the
    /// player has not yet tapped.
    /// </summary>
    public void Attach(string strTxt, Transform arrowNode, GuideArrowDir arrowDir, bool isBlocking, Vector3 posTL, Vector3 posBR, GameLayer gameLayer)
    {
        m_OnWordTap = null;
        GlobalFunc.SetLayer(gameObject, gameLayer);

        // The bubble sits at the target's origin, offset by -10 on the target's local z.
        transform.parent            = arrowNode;
        transform.localPosition     = new Vector3(0, 0, -10);
        // Only the 3D scene layer turns the bubble about Y; on the UI layer its rotation is reset
        // to none.
        if(gameLayer == GameLayer.Scene_UI)
        {
            transform.localRotation     = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.localRotation     = Quaternion.Euler(0, 0, 0);
        }
        transform.localScale        = Vector3.one;

        // The text is filtered before layout, so line breaks are measured on the text that is
        // actually shown.
        string strName              = CChatDenyMgr.FilterChatDeny(strTxt);

        // The label's current x scale serves as the font scale, both for measuring and for
        // re-scaling the label in AddText.
        HandleInputText(strName, m_ScreenWidth, m_txtData.transform.localScale.x);

        // Each branch shows one arrow, sets the tween's end offset to ±20 on a single axis, and
        // moves the head to its m_arrPos entry.
        if (arrowDir == GuideArrowDir.L2R)
        {
            m_objArrowL.gameObject.SetActive(true);
            m_objArrowB.gameObject.SetActive(false);
            m_objArrowT.gameObject.SetActive(false);
            m_objArrowR.gameObject.SetActive(false);
            m_ArrowTween.to = new Vector3(-20, 0, 0);

            m_objHead.transform.position = m_arrPos[0].transform.position;

        }
        else if (arrowDir == GuideArrowDir.R2L)
        {
            m_objArrowL.gameObject.SetActive(false);
            m_objArrowB.gameObject.SetActive(false);
            m_objArrowT.gameObject.SetActive(false);
            m_objArrowR.gameObject.SetActive(true);
            m_ArrowTween.to = new Vector3(20, 0, 0);

            m_objHead.transform.position = m_arrPos[1].transform.position;
        }
        else if (arrowDir == GuideArrowDir.T2B)
        {
            m_objArrowL.gameObject.SetActive(false);
            m_objArrowB.gameObject.SetActive(true);
            m_objArrowT.gameObject.SetActive(false);
            m_objArrowR.gameObject.SetActive(false);
            m_ArrowTween.to = new Vector3(0, 20, 0);
            // HandleInputText has already resized the background, so this reads its new height h
            // and puts the arrow at y = -h - 20; for example h = 80 gives -100.
            Vector3 tmpPos = m_objArrowB.transform.localPosition;
            tmpPos.y = -m_picBackGround.transform.localScale.y - 20;
            m_objArrowB.transform.localPosition = tmpPos;

            m_objHead.transform.position = m_arrPos[2].transform.position;
        }
        else if (arrowDir == GuideArrowDir.B2T)
        {
            m_objArrowL.gameObject.SetActive(false);
            m_objArrowB.gameObject.SetActive(false);
            m_objArrowT.gameObject.SetActive(true);
            m_objArrowR.gameObject.SetActive(false);
            m_ArrowTween.to = new Vector3(0, -20, 0);

            m_objHead.transform.position = m_arrPos[3].transform.position;
        }
        else
        {
            // With no direction, every arrow is hidden and the head goes to the B2T spot.
            m_objArrowL.gameObject.SetActive(false);
            m_objArrowB.gameObject.SetActive(false);
            m_objArrowT.gameObject.SetActive(false);
            m_objArrowR.gameObject.SetActive(false);
            m_ArrowTween.to = new Vector3(0, 20, 0);

            m_objHead.transform.position = m_arrPos[3].transform.position;
        }

        // With no blocking rectangle, any block left over from an earlier attach is hidden.
        if (isBlocking)
        {
            GuideBlockControl.ShowBlock(posTL, posBR);
        }
        else
        {
            GuideBlockControl.HideBlock();
        }
        // Reset comes after the new end offset is set, so the bob starts over toward this
        // direction.
        m_ArrowTween.Reset();

        transform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only the line list is used here. Background height = line count × fontSize + 20; for example
    /// 3 lines at 20 give 80, and its centre is then moved to y = -40, half its height below the
    /// origin.
    /// </summary>
    void HandleInputText(string text, float screenWidth, float fontSize)
    {
        List<string>[] allContent = ParseText(text, screenWidth, fontSize);

        List<string> lineContent = allContent[0];
        AddText(m_txtData, lineContent, fontSize);

        int lineCount = lineContent.Count;

        Vector2 backgroundSize = Vector2.zero;
        backgroundSize.x = lineCount > 1 ? screenWidth : m_FirstRowWidth;
        backgroundSize.y = lineCount * fontSize;

        Vector3 bgSize = new Vector3(m_picBackGround.transform.localScale.x, backgroundSize.y + 20, 1);

        m_picBackGround.transform.localScale = bgSize;

        Vector3 dataPosition = m_picBackGround.transform.localPosition;
        dataPosition.y = -(bgSize.y) / 2;
        m_picBackGround.transform.localPosition = dataPosition;
    }

    /// <summary>
    /// Sets the global UI font and the given scale on the label, then joins the lines with
    /// newlines, with none after the last.
    /// </summary>
    void AddText(UILabel label, List<string> lineContents, float fontScale)
    {
        label.font = GlobalValue.s_UIFont;
        label.transform.localScale = new Vector3(fontScale, fontScale, 1);
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < lineContents.Count; ++i)
        {
            if (i == 0)
            {
                sb.Append(lineContents[i]);
            }
            else
            {
                sb.Append("\n" + lineContents[i]);
            }
        }

        label.text = sb.ToString();
    }

    List<string>[] ParseText(string chatContent, float screenWidth, float fontScale)
    {
        List<string> contentList = new List<string>();
        List<string> tagList = new List<string>();

        string content = string.Empty;
        float lineWidth = 0;
        int lineCount = 0;

        for (int i = 0; i < chatContent.Length; )
        {
            float charWidth = 0.0f;
            bool isEmoji = false;
            short emojiId = 0;

            string normalChar = chatContent[i].ToString();
            string sysChar = chatContent[i].ToString();

            // A '#' with a later '#' whose text in between parses as a short (as in #12#) counts
            // as an emoji; its characters are still laid out as ordinary text.
            if (sysChar == '#'.ToString() && i + 1 < chatContent.Length)
            {
                int nextSysCharIndex = chatContent.IndexOf('#', i + 1);
                if (nextSysCharIndex != -1)
                {
                    string emjoiStr = chatContent.Substring(i + 1, nextSysCharIndex - i - 1);
                    isEmoji = short.TryParse(emjoiStr, out emojiId);
                }
            }

            charWidth = GlobalValue.s_UIFont.CalculatePrintedSize(chatContent[i].ToString(), false, UIFont.SymbolStyle.Uncolored).x * fontScale;
            i++;

            float freeWidth = screenWidth - lineWidth;

            // A character wider than screenWidth closes the current line even when that line is
            // empty, which adds an empty entry.
            if (freeWidth < charWidth)
            {
                contentList.Add(content);
                content = string.Empty;
                lineWidth = 0;
                lineCount++;
            }

            if (isEmoji)
            {
                // The tag is built after any break, so its line index and x are where the emoji
                // itself starts.
                string chatTag = emojiId + "|" + lineCount + "|" + lineWidth;
                tagList.Add(chatTag);
            }

            content += normalChar;
            lineWidth += charWidth;
        }

        // Empty input yields no lines, so HandleInputText shrinks the background to its 20 units
        // of padding.
        if (!string.IsNullOrEmpty(content))
        {
            contentList.Add(content);
        }

        // One line keeps its measured width; wrapped or empty text gives -1.
        m_FirstRowWidth = contentList.Count == 1 ? lineWidth : -1;

        return new List<string>[] { contentList, tagList };
    }



}
