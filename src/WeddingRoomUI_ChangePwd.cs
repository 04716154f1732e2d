/*
 * Dialog for changing the wedding room's password, pre-filled with the current one.
 */
using UnityEngine;
using System;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

public class WeddingRoomUI_ChangePwd : MonoBehaviour
{
    [SerializeField]
    WeddingRoomUI_Control m_Control = null;
    [SerializeField]
    UIInput m_RoomPwd = null;

    void OnConfirmClick()
    {
        // A password with Chinese characters is rejected with a tip box, and the dialog stays
        // open. Otherwise a request is sent only when the text differs from the stored password,
        // and the dialog closes either way.
        if (!GlobalFunc.HasChinese(m_RoomPwd.text))
        {
            if (!m_RoomPwd.text.Equals(MyWeddingRoomData.m_WeddingRoomPwd))
                m_Control.RequestChangePwd(m_RoomPwd.text);
            this.gameObject.SetActive(false);
        }
        else
        {
            string errorChinese = SystemTips.GetTipsContent("Login_RegChinesePwd");
            TipsBoxControl.ShowOKTipsBox(errorChinese, null);
        }
    }

    void OnCancelClick()
    {
        this.gameObject.SetActive(false);
    }

    public void PrepareReset()
    {
        // Pre-fills the input with the current password, so confirming it unchanged sends no
        // request.
        m_RoomPwd.text = MyWeddingRoomData.m_WeddingRoomPwd;
    }
}
