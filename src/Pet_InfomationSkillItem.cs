/*
 * Fills one skill slot. It either shows the skill's name, level and icon or shows the not-learned
 * placeholder. The icon atlas is loaded asynchronously by name and recorded in m_strAtlasName, so
 * that ClearSkillItem can switch the icon back to the default sprite and release that atlas once.
 */
using UnityEngine;
using System.Collections;

using PrideLor.Client.Network.Pet;

public class Pet_InfomationSkillItem : MonoBehaviour
{
	#region VAR
	[SerializeField]
	private GameObject m_GoNotYetLearn;
	[SerializeField]
	private GameObject m_GoSkillInfo;
	[SerializeField]
	private UIAtlas m_AtlasDefault;
	[SerializeField]
	private UISprite m_SpriteSkillIcon;
	[SerializeField]
	private UILabel m_LabelSkillName;
	[SerializeField]
	private UILabel m_LabelSkillLevel;
	
	/// <summary>
	/// Name of the atlas this item has loaded and still has to release; empty while it holds none.
	/// </summary>
	string m_strAtlasName = string.Empty;
	#endregion
	

	#region init
	/// <summary>
	/// Clears first, so a reused item releases its previous atlas before loading another. An
	/// inactive skill still loads its icon. If the atlas is missing after loading, only a log line
	/// is written, but the name stays recorded for release.
	/// </summary>
	public IEnumerator InitSkillItem(PetSkillInfo skillInfo)
	{
		ClearSkillItem();
		
		if(skillInfo != null)
		{
			m_GoSkillInfo.SetActive(true);
			m_GoNotYetLearn.SetActive(false);
			
			if(skillInfo.m_bSkillActived)
			{
				m_LabelSkillName.text = skillInfo.m_strSkillName;
				m_LabelSkillLevel.text = "Lv" + skillInfo.m_nSkillCurLevel.ToString();
			}
			else
			{
				m_LabelSkillName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Skill_NotActived");
				m_LabelSkillLevel.text = string.Empty;
			}
			
			if(!string.IsNullOrEmpty(skillInfo.m_strSkillAtlasName))
			{
				m_strAtlasName = skillInfo.m_strSkillAtlasName;
				IEnumerator Itor = PrideLor.Client.Loader.UIAtlasLoader.LoadUIAtlasAsync(skillInfo.m_strSkillAtlasName);
				while(Itor.MoveNext())
				{
					yield return null;
				}
				
				UIAtlas ExistAtlas = PrideLor.Client.Loader.UIAtlasLoader.GetUIAtlas(skillInfo.m_strSkillAtlasName);
				if(ExistAtlas != null)
				{
					SetIcon(ExistAtlas, skillInfo.m_strSkillSpriteName);
				}
				else
				{
					Debug.Log("Skill Atlas not Exist : " + skillInfo.m_strSkillAtlasName);
				}
			}
		}
		else
		{
			m_GoSkillInfo.SetActive(false);
			m_GoNotYetLearn.SetActive(true);
		}
	}


	public void ClearSkillItem()
	{
		if(!string.IsNullOrEmpty(m_strAtlasName))
		{
			// The default sprite is set before the release, so the icon never points at a released
			// atlas.
			SetIcon(m_AtlasDefault, "wenhao");
			string strName = m_strAtlasName;
			m_strAtlasName = string.Empty;
			PrideLor.Client.Loader.UIAtlasLoader.ReleaseUIAtlas(strName);
		}		
	}
	#endregion
	

	#region function
	private void SetIcon(UIAtlas newAtlas, string spriteName)
	{
		if(m_SpriteSkillIcon != null)
		{
			m_SpriteSkillIcon.atlas = newAtlas;
			m_SpriteSkillIcon.spriteName = spriteName;
			
			// The sprite's scale comes from GlobalFunc.SpriteScale for that atlas and sprite.
			Vector3 scale = GlobalFunc.SpriteScale(newAtlas, spriteName);
			m_SpriteSkillIcon.transform.localScale = scale;
		}
	}
	#endregion
	
}
