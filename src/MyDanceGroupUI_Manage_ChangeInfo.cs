/*
 * Drives the group-info management page, where the badge and its effect, position titles, the
 * profile text and the group name can be changed. InitChangeInfo lays the sections out in a
 * scrolling grid and resets every editor from MyDanceGroupData.m_MyGroupInfo. After that,
 * previews, polling in Update and click handlers keep each change button enabled only while its
 * input differs from the stored value. Requests go to MyDanceGroupUI_Control, and
 * ChangeLogoBtnState reacts to the badge-save result code. One effect element,
 * m_tuanhuiEffectBase, is shared by the logo preview, the scroll-based show/hide in Update and
 * UnloadEffect.
 */
using UnityEngine;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

/// <summary>
/// 更改信息
/// </summary>
public class MyDanceGroupUI_Manage_ChangeInfo : MonoBehaviour
{
    [SerializeField]
    private MyDanceGroupUI_Control m_Control;

    [SerializeField]
    private MyDanceGroupUI_ChangeLogo m_ChangeLogo;
    [SerializeField]
    private MyDanceGroupUI_ChangeTuanhui m_ChangeTuanhui;

    [SerializeField]
    private UISimpleGrid m_GoGrid;
    [SerializeField]
    private UIDraggablePanel m_DragPanel;

    /// <summary>
    /// These are the section roots placed in m_GoGrid. m_Offset supplies the offset for the section
    /// at the same index, so it needs at least as many entries.
    /// </summary>
    [SerializeField]
    private GameObject[] m_GoGroup;
    [SerializeField]
    private Vector3[] m_Offset;

    #region 更换logo

    [SerializeField]
    private UIImageButton m_ChangeLogoBtn;

    #endregion

    #region 更改职称

    [SerializeField]
    private UIImageButton m_ChangePosTitleBtn;

    #endregion

    #region 更改宣言

    [SerializeField]
    private UIImageButton m_ChangeIntroBtn;

    #endregion

    #region 更改舞团名称

    [SerializeField]
    private UIImageButton m_ChangeNameBtn;

    #endregion

    [SerializeField]
    private UIImageButton m_GroupLogo;
    [SerializeField]
    private UILabel m_PosTitle;
    [SerializeField]
    private UIInput m_NewTitle;
    [SerializeField]
    private MyDanceGroupUI_Manage_PosTitleItem[] m_PosTitleItem;
    [SerializeField]
    private PlayMakerFSM m_FSM;
    [SerializeField]
    private Transform m_Dock;
    [SerializeField]
    private UIInput m_GroupIntro;
    [SerializeField]
    private UILabel m_IntroCount;
    [SerializeField]
    private UIInput m_ChangeName;

    /// <summary>
    /// These hold the badge and effect chosen in the picker. They are compared against the stored
    /// group values to decide whether saving is enabled.
    /// </summary>
    private ushort m_NewLogoId;
    private ushort m_NewEffectId;

    /// <summary>
    /// This is the position whose title is being renamed; InitChangeInfo starts it at Leader.
    /// </summary>
    private PositionLev m_SelectPos;

    /// <summary>
    /// OnStartInputName sets this flag. While it is true, Update calls OnFinishInputName once the
    /// name input loses focus.
    /// </summary>
    private bool m_HasInputName;

