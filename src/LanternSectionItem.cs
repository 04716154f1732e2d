/*
 * Draws one zone entry in the lantern section list and reacts to clicks on it. LanternSectionList
 * pools these items, drives InitSectionItem as a coroutine for each shown zone and calls
 * ClearSectionItem when it hides them. Main-plot entries are tinted by whether the zone is
 * activated. Other entries may load a picture atlas asynchronously and show a state sprite or the
 * remaining time. A click stores the zone as LanternData.m_ChoosedZone and, for an activated zone,
 * requests its story or its zone info from the server and waits for the reply.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using System;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

public class LanternSectionItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelSectionTitle;
    [SerializeField]
    private UILabel m_LabelSectionState;

    [SerializeField]
    private UISprite m_SpriteSectionBack;
    [SerializeField]
    private UISprite m_SpriteSectionTitle;
    [SerializeField]
    private UISprite m_SpriteSectionState;

    [SerializeField]
    private UIImageButton m_BtnSection;

    [SerializeField]
    private Color m_ColorTitleWord;

    /// <summary>
    /// Copied from the zone info in InitSectionItem and read by OnClickSectionItem, so a click
    /// always refers to the zone drawn last.
    /// </summary>
    private byte m_nSectionIndex;
    /// <summary>
    /// Name of the atlas this item holds. It is non-empty only from the start of a load until it is
    /// discarded or released in ClearSectionItem.
    /// </summary>
    private string m_strAtlasName = string.Empty;

    private bool m_bSectionActived;
    private bool m_bSectionStory;

    public void ClearSectionItem()
    {
        // Clears the sprite's atlas and the stored name before releasing, so a second call does
        // nothing.
        if (!string.IsNullOrEmpty(m_strAtlasName))
        {
            string picAtlasName = m_strAtlasName;
            m_SpriteSectionTitle.atlas = null;
            m_strAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(picAtlasName);
        }
    }

    public IEnumerator InitSectionItem(LanternInstanceZoneBriefInfo info, bool isMainPlot)
    {
        IEnumerator itor = null;

        m_nSectionIndex = info.m_ZoneIndex;
        m_bSectionActived = info.m_HasActivated;
        m_bSectionStory = info.m_HasStory;

        // Pooled items keep their earlier visuals, so the background alpha and the state label are
        // reset before either branch.
        m_SpriteSectionBack.alpha = 1f;

        m_LabelSectionTitle.text = info.m_ZoneName;
        m_LabelSectionState.text = " ";

        if (isMainPlot)
        {
            if (info.m_HasActivated)
            {
                m_BtnSection.isEnabled = true;
                m_SpriteSectionBack.color = Color.white;
                m_SpriteSectionBack.alpha = 1f;
                m_LabelSectionTitle.color = m_ColorTitleWord;
            }
            else
            {
                m_BtnSection.isEnabled = false;
                m_SpriteSectionBack.color = Color.black;
                // Inactive zones get a black background at 64/255 alpha (about 0.25), a gray title
                // and a disabled button.
                m_SpriteSectionBack.alpha = 1f * 64f / 255f;

                m_LabelSectionTitle.color = Color.gray;
              
            }

            // Main-plot entries never show the picture title or the state sprite.
            m_SpriteSectionTitle.gameObject.SetActive(false);
            m_SpriteSectionState.gameObject.SetActive(false);

        }
        else
        {
            m_SpriteSectionTitle.gameObject.SetActive(true);

            // Stored before the load starts so ClearSectionItem knows which atlas to release.
            m_strAtlasName = info.m_ZonePicAtlas;
            if (!string.IsNullOrEmpty(m_strAtlasName))
            {
                itor = UIAtlasLoader.LoadUIAtlasAsync(m_strAtlasName);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                UIAtlas tempAtlas = UIAtlasLoader.GetUIAtlas(m_strAtlasName);
                if (tempAtlas != null)
                {
                    // With the picture loaded, the plain background and the text title are hidden,
                    // and the sprite shows the zone picture instead.
                    m_SpriteSectionBack.alpha = 0f;
                    m_SpriteSectionTitle.atlas = tempAtlas;
                    m_SpriteSectionTitle.spriteName = info.m_ZonePicName;
                    m_LabelSectionTitle.text = " ";

                }
                else
                {
                    // A missing atlas is forgotten so that it is not released later.
                    m_strAtlasName = string.Empty;
                    m_SpriteSectionTitle.gameObject.SetActive(false);
                }
            }
            else
            {
                m_SpriteSectionTitle.gameObject.SetActive(false);
            }

            // Only states 0, 1 and 2 are handled. Any other value leaves the button and state
            // sprite as a previous use of this pooled item left them.
            if (info.m_ZoneState == 0)
            {
                m_BtnSection.isEnabled = false;

                m_SpriteSectionState.gameObject.SetActive(true);
                m_SpriteSectionState.spriteName = "lamp_bt";
            }
            else if (info.m_ZoneState == 1)
            {
                m_BtnSection.isEnabled = true;

                m_SpriteSectionState.gameObject.SetActive(false);

                // Empty when less than a minute remains, which leaves the label blank.
                string leftTimeStr = GetRemainderTimeStr(info.m_ZoneRemindTime);
                if (!string.IsNullOrEmpty(leftTimeStr))
                {
                    m_LabelSectionState.text = SystemTips.GetTipsContent("Lantern_SectionInProgress", new string[] { string.Empty, leftTimeStr });
                }
                else
                {
                    m_LabelSectionState.text = " ";
                }
            }
            else if (info.m_ZoneState == 2)
            {
                m_BtnSection.isEnabled = false;

                m_SpriteSectionState.gameObject.SetActive(true);
                m_SpriteSectionState.spriteName = "lamp_bt1";

            }
        }
    }


    /// <summary>
    /// Treats times as seconds and returns only the largest unit. For example, 90000 gives 1 day
    /// and 7200 gives 2 hours, while 600 (10 minutes) is shown as 1 hour. Zero, negative values and
    /// anything under 60 seconds give an empty string.
    /// </summary>
    private String GetRemainderTimeStr(float times)
    {
        string strTime = string.Empty;

        if (times > 0)
        {
            int rDay = (int)times / (24 * 3600);
            int rHour = (int)(times % (24 * 3600)) / 3600;
            int rMin = (int)(times % 3600) / 60;

            if (rDay > 0)
            {
                strTime = rDay.ToString() + SystemTips.GetTipsContent("ItemBag_Day");
            }
            else if (rHour > 0)
            {
                strTime = rHour.ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
            }
            else if (rMin > 0)
            {
                rHour = 1;
                strTime = rHour.ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
            }
        }

        return strTime;
    }


    private void OnClickSectionItem()
    {
        // Set even for zones that are not open.
        LanternData.m_ChoosedZone = m_nSectionIndex;

        if (m_bSectionActived)
        {
            if (m_bSectionStory)
            {
                // An activated zone that has a story requests it, and MsgWaitControl waits for
                // either the result message or the failure message.
                GameMsg_C2S_RequestLanternStory tempMsg = new GameMsg_C2S_RequestLanternStory();
                tempMsg.m_StoryType = 2;
                tempMsg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
                tempMsg.m_ZoneID = m_nSectionIndex;
                MainLogic.SendMsg(tempMsg);

                // 等待消息返回
                MsgWaitControl.StartWaiting(new GameMsgType[]
                {
                    GameMsgType.MSG_S2C_RequestLanternStoryRes,
                    GameMsgType.MSG_S2C_RequestLanternStoryFail
                });

            }
            else
            {
                // An activated zone without a story requests its zone info instead, with the same
                // wait on the success or failure reply.
                GameMsg_C2S_RequestInstanceZoneInfo tempMsg = new GameMsg_C2S_RequestInstanceZoneInfo();
                tempMsg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
                tempMsg.m_ZoneIndex = m_nSectionIndex;
                MainLogic.SendMsg(tempMsg);

                // 等待消息返回
                MsgWaitControl.StartWaiting(new GameMsgType[]
                {
                    GameMsgType.MSG_S2C_SendInstanceZoneInfo,
                    GameMsgType.MSG_S2C_SendInstanceZoneInfoFail
                });
            }
        }
        else
        {
            // Unopened zones only show a tip box, and nothing is sent.
            string tips = SystemTips.GetTipsContent("LanternZone_NotOpen");
            TipsBoxControl.ShowOKTipsBox(tips, null);
        }
    }

}
