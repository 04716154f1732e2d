using PrideLor.Client.Data.Couple;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Wedding;
using UnityEngine;

/// <summary>
/// Creating the couple's wedding room in the hall: the wedding style chosen from the style list,
/// the room name and an optional password.
/// </summary>
public class WeddingHallUI_Create : MonoBehaviour
{
    [SerializeField]
    WeddingHallUI_WeddingTypeList m_TypeList = null;
    [SerializeField]
    UIInput m_RoomName = null;
    [SerializeField]
    UIInput m_RoomPwd = null;
    [SerializeField]
    UILabel m_TypeName = null;

    byte m_nWeddingType = 0;

    public void InitCreate()
    {
        m_nWeddingType = 0;
        m_RoomName.text = string.Empty;
        m_RoomPwd.text = string.Empty;
        m_TypeName.text = string.Empty;
        m_TypeList.InitRoomTypeList();
    }

    /// <summary>
    /// A style of the list (WeddingHallUI_WeddingTypeItem) was tapped.
    /// </summary>
    void OnClickWeddingType(GameObject go)
    {
        WeddingHallUI_WeddingTypeItem item = go.GetComponent<WeddingHallUI_WeddingTypeItem>();
        if (item != null && item.m_RoomInfo != null)
        {
            m_nWeddingType = item.m_RoomType;
            m_TypeName.text = item.m_RoomInfo.m_strWeddingName;
        }
    }

    void OnClickCreateBtn()
    {
        if (GlobalFunc.HasChinese(m_RoomPwd.text))
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Login_RegChinesePwd"), null);
            return;
        }
        GameMsg_C2S_RequestCreateWeddingRoom msg = new GameMsg_C2S_RequestCreateWeddingRoom();
        msg.m_strRoomName = m_RoomName.text;
        msg.m_strRoomPwd = m_RoomPwd.text;
        msg.m_nWeddingType = m_nWeddingType;
        MainLogic.SendMsg(msg);
        gameObject.SetActive(false);
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
