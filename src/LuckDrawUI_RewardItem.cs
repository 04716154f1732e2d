/*
 * Handles one prize tile in the preview's reward list. InitItem hooks it to the scrolling panel
 * and the preview, SetLuckDrawItem fills its icon and name, and a click forwards item prizes to
 * the preview for try-on.
 */
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Network.LuckDraw;
using UnityEngine;

public class LuckDrawUI_RewardItem : CacheItemBase
{
	[SerializeField]
	private GlobUI_GoodsItem m_ItemIcon;

	[SerializeField]
	private UIImageButton m_SpriteBg;

	[SerializeField]
	private UIDragPanelContents m_DragPanelContent;

	[SerializeField]
	private UILabel m_LabelItemName;

	private LuckDrawUI_Preview m_PreviewCtrl;

	private LuckDrawPrizeBase m_ItemInfo;

	private void Start()
	{
	}

	public void InitItem(UIDraggablePanel panel, LuckDrawUI_Preview ctrl)
	{
		this.m_DragPanelContent.draggablePanel = panel;
		this.m_PreviewCtrl = ctrl;
		this.m_HasInit = true;
	}

	public IEnumerator SetLuckDrawItem(LuckDrawPrizeBase info)
	{
		this.m_ItemInfo = info;
		if (info != null)
		{
			LuckDrawItemUtility itemUtility = new LuckDrawItemUtility();
			Color effectColor = LuckDrawData.GetColorByType(info.m_DrawItemType);
			// White means no outline; any other prize color becomes the name's outline color.
			if (effectColor == Color.white)
			{
				this.m_LabelItemName.effectStyle = UILabel.Effect.None;
			}
			else
			{
				this.m_LabelItemName.effectStyle = UILabel.Effect.Outline;
				this.m_LabelItemName.effectColor = effectColor;
			}
			// The caller's loop drives the icon setup one step per frame.
			IEnumerator itor = itemUtility.Init(this.m_SpriteBg, this.m_ItemIcon, info);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		yield break;
	}

	private void OnClickEvent()
	{
		// Only item prizes can be tried on; a money prize ignores the click.
		if (this.m_PreviewCtrl != null && this.m_ItemInfo.m_nType == ELuckDrawPrizeType.Item)
		{
			this.m_PreviewCtrl.OnClickItem(this.m_ItemInfo as LuckDrawItemPrize);
		}
	}
}
