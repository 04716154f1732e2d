using System.Collections.Generic;
using PrideLor.Client.Common;

/// <summary>
/// One role in a studio: who, in which seat, host or guest, ready state, VIP state, whether an
/// NPC (with the clothes it is dressed in), and the NewPlayer shown for it.
/// </summary>
public class StudioPlayerInfo
{
	public uint m_nRoleId;
	public string m_strRoleName = string.Empty;
	public byte m_Position;
	public bool m_bHost;
	public byte m_State;
	public bool m_bIsVip;
	public ushort m_VipLevel;
	public uint m_nSmallRoleId;
	public StudioPlayerType m_PlayerType = StudioPlayerType.Player;
	public NewPlayer m_Player;

	/// <summary>
	/// An NPC's clothes: body part to the resource the part is made from.
	/// </summary>
	public Dictionary<ItemCloth_Type, string> m_Cloths = new Dictionary<ItemCloth_Type, string>();

	public PlayerStudioStyle CurrentStudioStyle
	{
		get { return m_Player != null ? m_Player.RoleStyle as PlayerStudioStyle : null; }
	}

	public void SetCloths(string face, string hair, string cloth, string gloves, string headwear, string righthand, string lefthand, string shoes, string shoulders, string suit, string leg)
	{
		m_Cloths.Clear();
		AddCloth(ItemCloth_Type.ItemCloth_Type_Face, face);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Hair, hair);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Body, cloth);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Gloves, gloves);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Cap, headwear);
		AddCloth(ItemCloth_Type.ItemCloth_Type_RightHand, righthand);
		AddCloth(ItemCloth_Type.ItemCloth_Type_LeftHand, lefthand);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Feet, shoes);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Shoulders, shoulders);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Suit, suit);
		AddCloth(ItemCloth_Type.ItemCloth_Type_Leg, leg);
	}

	private void AddCloth(ItemCloth_Type part, string resName)
	{
		if (!string.IsNullOrEmpty(resName))
		{
			m_Cloths[part] = resName;
		}
	}
}
