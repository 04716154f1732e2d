/*
 * A pop-up panel for one wedding of the record list. ShowOption stores the record, moves the panel
 * level with the tapped row and shows the enter button only while that wedding is running. Each
 * button acts on the stored record, either showing the couple's card through the control, sending
 * a blessing message, or asking m_Wedding to enter the room with an empty string. Every button,
 * including close, then hides the panel.
 */
using PrideLor.Client.Network.Wedding;
using UnityEngine;

/// <summary>
/// Options beside a wedding of the hall's record list: show the couple's card, bless them, and
/// (while it goes on) enter their wedding room.
/// </summary>
public class WeddingHallUI_WeddingOptionList : MonoBehaviour
{
    [SerializeField]
    WeddingHallUI_Control m_Control = null;
    [SerializeField]
    WeddingHallUI_Wedding m_Wedding = null;
    [SerializeField]
    GameObject m_EnterBtn = null;

    WeddingStatusItemInfo m_Item = null;

    public void ShowOption(Transform targetTran, WeddingStatusItemInfo item)
    {
        m_Item = item;
        gameObject.SetActive(true);
        m_EnterBtn.SetActive(item.m_bIsRunning);
        Vector3 pos = transform.position;
        // Only the y coordinate follows the target, so the panel keeps its own x and z.
        pos.y = targetTran.position.y;
        transform.position = pos;
    }

    void OnClickCardBtn()
    {
        if (m_Item != null)
        {
            m_Control.RequestCoupleInfo(m_Item.m_nPairId);
        }
        gameObject.SetActive(false);
    }

    void OnClickBlessBtn()
    {
        if (m_Item != null)
        {
            GameMsg_C2S_BlessingPair msg = new GameMsg_C2S_BlessingPair();
            msg.m_nPairID = m_Item.m_nPairId;
            MainLogic.SendMsg(msg);
        }
        gameObject.SetActive(false);
    }

    void OnClickEnterBtn()
    {
        // The running flag is checked again here, so a record that is not running never asks to
        // enter the room.
        if (m_Item != null && m_Item.m_bIsRunning)
        {
            m_Wedding.RequestTryEnterRoom(m_Item.m_nRoomId, string.Empty);
        }
        gameObject.SetActive(false);
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
