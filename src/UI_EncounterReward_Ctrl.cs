/*
 * Drives the encounter result window. On show it decodes each captured PNG into a texture keyed
 * like EncounterData's photo dictionary, then fills the summary thumbnails and reward list. When
 * photos exist it plays them one by one before revealing the summary, and mInQuiting holds the
 * countdown meanwhile. Each OnTweenSignEnd drops the finished photo lower in depth, then schedules
 * the next photochange event after one second or, after the last photo, the summary after two. The
 * summary counts down twenty seconds in Update and then sends the enter-room message, as the
 * continue button does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;

/// <summary>
/// 相遇游戏结算界面
/// </summary>
public class UI_EncounterReward_Ctrl : UIWnd
{
    /// <summary>
    /// 奖励列表
    /// </summary>
    [SerializeField]
    private RewardUI_RewardList m_RewardList;

    /// <summary>
    /// 倒计时Label
    /// </summary>
    [SerializeField]
    private UILabel m_LabelCountDown;

    /// <summary>
    /// 邂逅成功次数
    /// </summary>
    [SerializeField]
    private UILabel m_LabelTogetherPhotoCount;

    [SerializeField]
    private PhotoInfo[] m_EncounterPhotos;

    [SerializeField]
    private PlayMakerFSM m_PhotoFsm;

    [SerializeField]
    private GameObject m_PhotoUI;

    [SerializeField]
    private UISprite m_SpriteSignBoy;

    [SerializeField]
    private UISprite m_SpriteSignGril;

    [SerializeField]
    private TweenScale m_TweenScaleBoy;

    [SerializeField]
    private TweenScale m_TweenScaleGirl;

    /// <summary>
    /// True while photos play or after the enter-room message is sent; Update counts down only
    /// while it is false.
    /// </summary>
    private bool mInQuiting;

    /// <summary>
    /// Running count of photos with both signs, raised as each photo is announced during playback.
    /// </summary>
    private int m_TogetherPhotoCount;

    private float mWaitTime = 20f;

    /// <summary>
    /// 照片播放序号
    /// </summary>
    private int m_PhotoIndex = 1;

    /// <summary>
    /// 照片层深
    /// </summary>
    private float m_TextureZOrder = 10f;

    [SerializeField]
    private UITexture[] m_ShowTex;

    [SerializeField]
    private UILabel m_LabelStageName;

    [SerializeField]
    private UILabel m_PhotoUITogetherPhotoCount;

    /// <summary>
    /// Decoded textures owned by this window, keyed like EncounterData.m_EncounterPhotoDataDic.
    /// OnShowWnd fills it with Add, so OnHideWnd must empty it before the next show or a repeated
    /// key throws.
    /// </summary>
    private Dictionary<int, Texture2D> mShowTextureDic = new Dictionary<int, Texture2D>();

    [SerializeField]
    private TweenScale m_TweenMainUI;

    [System.Serializable]
    public class PhotoInfo
    {
        [SerializeField]
        private GameObject m_Root;

        [SerializeField]
        private UITexture m_Texture;
        
        public void Show(bool isShow)
        {
            if (m_Root != null)
            {
                m_Root.SetActive(isShow);
            }
        }

        public void SetTexture(Texture2D tex)
        {
            if (m_Texture != null)
            {
                m_Texture.mainTexture = tex;
                // Filter, anisotropy and wrap settings go on the texture object itself, so they
                // also apply to the summary thumbnail that shares the same texture from
                // mShowTextureDic.
                Texture2D _tex = m_Texture.mainTexture as Texture2D;
                _tex.filterMode = FilterMode.Trilinear;
                _tex.anisoLevel = 4;
                _tex.wrapMode = TextureWrapMode.Repeat;
            }
        }

        /// <summary>
        /// Only local z changes; OnTweenSignEnd passes a smaller value for each later photo.
        /// </summary>
        public void SetTextureDepth(float zOrder)
        {
            if (m_Texture != null)
            {
                Vector3 _localPos = m_Texture.transform.localPosition;
                _localPos.z = zOrder;
                m_Texture.transform.localPosition = _localPos;
            }
        }

        public void Clear()
        {
            if (m_Texture != null)
            {
                m_Texture.mainTexture = null;
            }
        }
    }

    #region override
    public override void OnShowWnd(WndData wndData)
    {
        //生成照片贴图
        foreach (KeyValuePair<int, CaptureData> _Val in EncounterData.m_EncounterPhotoDataDic)
        {
            // LoadImage replaces the size given here with the PNG's own size. A failed load is
            // only logged, and the texture is still stored and used like the others.
            Texture2D _tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            bool _isLoad = _tex.LoadImage(_Val.Value.m_Bytes);
            if (_isLoad)
            {
                // Compress(false) converts the decoded image to a compressed GPU format at normal
                // quality.
                _tex.Compress(false);
            }
            else
            {
                Debug.LogError("Load image failed.");
            }
            mShowTextureDic.Add(_Val.Key, _tex);
        }

        m_TogetherPhotoCount = 0;

        // InitMain runs in both branches, so the summary content is filled before ShowMainUI
        // reveals it.
        InitMain();
        if (EncounterData.m_EncounterPhotoDataDic.Count > 0)
        {
            // Playback holds the countdown and starts at photo 1. The index is 1-based because it
            // feeds both the photochange_N event names and GetEncounterPhotoInfo.
            mInQuiting = true;
            m_PhotoIndex = 1;
            InitPhoto();
        }
        else
        {
            ShowMainUI();
        }

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        // Photo slots and thumbnails drop their references before the textures they point to are
        // destroyed.
        ClearPhotoInfo();
        ClearShowPhoto();
        ReleasePhotoTexture();
        EncounterData.DestroyRoom();
        base.OnHideWnd();
    }

    /// <summary>
    /// 清除照片信息
    /// </summary>
    private void ClearPhotoInfo()
    {
        for (int i = 0, cnt = m_EncounterPhotos.Length; i < cnt; i++)
        {
            m_EncounterPhotos[i].Clear();
        }
    }

    private void ReleasePhotoTexture()
    {
        foreach (int _ID in mShowTextureDic.Keys)
        {
            Texture2D _Tex = mShowTextureDic[_ID];
            Destroy(_Tex);
        }
        mShowTextureDic.Clear();
    }

    /// <summary>
    /// 初始化照片显示
    /// </summary>
    private void InitPhoto()
    {
        ClearPhotoInfo();
        for (int i = 0, cnt = m_EncounterPhotos.Length; i < cnt; i++)
        {
            m_EncounterPhotos[i].Show(false);
        }
        // Slots are matched to photos by the data dictionary's enumeration order, the same order
        // InitMain uses, so slot N shows entry N; there must be at least as many slots as photos.
        int _Index = 0;
        foreach (var _Val in EncounterData.m_EncounterPhotoDataDic)
        {
            if (mShowTextureDic.ContainsKey(_Val.Key))
            {
                m_EncounterPhotos[_Index].Show(true);
                m_EncounterPhotos[_Index].SetTexture(mShowTextureDic[_Val.Key]);
            }
            _Index++;
        }

        // The photo target size is 80% of the screen; for example 1280x720 gives (1024, 576, 0)
        // for the state machine's photoscale variable.
        Vector3 _Vec = new Vector3(Screen.width * 0.8f, Screen.height * 0.8f);
        m_PhotoFsm.FsmVariables.GetFsmVector3("photoscale").Value = _Vec;

        SendPhotoEvent(m_PhotoIndex);
    }
    #endregion

    private IEnumerator ShowReward(List<RewardItemElem> reward, int money)
    {
        // Steps the list initializer once per frame and ignores whatever each step yields;
        // InitMain passes 0 as money.
        IEnumerator itor = m_RewardList.InitItemList(reward, money);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
    
    /// <summary>
    /// The countdown is held during photo playback because OnShowWnd sets mInQuiting; ShowMainUI
    /// starts it at 20 seconds.
    /// </summary>
    private void Update()
    {
        if (!mInQuiting)
        {
            mWaitTime -= Time.deltaTime;
            // When time runs out, GoToAmusement sets mInQuiting, so the timer sends the enter-room
            // message only once.
            if (mWaitTime <= 0f)
            {
                GoToAmusement();
            }
            else
            {
                // Rounds up to whole seconds: 19.3 seconds left shows 20 and 0.2 shows 1.
                int remaindSecond = (int)mWaitTime + 1;
                SetRemaindTime(remaindSecond);
            }
        }
    }

    /// <summary>
    /// 设置剩余时间
    /// </summary>
    private void SetRemaindTime(float times)
    {
        if (times > 0)
        {
            // Splits seconds into hh:mm:ss; for example 3725 gives 01:02:05. Hours wrap at 24, and
            // non-positive values leave the label unchanged.
            int lHour = (int)(times % (24 * 60 * 60)) / 3600;
            int lMinute = (int)(times % (60 * 60)) / 60;
            int lSecond = (int)times % 60;

            m_LabelCountDown.text = lHour.ToString("D2") + ":" + lMinute.ToString("D2") + ":" + lSecond.ToString("D2");
        }
    }

    /// <summary>
    /// 点击继续交换信息按钮
    /// </summary>
    private void OnContinueClickEvent()
    {
        GoToAmusement();
    }

    /// <summary>
    /// 发送进入相遇房间消息
    /// </summary>
    private void GoToAmusement()
    {
        // Setting mInQuiting stops the countdown, so after a click the timer no longer sends the
        // message.
        mInQuiting = true;
        GameMsg_C2S_EnterEncounterRoom _Msg = new GameMsg_C2S_EnterEncounterRoom();
        MainLogic.SendMsg(_Msg);
    }

    /// <summary>
    /// 出现照片信息
    /// </summary>
    private void OnShowSign()
    {
        // Reveals the signs, stage name and count that SendPhotoEvent hid, then restarts both sign
        // tweens from their start.
        m_SpriteSignBoy.gameObject.SetActive(true);
        m_SpriteSignGril.gameObject.SetActive(true);
        m_LabelStageName.gameObject.SetActive(true);
        m_PhotoUITogetherPhotoCount.gameObject.SetActive(true);
        m_TweenScaleBoy.Reset();
        m_TweenScaleGirl.Reset();
        m_TweenScaleBoy.Play(true);
        m_TweenScaleGirl.Play(true);
    }

    /// <summary>
    /// Tween结束事件
    /// </summary>
    private void OnTweenSignEnd()
    {
        // Photo N lives in slot N-1 and gets the current z, which then drops by one; for example
        // photo 1 gets 10 and photo 2 gets 9.
        m_EncounterPhotos[m_PhotoIndex - 1].SetTextureDepth(m_TextureZOrder);
        m_TextureZOrder--;
        m_PhotoIndex++;
        // Once the index passes the number of photos, the summary follows after a two-second wait;
        // otherwise the next photo is announced after one second.
        if (m_PhotoIndex > EncounterData.m_EncounterPhotoDataDic.Count)
        {
            StartCoroutine(PhotoToMainUI());
        }
        else
        {
            StartCoroutine(WaitSendPhotoEvent(m_PhotoIndex));
        }
    }

    private IEnumerator WaitSendPhotoEvent(int index)
    {
        yield return new WaitForSeconds(1f);
        SendPhotoEvent(index);
    }

    /// <summary>
    /// 发送指定照片信息
    /// </summary>
    private void SendPhotoEvent(int index)
    {
        // Without info for the index, both signs show the none sprite, and the stage name and
        // count labels keep their previous text.
        EncounterPhotoInfo _PhotoInfo = EncounterData.GetEncounterPhotoInfo(index);
        if (_PhotoInfo != null)
        {
            m_SpriteSignBoy.spriteName = GetSpriteSignName(_PhotoInfo.m_bMalePhoto, true);
            m_SpriteSignGril.spriteName = GetSpriteSignName(_PhotoInfo.m_bFemalePhoto, false);
            m_LabelStageName.text = SystemTips.GetTipsContent("Encounter_StageName", new string[] { string.Empty, _PhotoInfo.m_StageName });
            // Only photos with both the male and female flags set count as together photos.
            if (_PhotoInfo.m_bFemalePhoto && _PhotoInfo.m_bMalePhoto)
            {
                m_TogetherPhotoCount++;
            }
            m_PhotoUITogetherPhotoCount.text = SystemTips.GetTipsContent("Encounter_TogetherCount", new string[] { string.Empty, m_TogetherPhotoCount.ToString() });
        }
        else
        {
            m_SpriteSignBoy.spriteName = GetSpriteSignName(false, true);
            m_SpriteSignGril.spriteName = GetSpriteSignName(false, false);
        }
        // Every sign element starts hidden for each new photo until OnShowSign reveals it.
        m_SpriteSignBoy.gameObject.SetActive(false);
        m_SpriteSignGril.gameObject.SetActive(false);
        m_LabelStageName.gameObject.SetActive(false);
        m_PhotoUITogetherPhotoCount.gameObject.SetActive(false);
        // The state machine receives photochange_1, photochange_2 and so on, matching the 1-based
        // index.
        string _EventName = "photochange_" + index.ToString();
        m_PhotoFsm.SendEvent(_EventName);
    }

    private string GetSpriteSignName(bool isPhoto, bool isBoy)
    {
        if (isPhoto)
        {
            if (isBoy)
            {
                return "xiehou_logo_boy";
            }
            else
            {
                return "xiehou_logo_girl";
            }
        }
        return "xiehou_logo_none";
    }

    /// <summary>
    /// 清除显示的图片
    /// </summary>
    private void ClearShowPhoto()
    {
        for (int i = 0, cnt = m_ShowTex.Length; i < cnt; i++)
        {
            m_ShowTex[i].mainTexture = null;
        }
    }

    /// <summary>
    /// 照片转为MainUI
    /// </summary>
    private IEnumerator PhotoToMainUI()
    {
        yield return new WaitForSeconds(2f);
        ShowMainUI();
    }

    /// <summary>
    /// 显示主界面
    /// </summary>
    private void ShowMainUI()
    {
        ClearPhotoInfo();
        m_PhotoUI.SetActive(false);
        // Whenever the summary appears, the countdown restarts at 20 seconds, and clearing
        // mInQuiting lets Update run it.
        mWaitTime = 20f;
        mInQuiting = false;
        m_TweenMainUI.Reset();
        m_TweenMainUI.Play(true);
    }

    /// <summary>
    /// 初始化结算主界面
    /// </summary>
    private void InitMain()
    {
        // Each photo entry activates one thumbnail even when its texture is missing, and leftover
        // thumbnails are hidden; there must be at least as many thumbnails as photos.
        int _Index = 0;
        foreach (var _Val in EncounterData.m_EncounterPhotoDataDic)
        {
            if (mShowTextureDic.ContainsKey(_Val.Key))
            {
                m_ShowTex[_Index].mainTexture = mShowTextureDic[_Val.Key];
            }
            m_ShowTex[_Index].gameObject.SetActive(true);
            _Index++;
        }
        for (; _Index < m_ShowTex.Length; _Index++)
        {
            m_ShowTex[_Index].gameObject.SetActive(false);
        }
        StartCoroutine(ShowReward(EncounterData.m_RewardList, 0));
        // The summary total counts together photos from the info list, separately from the
        // playback count kept in m_TogetherPhotoCount.
        int _TogetherPhotoCount = 0;
        for (int i = 0, cnt = EncounterData.m_EncounterPhotoInfoList.Count; i < cnt; i++)
        {
            EncounterPhotoInfo _Info = EncounterData.m_EncounterPhotoInfoList[i];
            if (_Info != null && _Info.m_bMalePhoto && _Info.m_bFemalePhoto)
            {
                _TogetherPhotoCount++;
            }
        }
        m_LabelTogetherPhotoCount.text = _TogetherPhotoCount.ToString();
    }
}
