/*
 * Shows an item icon for an announcement picture. The name is parsed as an item ID and the item's
 * atlas is loaded asynchronously before the sprite and its scale are set. A non-numeric name or an
 * unknown ID hides the icon. If the atlas does not load, an error is logged but the icon object is
 * still shown.
 */
using System.Collections;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using UnityEngine;

public class AnnounPicture : MonoBehaviour
{
	#region
	//广告图片
	[SerializeField]
	UISprite m_Icon;
	#endregion

	#region 公开函数
	//设置icon
	public IEnumerator SetIcon(string iconName)
	{
		int id = 0;
		bool res=int.TryParse(iconName,out id);
		CItemInfo itemInfo=new CItemInfo ();
		if (res) {
			itemInfo=ItemDataMgr.GetByID ((uint)id);
		} else {
			itemInfo=null;
		}
		if (m_Icon != null && itemInfo!=null) {
			IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync (itemInfo.m_strAtlas);
			while (itor.MoveNext())
				yield return null;
			
			UIAtlas picAtlas = UIAtlasLoader.GetUIAtlas (itemInfo.m_strAtlas);
			if (picAtlas == null) {
				Debug.LogError ("Atlas: " + itemInfo.m_strAtlas + " not exist");
			} else {
				m_Icon.atlas = picAtlas;
				m_Icon.spriteName = itemInfo.m_strIcon;

				Vector3 spriteScale = GlobalFunc.SpriteScale (m_Icon.atlas, m_Icon.spriteName);
				this.m_Icon.transform.localScale = spriteScale;
			}
			m_Icon.gameObject.SetActive (true);
		} else {
			m_Icon.gameObject.SetActive(false);
		}
	}
	#endregion 
}
