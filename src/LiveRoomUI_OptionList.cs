/*
 * Pop-up action menu for a clicked room player. ShowOptionList stores the target, and SetOptions
 * picks the allowed buttons from your own room role and the target's role. Show then activates
 * those buttons and sizes the background. The overload taking a transform also places the menu
 * beside that transform, clamped between two corner markers; the other overload only aligns the
 * arrow. Each button handler acts on the stored player and then hides the menu.
 */
using PrideLor.Client.Common;
using UnityEngine;

public class LiveRoomUI_OptionList : MonoBehaviour
{
    [SerializeField]
    private LiveRoomUI_Ctrl m_Control;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UIImageButton mViewBtn;
    [SerializeField]
    private UIImageButton mVoteBtn;
    [SerializeField]
    private UIImageButton mKickBtn;

    [SerializeField]
    private Transform m_TopLeftTran;
    [SerializeField]
    private Transform m_BottonRightTran;

    [SerializeField]
    private Transform m_BackgroundTran;
    [SerializeField]
    private Transform m_OptionParentTran;
    [SerializeField]
    private Camera m_Camera;

    [SerializeField]
    private UISprite m_Arrow;

    /// <summary>
    /// The player the buttons act on, set by both ShowOptionList overloads.
    /// </summary>
    private RoomPlayer m_PlayerInfo;
    public void OnHideObject()
    {
        this.gameObject.SetActive(false);
    }
    public void ShowOptionList(Transform targetTran, RoomPlayer targetPlayer, RoomPlayer meInfo, RoleRoomType selfRoomType)
    {
        m_PlayerInfo = targetPlayer;

        // Resets a fixed local position before SetOptionPosition adjusts the option root's height.
        this.transform.localPosition = new Vector3(290, -180, 0);
        SetOptions(targetPlayer, meInfo, selfRoomType);
        SetOptionPosition(targetTran);
    }
    public void ShowOptionList(RoomPlayer targetPlayer, RoomPlayer meInfo, RoleRoomType selfRoomType)
    {
        m_PlayerInfo = targetPlayer;

        SetOptions(targetPlayer, meInfo, selfRoomType);

        // Puts the arrow at the option root's y, lowered by half the background height.
        Vector3 temp ;
        temp = m_Arrow.transform.localPosition;
        temp.y = m_OptionParentTran.localPosition.y;
        temp.y -= m_BackgroundTran.localScale.y / 2;
        m_Arrow.transform.localPosition = temp;
    }
    /// <summary>
    /// Operator: ViewCard, plus Kick only if the target is not an operator and, when a main
    /// operator exists and meInfo is given, you are that main operator. Dancer: ViewCard only.
    /// Audience: Vote is added when RoomData.OpenVote is set and the target is a Dancer. For any
    /// other role Show is not called, so the menu is neither activated nor changed.
    /// </summary>
    private void SetOptions(RoomPlayer targetPlayer, RoomPlayer meInfo, RoleRoomType selfRoomType)
    {
        if (selfRoomType == RoleRoomType.Operator)
        {
            bool kickAble = true;
            if (RoomData.HasMainOperator() && meInfo != null)
            {
                kickAble &= RoomData.IsMainOperator(meInfo.RoleID);
            }
            kickAble &= (targetPlayer.RoleType != RoleRoomType.Operator);
            if (kickAble)
            {
                Show(
                new LiveRoomOption[]
                {
                   LiveRoomOption.ViewCard,LiveRoomOption.Kick
                }
                );
            }
            else
            {
                Show(
                new LiveRoomOption[]
                {
                    LiveRoomOption.ViewCard
                }
                );
            }
        }
        else if (selfRoomType == RoleRoomType.Dancer)
        {
            Show(
                new LiveRoomOption[]
                {
                    LiveRoomOption.ViewCard
                }
                );
        }
        else if (selfRoomType == RoleRoomType.Audience)
        {
            if (RoomData.OpenVote &&
                targetPlayer.RoleType == RoleRoomType.Dancer)
            {
                Show(
                    new LiveRoomOption[]
                    {
                        LiveRoomOption.ViewCard,
                        LiveRoomOption.Vote
                    }
                    );
            }
            else
            {
                Show(
               new LiveRoomOption[]
                {
                   LiveRoomOption.ViewCard
                }
               );
            }
        }
    }
    /// <summary>
    /// The background height is 50 per button plus 16; two buttons give 116. repositionNow asks the
    /// UIGrid to lay out the active buttons again.
    /// </summary>
    private void Show(LiveRoomOption[] options)
    {
        gameObject.SetActive(true);
        HideAllBtn();
        int count = options.Length;
        for (int i = 0; i < count; i++)
        {
            GameObject go = GetObject(options[i]);
            go.SetActive(true);
        }
        grid.repositionNow = true;
        Vector3 tempScale = this.m_BackgroundTran.localScale;
        tempScale.y = options.Length * 50 + 16;
        m_BackgroundTran.localScale = tempScale;
    }
    private void HideAllBtn()
    {
        mViewBtn.gameObject.SetActive(false);
        mVoteBtn.gameObject.SetActive(false);
        mKickBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns null for an option not covered by the three cases.
    /// </summary>
    private GameObject GetObject(LiveRoomOption option)
    {
        GameObject ret = null;
        switch (option)
        {
            case LiveRoomOption.ViewCard:
                {
                    ret = mViewBtn.gameObject;
                }
                break;
            case LiveRoomOption.Vote:
                {
                    ret = mVoteBtn.gameObject;
                }
                break;
            case LiveRoomOption.Kick:
                {
                    ret = mKickBtn.gameObject;
                }
                break;
        }
        return ret;
    }
    /// <summary>
    /// The start point is the target's screen position. The end point is the target raised by the
    /// menu's height, so deltaPos.y is the menu height in screen units. The arrow takes the
    /// target's world y. The menu is then clamped so that half its height on each side fits between
    /// the corner markers. Example: top bound 700, start 680, delta 100 gives 680+50&gt;700, so the
    /// start becomes 650.
    /// </summary>
    void SetOptionPosition(Transform targetTran)
    {
        Vector3 optionScaleVec = this.m_BackgroundTran.localScale;
        Vector3 topLeftCamPos = m_Camera.WorldToScreenPoint(this.m_TopLeftTran.position);
        Vector3 botRightCamPos = m_Camera.WorldToScreenPoint(this.m_BottonRightTran.position);

        Vector3 changePos = targetTran.localPosition;
        changePos.y += optionScaleVec.y;
        Vector3 targetPos = targetTran.position;
        targetPos.z = 0;
        Vector3 startCamPos = m_Camera.WorldToScreenPoint(targetPos);
        Vector3 arrowPos = m_Arrow.transform.position;
        arrowPos.y = m_Camera.ScreenToWorldPoint(startCamPos).y;
        m_Arrow.transform.position = arrowPos;
        Vector3 endPos = targetTran.parent.TransformPoint(changePos);
        endPos.z = 0;
        Vector3 endCamPos = m_Camera.WorldToScreenPoint(endPos);
        Vector3 deltaPos = endCamPos - startCamPos;

        if (startCamPos.y + deltaPos.y / 2 > topLeftCamPos.y)
        {
            startCamPos.y = topLeftCamPos.y - deltaPos.y / 2;
        }
        else
            if (startCamPos.y - deltaPos.y / 2 < botRightCamPos.y)
            {
                startCamPos.y = botRightCamPos.y + deltaPos.y / 2;
            }

        // Only the y of the option root changes; x and z are kept.
        Vector3 newOptionPos = m_Camera.ScreenToWorldPoint(startCamPos);
        Vector3 tempPos = m_OptionParentTran.position;
        tempPos.y = newOptionPos.y;
        m_OptionParentTran.position = tempPos;

        // 设置投票选项根节点局部坐标高度百分之50偏移,用于锚定箭头
        tempPos = m_OptionParentTran.localPosition;
        tempPos.y += optionScaleVec.y / 2;
        m_OptionParentTran.localPosition = tempPos;
    }

    void OnClickViewCardBtn()
    {
        MainLogic.RequestViewInfocard(m_PlayerInfo.RoleID);
        OnHideObject();
    }
    /// <summary>
    /// Vote and Kick are handed to m_Control when it is assigned; the menu hides in either case.
    /// </summary>
    void OnClickVoteBtn()
    {
        if (m_Control != null)
        {
            m_Control.OnVotePlayer(m_PlayerInfo);
        }
        OnHideObject();
    }
    void OnClickKickBtn()
    {
        if (m_Control != null)
        {
            m_Control.OnKickoutPlayer(m_PlayerInfo);
        }
        OnHideObject();
    }
}