    /// <summary>
    /// A single effect element is reused for every preview. AddTuanhuiEffect binds it to the logo
    /// transform, and UnloadEffect releases it.
    /// </summary>
    EffectElemTuanhui m_tuanhuiEffectBase = new EffectElemTuanhui();
    public void InitChangeInfo()
    {
        for (int i = 0; i < m_GoGroup.Length; i++)
        {
            m_GoGrid.AddItemToGrid(m_GoGroup[i], m_Offset[i]);
            m_GoGroup[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }
        m_DragPanel.ResetPosition();

        // Sprite names are "tuan_" plus the badge id; e.g. badge 3 gives "tuan_3". All four button
        // states get the same name, so the logo looks the same when hovered or pressed.
        m_GroupLogo.target.spriteName = "tuan_" + MyDanceGroupData.m_MyGroupInfo.m_nBadge.ToString();
        m_GroupLogo.normalSprite = "tuan_" + MyDanceGroupData.m_MyGroupInfo.m_nBadge.ToString();
        m_GroupLogo.hoverSprite = "tuan_" + MyDanceGroupData.m_MyGroupInfo.m_nBadge.ToString();
        m_GroupLogo.pressedSprite = "tuan_" + MyDanceGroupData.m_MyGroupInfo.m_nBadge.ToString();
        m_ChangeLogoBtn.isEnabled = false;
        AddTuanhuiEffect();

        // Title editing starts on the Leader position with an empty new title, so the button stays
        // disabled until Update sees text.
        m_PosTitle.text = MyDanceGroupData.GetPositionTitle((int)PositionLev.Leader);
        m_SelectPos = PositionLev.Leader;
        m_NewTitle.text = string.Empty;
        for (int i = 0, max_i = m_PosTitleItem.Length; i < max_i; ++i)
        {
            MyDanceGroupUI_Manage_PosTitleItem posItem = m_PosTitleItem[i];
            if (posItem != null)
            {
                posItem.SetPosTitle();
            }
            else
            {
                Debug.LogError("MyDanceGroupUI_Manage_ChangeInfo InitChangeInfo failed."
                    + "MyDanceGroupUI_Manage_PosTitleItem can not be null.");
            }
        }
        m_ChangePosTitleBtn.isEnabled = false;

        m_GroupIntro.text = MyDanceGroupData.m_MyGroupInfo.m_strProfile;
        // The counter shows curCharCount / 2 against 100; e.g. 37 characters reads "18/100".
        m_IntroCount.text = (m_GroupIntro.curCharCount / 2).ToString() + "/" + 100.ToString();
        m_ChangeIntroBtn.isEnabled = false;

        m_ChangeName.text = string.Empty;
        m_ChangeNameBtn.isEnabled = false;
    }

    public void RequestChangeGroupLogo(ushort logo)
    {
        m_NewLogoId = logo;
        m_GroupLogo.target.spriteName = "tuan_" + logo.ToString();
        m_GroupLogo.normalSprite = "tuan_" + logo.ToString();
        m_GroupLogo.hoverSprite = "tuan_" + logo.ToString();
        m_GroupLogo.pressedSprite = "tuan_" + logo.ToString();
        // Saving is enabled only when the previewed badge differs from the stored one, and picking
        // the current badge again disables it.
        if (logo != MyDanceGroupData.m_MyGroupInfo.m_nBadge)
        {
            m_ChangeLogoBtn.isEnabled = true;
        }
        else
        {
            m_ChangeLogoBtn.isEnabled = false;
        }
    }

    public void AddTuanhuiEffect()
    {
        m_tuanhuiEffectBase.tf = m_GroupLogo.transform;
        // The effect is placed at the logo's world position, offset by -0.1 on z.
        m_tuanhuiEffectBase.Pos = m_tuanhuiEffectBase.tf.position + new Vector3(0, 0, -0.1f);
        m_Control.AddEffectPartSync(m_tuanhuiEffectBase, MyDanceGroupData.m_MyGroupInfo.m_nEffect, true);
    }

    /// <summary>
    /// Applies the picker's current badge and effect. The button starts disabled and is enabled if
    /// either the badge or the effect differs from the stored group. The effect is re-added only
    /// when its id differs from the stored effect.
    /// </summary>
    public void RequestChangeTuanhui()
    {
        m_NewLogoId = m_ChangeTuanhui.m_selectBadgeId;
        m_ChangeLogoBtn.isEnabled = false;
        m_GroupLogo.target.spriteName = "tuan_" + m_NewLogoId.ToString();
        m_GroupLogo.normalSprite = "tuan_" + m_NewLogoId.ToString();
        m_GroupLogo.hoverSprite = "tuan_" + m_NewLogoId.ToString();
        m_GroupLogo.pressedSprite = "tuan_" + m_NewLogoId.ToString();
        if (m_NewLogoId != MyDanceGroupData.m_MyGroupInfo.m_nBadge)
        {
            m_ChangeLogoBtn.isEnabled = true;
        }
        m_NewEffectId = m_ChangeTuanhui.m_selectEffectId;
        if (m_NewEffectId != MyDanceGroupData.m_MyGroupInfo.m_nEffect)
        {
            m_Control.AddEffectPartSync(m_tuanhuiEffectBase, m_NewEffectId, true);
            m_ChangeLogoBtn.isEnabled = true;
        }
    }

    void Update()
    {
        if (m_GroupIntro.selected)
        {
            m_IntroCount.text = (m_GroupIntro.curCharCount / 2).ToString() + "/" + 100.ToString();
            if (m_GroupIntro.text.CompareTo(MyDanceGroupData.m_MyGroupInfo.m_strProfile) != 0)
            {
                m_ChangeIntroBtn.isEnabled = true;
            }
            else
            {
                m_ChangeIntroBtn.isEnabled = false;
            }
        }

        // The title button follows whether the new-title input has any text, and its state is only
        // set when it needs to flip.
        if (m_ChangePosTitleBtn.isEnabled)
        {
            if (string.IsNullOrEmpty(m_NewTitle.text))
            {
                m_ChangePosTitleBtn.isEnabled = false;
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(m_NewTitle.text))
            {
                m_ChangePosTitleBtn.isEnabled = true;
            }
        }

        // Losing focus after OnStartInputName counts as finished name input.
        if (m_HasInputName && !m_ChangeName.selected)
        {
            OnFinishInputName();
        }

        //特效显示隐藏
        if (m_tuanhuiEffectBase != null && m_tuanhuiEffectBase.EffectMain != null)
        {
            // The logo effect is hidden while the drag panel's world y is above 51.5 and shown
            // otherwise.
            if (m_DragPanel.gameObject.transform.position.y > 51.5f)
            {
                m_tuanhuiEffectBase.EffectMain.gameObject.SetActive(false);
            }
            else
            {
                m_tuanhuiEffectBase.EffectMain.gameObject.SetActive(true);
            }
        }
    }

    private void OnClickLogo()
    {
        m_ChangeTuanhui.gameObject.SetActive(true);
        m_Control.RequestSelectDanceGroupTuanhui(1);
    }

    private void OnClickChangeLogo()
    {
        // Nothing happens unless the picker's badge or effect differs from the stored group
        // values.
        if (m_ChangeTuanhui.m_selectBadgeId != MyDanceGroupData.m_MyGroupInfo.m_nBadge
            || m_ChangeTuanhui.m_selectEffectId != MyDanceGroupData.m_MyGroupInfo.m_nEffect)
        {
            //看是否解锁
            if (m_ChangeTuanhui.CheckBadgeLockState())
            {
                // The bonus shown in the confirmation sums params 4 to 6 of the badge and of the
                // effect, and each part counts only if it changed. E.g. a new badge with nParam4
                // 10 and a new effect with nParam4 5 gives nAtk 15, while an unchanged badge adds
                // 0.
                int nAtk = 0;
                int nDef = 0;
                int nCon = 0;
                //如果更换舞团Logo 计算加成
                CTuanhuiBadgeInfo pTuanhuiBadgeInfo = EffectInfoMgr.GetTuanhuiBadgeInfoById(m_ChangeTuanhui.m_selectBadgeId);
                if (pTuanhuiBadgeInfo != null)
                {
                    if (m_ChangeTuanhui.m_selectBadgeId != MyDanceGroupData.m_MyGroupInfo.m_nBadge)
                    {
                        nAtk = pTuanhuiBadgeInfo.nParam4;
                        nDef = pTuanhuiBadgeInfo.nParam5;
                        nCon = pTuanhuiBadgeInfo.nParam6;
                    }
                }
                //如果更换舞团特效 计算加成
                CTuanhuiEffectInfo pTuanhuiEffectInfo = EffectInfoMgr.GetTuanhuiEffectInfoById(m_ChangeTuanhui.m_selectEffectId);
                if (pTuanhuiEffectInfo != null)
                {
                    if (m_ChangeTuanhui.m_selectEffectId != MyDanceGroupData.m_MyGroupInfo.m_nEffect)
                    {
                        nAtk += pTuanhuiEffectInfo.nParam4;
                        nDef += pTuanhuiEffectInfo.nParam5;
                        nCon += pTuanhuiEffectInfo.nParam6;
                    }
                }
                // The first format argument is empty, and the three sums fill the next slots.
                // Confirming calls RequestSaveDanceGroupTuanhui.
                string tip = SystemTips.GetTipsContent("DanceGroup_TuanhuiChangeBadgeOrEffect", new string[] { "", nAtk.ToString(), nDef.ToString(), nCon.ToString() });
                TipsBoxControl.ShowYesNoTipsBox(tip, SystemTips.GetTipsContent("All_OkYes"),
                      m_Control.RequestSaveDanceGroupTuanhui, null, null);
            }
            else    //未解锁提示
            {
                string error = SystemTips.GetTipsContent("DanceGroup_TuanhuiChangeBadgeOrEffectError");
                TipsBoxControl.ShowOKTipsBox(error, null);
            }
        }
    }

    private void OnClickPositionItem(GameObject go)
    {
        if (go != null)
        {
            MyDanceGroupUI_Manage_PosTitleItem posItem = go.GetComponent<MyDanceGroupUI_Manage_PosTitleItem>();
            if (posItem != null)
            {
                m_SelectPos = posItem.Position;
                m_PosTitle.text = MyDanceGroupData.GetPositionTitle((byte)m_SelectPos);
                m_FSM.Fsm.Event("OnClick");
            }
        }
    }

    private void OnClickChangePosTitle()
    {
        if (!string.IsNullOrEmpty(m_NewTitle.text))
        {
            bool isSuit = true;
            // Rejects a new title equal to the current title of any position value from 0 through
            // Leader, so no two positions end up with the same title.
            for (int i = 0; i < (int)PositionLev.Leader + 1; ++i)
            {
                if (m_NewTitle.text.CompareTo(MyDanceGroupData.GetPositionTitle((byte)i)) == 0)
                {
                    isSuit = false;
                    break;
                }
            }
            if (isSuit)
            {
                m_Control.RequestChangePosTitle((ushort)m_SelectPos, m_NewTitle.text);
            }
            else
            {
                string error = SystemTips.GetTipsContent("DanceGroup_SamePosTitle");
                TipsBoxControl.ShowOKTipsBox(error, null);
            }
        }
    }

    private void OnClickChangeIntro()
    {
        m_Control.RequestChangeIntro(m_GroupIntro.text);
    }

    private void OnClickBlocking()
    {
        m_FSM.Fsm.Event("OnClick");
    }

    private void CheckPosition()
    {
        // Both points are converted into the drag panel's local space. If the title sits less than
        // 185 above the dock, the panel moves up by the shortfall; e.g. a gap of 120 moves it 65
        // on y, with x and z unchanged.
        Vector3 titleWorldPos = m_DragPanel.transform.InverseTransformPoint(m_PosTitle.transform.position);
        Vector3 dockWorldPos = m_DragPanel.transform.InverseTransformPoint(m_Dock.position);
        if (titleWorldPos.y - dockWorldPos.y < 185f)
        {
            Vector3 deltaPosition = titleWorldPos - dockWorldPos;
            deltaPosition.x = 0f;
            deltaPosition.y = 185f - (titleWorldPos.y - dockWorldPos.y);
            deltaPosition.z = 0f;
            m_DragPanel.DisableSpring();
            m_DragPanel.MoveRelative(deltaPosition, true);
        }
    }

    private void OnClickChangeName()
    {
        m_Control.RequestChangeGroupName(m_ChangeName.text);
    }

    private void OnStartInputName()
    {
        m_HasInputName = true;
    }

    private void OnFinishInputName()
    {
        m_HasInputName = false;

        // Rename is enabled only for non-empty text that differs from the current group name,
        // compared case-sensitively with Equals.
        if (!string.IsNullOrEmpty(m_ChangeName.text))
        {
            if (!MyDanceGroupData.m_MyGroupInfo.m_strGroupName.Equals(m_ChangeName.text))
            {
                m_ChangeNameBtn.isEnabled = true;
            }
            else
            {
                m_ChangeNameBtn.isEnabled = false;
            }
        }
        else
        {
            m_ChangeNameBtn.isEnabled = false;
        }
    }

    public void OnUnlockTuanhuiEffect(object obj)
    {
        // obj must be a boxed ushort, because unboxing any other type throws InvalidCastException.
        ushort value = (ushort)obj;
        m_Control.RequestUnlockDanceGroupTuanhui(value);
    }

    public void UnloadEffect()
    {
        m_Control.UnloadEffectSync(m_tuanhuiEffectBase);
    }

    public void ChangeLogoBtnState(ushort nErrorCode)
    {
        // Success disables the save button and shows a tip, and failure shows an error tip. Any
        // other code changes nothing.
        if (nErrorCode == (ushort)EChangeBadgeRet.CHANGE_BADGE_SUCCESS)
        {
            m_ChangeLogoBtn.isEnabled = false;
            string tip = SystemTips.GetTipsContent("DanceGroup_TuanhuiChangeSaveSucess");
            TipsBoxControl.ShowOKTipsBox(tip, null);
        }
        else if (nErrorCode == (ushort)EChangeBadgeRet.CHANGE_BADGE_FAILED)
        {
            string tip = SystemTips.GetTipsContent("DanceGroup_TuanhuiChangeSaveError");
            TipsBoxControl.ShowOKTipsBox(tip, null);
        }
    }
}
