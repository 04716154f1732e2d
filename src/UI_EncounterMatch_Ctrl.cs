/*
 * Drives the matchmaking screen, showing a background and a state picture chosen by match result
 * and player gender, and sending the match request. ShowUI starts Init, which loads the background
 * and the waiting picture before sending the request. On success it swaps to the matched picture,
 * waits about a second and switches to the encounter scene; on failure it offers a rematch.
 * Closing hides the screen, releases the textures and cancels the match only if a request went
 * out.
 */
using System.Collections;
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Encounter;

//相亲匹配界面
public class UI_EncounterMatch_Ctrl : MonoBehaviour
{
    [SerializeField] private UITexture m_TextureBg;
    [SerializeField] private UITexture m_TextureState;
    [SerializeField] private UILabel m_LabetTips;
    [SerializeField] private GameObject m_RematchBtn;

    private bool m_bHasReleaseTex = false;
    /// <summary>
    /// Set only once Init sends the request, so closing during the texture loads sends no cancel.
    /// </summary>
    private bool m_bHasSendMsg = false;
    private string m_strBgTexture = "xiehou_1";
    private string m_strCurState = string.Empty;

    private void Start()
    {
        m_LabetTips.text = SystemTips.GetTipsContent("Encounter_MatchTips");
    }

    public void ShowUI()
    {
        // Re-arms ReleaseTexture for this showing of the screen.
        m_bHasReleaseTex = false;
        gameObject.SetActive(true);
        m_RematchBtn.SetActive(false);
        m_LabetTips.gameObject.SetActive(true);
        m_TextureBg.gameObject.SetActive(false);
        m_TextureState.gameObject.SetActive(false);
        StartCoroutine(Init());
    }

    private IEnumerator Init()
    {
        m_bHasSendMsg = false;
        IEnumerator itor = UIWndLoader.LoadTexture(m_strBgTexture);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Texture tex = UIWndLoader.GetTexture(m_strBgTexture);
        if (tex != null)
        {
            m_TextureBg.mainTexture = tex;
            m_TextureBg.gameObject.SetActive(true);
        }

        itor = SwitchState(false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        m_bHasSendMsg = true;
        OnSendMatchMsg();
    }

    private void OnSendMatchMsg()
    {
        GameMsg_C2S_RequestEncounterMatch request = new GameMsg_C2S_RequestEncounterMatch();
        MainLogic.SendMsg(request);
    }

    private void OnClickRematchBtn()
    {
        m_RematchBtn.SetActive(false);
        m_LabetTips.gameObject.SetActive(true);
        OnSendMatchMsg();
    }

    private IEnumerator SwitchState(bool hasMatch)
    {
        string oldState = m_strCurState;
        m_strCurState = GetState(hasMatch, NewPlayer.MainPlayer.RoleAttr.IsBoy);
        IEnumerator itor = UIWndLoader.LoadTexture(m_strCurState);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Texture tex = UIWndLoader.GetTexture(m_strCurState);
        if (tex != null)
        {
            m_TextureState.mainTexture = tex;
            m_TextureState.MakePixelPerfect();
            m_TextureState.gameObject.SetActive(true);
        }

        // The old texture is released only after the new one is loaded and assigned, and not on
        // the first call when no state is set.
        if (oldState != string.Empty)
        {
            UIWndLoader.ReleaseTexture(oldState);
        }
    }

    private void OnCloseClickEvent()
    {
        HideUI();
        if (m_bHasSendMsg)
        {
            GameMsg_C2S_CancelEncounterMatch request = new GameMsg_C2S_CancelEncounterMatch();
            MainLogic.SendMsg(request);
        }
    }

    //匹配成功
    public void OnMatchSuc()
    {
        m_LabetTips.gameObject.SetActive(false);
        // Run on MainGame.maingame rather than this component, so it keeps going even after HideUI
        // deactivates this object.
        MainGame.maingame.StartCoroutine(MatchSuc());
    }

    //匹配失败
    public void OnMatchFail()
    {
        m_RematchBtn.SetActive(true);
        m_LabetTips.gameObject.SetActive(false);
    }

    private IEnumerator MatchSuc()
    {
        IEnumerator itor = SwitchState(true);
        while (itor.MoveNext())
        {
            yield return null;
        }

        float waitTime = 1.0f;
        // Counts down about one second of frame time so the matched picture shows before the scene
        // switch.
        while (waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        MainGame.maingame.StartCoroutine(MainLogic.SwitchToEncounter());
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
        ReleaseTexture();
        StopCoroutine("SwitchState");
    }

    private void OnDestroy()
    {
        ReleaseTexture();
    }

    private void ReleaseTexture()
    {
        // The flag keeps HideUI and OnDestroy from releasing the same textures twice; ShowUI
        // clears it.
        if (m_bHasReleaseTex == false)
        {
            m_TextureBg.mainTexture = null;
            m_TextureState.mainTexture = null;
            UIWndLoader.ReleaseTexture(m_strBgTexture); ;
            if (m_strCurState != null)
            {
                UIWndLoader.ReleaseTexture(m_strCurState);
                // Emptied so a later SwitchState does not release this texture again.
                m_strCurState = string.Empty;
            }
            m_bHasReleaseTex = true;
        }
    }

    private string GetState(bool hasMatch, bool isBoy)
    {
        if (hasMatch)
        {
            // A match uses one shared picture regardless of gender.
            return "xiehou_nannv";
        }
        else
        {
            if (isBoy)
            {
                return "xiehou_nan";
            }
            else
            {
                return "xiehou_nv";
            }
        }
    }
}
