/*
 * Form with several role id inputs. Confirming parses every field: an empty field counts as 0, and
 * any non-numeric field rejects the whole form with a tip. If all ids are zero a failure tip is
 * shown. Otherwise the array goes to LiveRoomUI_Ctrl.UpdatePlayer and the form closes, clearing
 * its fields.
 */
using PrideLor.Client.Data.Tips;
using UnityEngine;

public class LiveRoomUI_SetPlayer : MonoBehaviour
{
    [SerializeField]
    private LiveRoomUI_Ctrl mLiveRoomUICtrl;

    [SerializeField]
    private UIInput[] mPlayerItem;

    void Start()
    {

    }

    void OnClickCloseBtn()
    {
        CloseSetPlayer();
    }

    void OnClickSureBtn()
    {
        // One slot per input, in the same order, so index i of the result always matches input i.
        uint[] roleId = new uint[mPlayerItem.Length];
        if (CheckInput(ref roleId))
        {
            if (mLiveRoomUICtrl != null)
            {
                uint allRole = 0;
                // The sum is used only to detect that every field was empty or zero.
                for (int i = 0; i < roleId.Length; ++i)
                {
                    allRole += roleId[i];
                }
                if (allRole == 0)
                {
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveMode_SetPlayerFail"), null);
                }
                else
                {
                    if (mLiveRoomUICtrl != null)
                    {
                        mLiveRoomUICtrl.UpdatePlayer(roleId);
                    }
                    CloseSetPlayer();
                }
            }
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveRoom_InputInValidID"), null);
        }
    }

    /// <summary>
    /// Stops at the first non-numeric field and returns false. Empty fields are written as 0;
    /// others are parsed as int and cast to uint.
    /// </summary>
    bool CheckInput(ref uint[] roleId)
    {
        for (int i = 0; i < mPlayerItem.Length; ++i)
        {
            string roleIdStr = mPlayerItem[i].text;
            int tryVal = 0;
            if (roleIdStr == string.Empty)
            {
                roleId[i] = 0;
            }
            else if (!int.TryParse(roleIdStr, out tryVal))
            {
                return false;
            }
            else
            {
                roleId[i] = (uint)tryVal;
            }
        }
        return true;
    }

    /// <summary>
    /// Clears every field before hiding, so the next open starts empty.
    /// </summary>
    void CloseSetPlayer()
    {
        for (int i = 0; i < mPlayerItem.Length; ++i)
        {
            mPlayerItem[i].text = string.Empty;
        }
        this.gameObject.SetActive(false);
    }
}
