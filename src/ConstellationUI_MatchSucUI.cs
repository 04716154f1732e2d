/*
 * Fills the match-result panel with both players' names, levels, constellations and photos, plus
 * the wish text and the match rate drawn as digit sprites. InitMatchData runs as a coroutine. It
 * frees the previous match's photo textures, then loads the other player's photo and then the
 * local one through SetImage. It then restarts a six-second timer whose end marks the match in the
 * lobby data and asks the server to enter the room. The stored role ids let ReleaseTexture free
 * the same textures later.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client;
using PrideLor.Client.Data;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

// 我的星座页面的自动匹配系统的匹配添加的脚本
public class ConstellationUI_MatchSucUI : MonoBehaviour {
    public void ReleaseTexture() {
        PhotoLoader.ReleaseLocalTexture(m_otherRoleId, PhotoType.Small);
        PhotoLoader.ReleaseLocalTexture(m_selfRoleId, PhotoType.Small);
    }

    public IEnumerator InitMatchData(ConstellationMatchSucInfo info) {
        // reset value first
        ReleaseTexture();

        NewPlayer player = NewPlayer.MainPlayer;
        // With no main player or role attributes, nothing is filled in and no room request is
        // scheduled; only an error is logged.
        if (player != null && player.RoleAttr != null) {
            m_otherName.text = info.m_strRoleName;
            m_otherLevel.text = info.m_nLevel.ToString();
            // Constellation values index the twelve-entry constell table directly, so they must
            // lie between 0 and 11.
            m_otherConstellation.text = SystemTips.GetTipsContent(constell[info.m_nConstellation]);

            m_selfName.text = player.RoleAttr.RoleName;
            m_selfLevel.text = player.RoleAttr.Level.ToString();
            m_selfConstellation.text = SystemTips.GetTipsContent(constell[player.RoleAttr.Constellation]);

            int rate = info.m_nMatchRate;
            // A rate over 100 is only logged and the old sprites stay. Rate 7 shows ones 7 and
            // tens 0 with the hundreds digit hidden; 100 shows 0, 0 and a visible 1.
            if (rate > 100) {
                Debug.LogError("rate is bigger than 100%");
            } else if (rate == 100) {
                m_matchRateGe.spriteName = "zudui_shuzi_0";
                m_matchRateShi.spriteName = "zudui_shuzi_0";
                m_matchRateBai.gameObject.SetActive(true);
                m_matchRateBai.spriteName = "zudui_shuzi_1";
            } else if (rate < 100) {
                // (5, 8, 0) -> (85 % 10, (85 / 10)%10, (85 / 100))
                m_matchRateGe.spriteName = "zudui_shuzi_" + rate % 10;
                m_matchRateShi.spriteName = "zudui_shuzi_" + (rate / 10);
                m_matchRateBai.gameObject.SetActive(false);
            }

            m_monologue.text = info.m_strWishWords;
            m_otherRoleId = info.m_nRoleID;

            #region My Photo 对方图片
            // Each sub-coroutine is stepped by hand, yielding one frame per step, so the photos
            // load in order inside this one coroutine.
            IEnumerator itor = SetImage(m_otherRoleId, m_otherPic, m_otherSprite, m_otherLoading);
            while (itor.MoveNext()) {
                yield return null;
            }
            #endregion

            #region My Photo 自己图片
            m_selfRoleId = player.RoleAttr.RoleID;
            itor = SetImage(m_selfRoleId, m_selfPic, m_selfSprite, m_selfLoading);
            while (itor.MoveNext()) {
                yield return null;
            }
            #endregion

            // Stopping by name cancels a pending timer from an earlier match, so only the newest
            // match sends the enter request; starting by name is what lets that stop find it.
            StopCoroutine("RequestTryEnterRoom");
            StartCoroutine("RequestTryEnterRoom", 6f);
        } else {
            Debug.LogError("Init constellation ui failed.MainPlayer can not be null.");
        }
    }

    private IEnumerator RequestTryEnterRoom(float time) {
        yield return new WaitForSeconds(time);

        // The flag is set first so the lobby window's enter-room failure handler will send the
        // player back to the world.
        ConstellationLobbyData.m_isMatchSuc = true;
        GameMsg_C2S_EnterConstellationRoom msg = new GameMsg_C2S_EnterConstellationRoom();
        MainLogic.SendMsg(msg);
    }

    public IEnumerator SetImage(uint roleId, UITexture m_PhotoTexture, UISprite m_PhotoSprite, GameObject m_PhotoLoading) {
        m_PhotoSprite.gameObject.SetActive(true);
        m_PhotoTexture.gameObject.SetActive(false);
        m_PhotoLoading.SetActive(true);

        IEnumerator itor = null;
        // The image name is the role id plus "_0". Its ".lwp" file in the image folder is hashed
        // and sent with the download request.
        string imageName = roleId + "_" + (byte)0;

        #region 小图
        PhotoLoader downloadBig = new PhotoLoader();
        string strMd5 = XQMD5.GetFileMd5String(GlobalValue.s_ImageDir + imageName + ".lwp");
        itor = downloadBig.DownloadPhoto(roleId, PhotoType.Small, strMd5, ServerSetting.DownloadIP,
                                         ServerSetting.DownloadPort, ThirdData.m_ServerId);
        while (itor.MoveNext()) { 
            yield return null;
        }

        // If no local small photo exists after the download, or loading gives no PhotoInfo, the
        // default sprite stays visible.
        if (PhotoLoader.JudgeHasTextureLocal(roleId, PhotoType.Small)) {
            itor = PhotoLoader.LoadTextureLocal(roleId, PhotoType.Small);
            while (itor.MoveNext()) { 
                yield return null;
            }

            PhotoInfo smallInfo = PhotoLoader.GetLocalTexture(roleId, PhotoType.Small);
            if (smallInfo != null) {
                m_PhotoSprite.gameObject.SetActive(false);
                m_PhotoTexture.gameObject.SetActive(true);
                m_PhotoTexture.mainTexture = smallInfo.m_Texture;
                m_PhotoTexture.MakePixelPerfect();
            } else {
                m_PhotoSprite.gameObject.SetActive(true);
                m_PhotoTexture.gameObject.SetActive(false);
            }
        } else {
            m_PhotoSprite.gameObject.SetActive(true);
            m_PhotoTexture.gameObject.SetActive(false);
        }
        #endregion

        // Every branch above reaches this line, so the loading marker is hidden once the attempt
        // ends.
        m_PhotoLoading.SetActive(false);
    }

    [SerializeField]
    //头像
    private UITexture m_selfPic;
    [SerializeField]
    //名字
    private UILabel m_selfName;
    [SerializeField]
    //等级
    private UILabel m_selfLevel;
    [SerializeField]
    //星座
    private UILabel m_selfConstellation;

    [SerializeField]
    //头像 默认头像
    private UISprite m_selfSprite;
    [SerializeField]
    //头像 等待加载图
    private GameObject m_selfLoading;

    [SerializeField]
    private UITexture m_otherPic;
    [SerializeField]
    private UILabel m_otherName;
    [SerializeField]
    private UILabel m_otherLevel;
    [SerializeField]
    private UILabel m_otherConstellation;

    [SerializeField]
    private UISprite m_otherSprite;
    [SerializeField]
    private GameObject m_otherLoading;

    [SerializeField]
    //个位
    private UISprite m_matchRateGe;
    [SerializeField]
    //十位
    private UISprite m_matchRateShi;
    [SerializeField]
    //百位
    private UISprite m_matchRateBai;
    [SerializeField]
    //独白
    private UILabel m_monologue;

    private uint m_otherRoleId;
    private uint m_selfRoleId;

    private string[] constell = new string[] { "All_Constell_1", "All_Constell_2", "All_Constell_3",
                                            "All_Constell_4", "All_Constell_5", "All_Constell_6", 
                                            "All_Constell_7", "All_Constell_8", "All_Constell_9", 
                                            "All_Constell_10", "All_Constell_11", "All_Constell_12"
                                             };
}
