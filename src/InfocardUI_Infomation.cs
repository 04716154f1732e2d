/*
 * Fills the player section of the info card from a PlayerCardInfo: constellation, level,
 * experience bar, location, signature, dance group and couple details, and then loads the small
 * photo. InitInfo stores the role ID, the dance group ID and the couple ID. The click handlers
 * later pass these IDs to m_Control or to the photo viewer. ReleaseImage frees the local photo
 * texture and must be called separately from loading.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;

public class InfocardUI_Infomation : MonoBehaviour 
{
	[SerializeField]
	private InfocardUI_Control m_Control;	
	[SerializeField]
	private UILabel m_PlayerConstellation;
	[SerializeField]
	private UILabel m_PlayerLev;
	[SerializeField]
	private UILabel m_PlayerLoc;
	[SerializeField]
	private UILabel m_PlayerSign;
	
	[SerializeField]
	private UILabel m_DanceGroup;

	[SerializeField]
	private UILabel m_CoupleName;
	[SerializeField]
	private UILabel m_CoupleDate;
	[SerializeField]
	private UILabel m_CoupleWord;
	[SerializeField]
	private UILabel m_CoupleDateWord;
	
	[SerializeField]
	private UISprite m_ConsIcon;
	[SerializeField]
	private UISprite m_ExpBar;
	
	[SerializeField]
	private UISprite m_PhotoSprite;
	[SerializeField]
	private UITexture m_PhotoTexture;
	[SerializeField]
	private GameObject m_PhotoLoading;
	
	private uint m_PlayerID;
	private uint m_DanceGroupID;
	private uint m_CoupleID;
	
	#region PublicMethod	

	/// <summary>
	/// Coroutine: the text fields are set at once, but the photo appears only if the caller keeps
	/// iterating until SetImage ends.
	/// </summary>
	public IEnumerator InitInfo(PlayerCardInfo info)
	{
		m_PlayerID = info.m_nRoleID;
		m_PlayerConstellation.text = SystemTips.GetTipsContent(NewPlayer.MainPlayer.RoleAttr.GetConstellationByID(info.m_nConstellation));
		// The icon name adds 2 to the constellation value, so constellation 1 selects "xingzuo_3".
		m_ConsIcon.spriteName = "xingzuo_" + (info.m_nConstellation + 2).ToString();
		m_PlayerLev.text = "Lv " + info.m_nLev.ToString();
		SetExpBarLength(info.m_nExp, NewPlayer.MainPlayer.RoleAttr.GetTotalExpByLev(info.m_nLev));
		SetLocation(info.m_strLineName, info.m_nRoomId, info.m_nState);
		m_PlayerSign.text = info.m_strSign;
		
		m_DanceGroupID = info.m_nDanceGroupId;
		// A dance group ID of 0 clears the label, and OnClickDanceGroup then sends nothing.
		if (m_DanceGroupID != 0)
		{			
			m_DanceGroup.text = info.m_strDanceGroup;
		}
		else
		{
			m_DanceGroup.text = string.Empty;
		}

		m_CoupleID = info.m_nCoupleRoleId;
		if (m_CoupleID != 0)
		{
			m_CoupleName.text = info.m_strCoupleRoleName;
			
			// A positive wedding date selects the married wording and shows that date. Otherwise
			// the couple date is shown with the not-married wording. Both dates are formatted as
			// yyyy-MM-dd.
			if (info.m_nWeddingDate > 0)
			{
				m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordHasMarried");
				m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateHasMarried");
				m_CoupleDate.text = CommonFunc.GetDateTimeByInt32From1970((int)info.m_nWeddingDate).ToString("yyyy-MM-dd");
			}
			else
			{
				m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordNotMarry");
				m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateNotMarry");
				m_CoupleDate.text = CommonFunc.GetDateTimeByInt32From1970((int)info.m_nCoupleDate).ToString("yyyy-MM-dd");
			}
		}
		else
		{
			m_CoupleName.text = string.Empty;
			m_CoupleDate.text = string.Empty;
			
			m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordNotMarry");
			m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateNotMarry");
		}
		
		IEnumerator itor =  SetImage(m_PlayerID);
		while(itor.MoveNext()) yield return null;
	}
	
	#endregion 
	
	/// <summary>
	/// Sets the bar's x scale to a width out of 90, with a height of 5. Experience above totalExp
	/// is capped, so 50 of 200 gives 22.5 and 300 of 200 gives 90. Zero experience hides the bar,
	/// and a totalExp of zero or less logs an error and gives a width of 0.
	/// </summary>
	private void SetExpBarLength(float exp, float totalExp)
	{
		float length = 0;
		if (exp == 0.0f)
		{
			length = 0.01f;
			m_ExpBar.gameObject.SetActive(false);
		}
		else
		{
			m_ExpBar.gameObject.SetActive(true);
			if (totalExp > 0)
			{
				if (exp > totalExp)
				{
					exp = totalExp;
				}
				length = exp / totalExp * 90.0f;
			}
			else
			{
				length = 0;
				Debug.LogError("InfcardUI_Infomation set expBarLength error, totalExp = "+totalExp);
			}
		}
		m_ExpBar.transform.localScale = new Vector3(length, 5.0f, 1.0f);
	}
	
	/// <summary>
	/// A positive room is padded to three digits and followed by a state text: room 7 with state 3
	/// gives lineName + "007" + the gaming tip. Any other state gives the waiting tip. A room of 0
	/// shows only the line name.
	/// </summary>
	private void SetLocation(string lineName, int room, byte state)
	{
		string roomNum = string.Empty;
                string stateText = string.Empty;
		if (room > 0)
		{
			roomNum = room.ToString("D3");
		        if (state == 3)
                        {
                            stateText = SystemTips.GetTipsContent("All_Gaming");
                        }
                        else
                        {
                            stateText = SystemTips.GetTipsContent("All_Waiting");
                        }
		}
		m_PlayerLoc.text = lineName + roomNum + stateText; 
	}
	
	/// <summary>
	/// Shows the placeholder sprite and the loading marker, then downloads the small photo, passing
	/// the MD5 of the cached .lwp file. The local texture is shown only if it exists and loads;
	/// otherwise the placeholder stays. The loading marker is hidden on every path.
	/// </summary>
	public IEnumerator SetImage(uint roleId)
	{
		m_PhotoSprite.gameObject.SetActive(true);
		m_PhotoTexture.gameObject.SetActive(false);
		m_PhotoLoading.SetActive(true);
		
		IEnumerator itor = null;
		
		// small
		string imageName = roleId + "_" + (byte)PhotoType.Small;
		PhotoLoader downloadBig = new PhotoLoader();
		string strMd5 = XQMD5.GetFileMd5String(GlobalValue.s_ImageDir + imageName + ".lwp");
		itor = downloadBig.DownloadPhoto(roleId, PhotoType.Small, strMd5, 
                                                 ServerSetting.DownloadIP, ServerSetting.DownloadPort, 
                                                 ThirdData.m_ServerId);
		while(itor.MoveNext()) yield return null;
		if (PhotoLoader.JudgeHasTextureLocal(roleId, PhotoType.Small))
		{
			itor = PhotoLoader.LoadTextureLocal(roleId, PhotoType.Small);
			while(itor.MoveNext()) yield return null;
			PhotoInfo smallInfo = PhotoLoader.GetLocalTexture(roleId, PhotoType.Small);
			if (smallInfo != null)
			{
				m_PhotoSprite.gameObject.SetActive(false);
				m_PhotoTexture.gameObject.SetActive(true);
				m_PhotoTexture.mainTexture = smallInfo.m_Texture;
			}
			else
			{
				m_PhotoSprite.gameObject.SetActive(true);
				m_PhotoTexture.gameObject.SetActive(false);
			}
		}
		else
		{
			m_PhotoSprite.gameObject.SetActive(true);
			m_PhotoTexture.gameObject.SetActive(false);
		}
		
		m_PhotoLoading.SetActive(false);
	}
	
	public void ReleaseImage(uint roleId)
	{
		PhotoLoader.ReleaseLocalTexture(roleId, PhotoType.Small);
	}
	
	private void OnClickFindBtn()
	{
		m_Control.RequestFindPlayer(m_PlayerID);
	}
	
	private void OnClickDanceGroup()
	{
		if (m_DanceGroupID != 0)
		{
			m_Control.RequestShowDanceGroup(m_DanceGroupID);
		}
	}
	
	private void OnShowImageClickEvent()
	{
		UIMgr.ShowUISync(UIFlag.UI_PhotoScan, m_PlayerID);
	}
}
