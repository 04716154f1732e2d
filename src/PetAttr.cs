/*
 * Holds a pet's server data (a PlayerPet) and the id of the player it belongs to. Each data getter
 * reads through to the PlayerPet, and when none is set it logs an error and returns 0, an empty
 * string or null instead of throwing. The Refresh methods change fields on that PlayerPet in
 * place, so anyone else holding the same object sees the change; with no data they do nothing.
 * SerializePetAttr or RefreshPlayerPetData must run before the getters return real values.
 */
using UnityEngine;

using PrideLor.Client.Network.Pet;

public class PetAttr : MonoBehaviour 
{
	/// <summary>
	/// 宠物所属玩家ID。
	/// </summary>
	uint m_nBelong = 0;

	/// <summary>
	/// 是否默认宠物。
	/// </summary>
	bool m_isEquiped = false;

	/// <summary>
	/// 宠物属性
	/// </summary>
	PlayerPet m_curPetAttr;

	/// <summary>
	/// 宠物的所属玩家ID
	/// </summary>
	public uint BelongID
	{ 
		// Stays 0 until SerializePetAttr sets it.
		get { return m_nBelong; }
	}

	/// <summary>
	/// 宠物的ID
	/// </summary>
	public uint PetID
	{
		get
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr PetID Error, m_curPetAttr == null.");
				return 0;
			}

			return m_curPetAttr.m_nPetID; 
		}
	}

	/// <summary>
	/// 宠物的类型
	/// </summary>
	public ushort TypeID
	{
		get
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr TypeID Error, m_curPetAttr == null.");
				return 0;
			}

			return m_curPetAttr.m_nPetType; 
		}
	}

	/// <summary>
	/// 宠物的品质
	/// </summary>
	public byte Qulity
	{
		get 
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr Qulity Error, m_curPetAttr == null.");
				return 0;
			}

			return m_curPetAttr.m_nPetQlt; 
		}
	}

	/// <summary>
	/// 宠物的进化
	/// </summary>
	public byte Upgrade
	{
		get
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr Upgrade Error, m_curPetAttr == null.");
				return 0;
			}

			return m_curPetAttr.m_nEvolutionTimes;
		}
	}

	public bool IsEquip
	{
		get { return m_isEquiped; }
	}

	public string PetName
	{
		get
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr PetName Error, m_curPetAttr == null.");
				return string.Empty;
			}
			
			return m_curPetAttr.m_strPetName;
		}
	}

	/// <summary>
	/// 宠物的耐力
	/// </summary>
	public ushort Endurance
	{
		get
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr Endurance Error, m_curPetAttr == null.");
				return 0;
			}
			
			return m_curPetAttr.m_nEndurance;
		}
	}

	/// <summary>
	/// 宠物的完整数据
	/// </summary>
	public PlayerPet PlayerPet
	{
		get 
		{
			if (m_curPetAttr == null)
			{
				Debug.LogError("PetAttr Endurance Error, m_curPetAttr == null.");
				return null;
			}

			return m_curPetAttr;
		}
	}

	/// <summary>
	/// 初始化人物属性。
	/// </summary>
	/// <param name="petAttr">包含服务器传来的宠物属性的对象.</param>
	/// <param name="nBelongID">所属人物ID.</param>
	/// <param name="isEquip">是否是装备使用的宠物.</param>
	public void SerializePetAttr(PlayerPet petAttr, uint nBelongID, bool isEquip = false)
	{
		m_nBelong = nBelongID;

		//暂时用服务器传送过来的都是当前展示使用的宠物的时候，设置为都是当前使用宠物
		m_isEquiped = true;
		RefreshPlayerPetData(petAttr);
	}

	/// <summary>
	/// 刷新宠物属性
	/// </summary>
	/// <param name="petAttr">宠物属性对象</param>
	public void RefreshPlayerPetData(PlayerPet petAttr)
	{
		// Stores the reference, not a copy. Passing null sends every data getter back to its
		// logged fallback.
		m_curPetAttr = petAttr;
	}

	/// <summary>
	/// 刷新宠物品质。
	/// </summary>
	/// <param name="newQuality">宠物的品质</param>
	public void RefreshPetQuality(byte newQuality)
	{
		// Does nothing when no PlayerPet has been set, and no error is logged.
		if (m_curPetAttr != null)
		{
			m_curPetAttr.m_nPetQlt = newQuality;
		}
	}

	/// <summary>
	/// 刷新宠物升阶数属性。
	/// </summary>
	/// <param name="newUpgrade">宠物升阶数属性</param>
	public void RefreshPetUpgrade(byte newUpgrade)
	{
		if (m_curPetAttr != null)
		{
			m_curPetAttr.m_nEvolutionTimes = newUpgrade;
		}
	}

	/// <summary>
	/// 刷新宠物名字。
	/// </summary>
	/// <param name="newName">宠物名字</param>
	public void RefreshPetName(string newName)
	{
		if (m_curPetAttr != null)
		{
			m_curPetAttr.m_strPetName = newName;
		}
	}
}
