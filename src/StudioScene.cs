/*
 * Places the studio room's players at fixed stand points and swaps the backdrop texture. Awake
 * caches the stand points, the room operation component and the background list for the current
 * studio type, so it must run before any other method. Every player placement goes through
 * ChangePosition, which moves the player and any equipped pet to the slot's transform and rescales
 * the body by sex. Curtain state is m_CurCurtain, a background ID. ToSequenceCurtain and
 * GetNextCurtainID turn it into a list index through GetIndex and step forward with wraparound.
 * ChangeCurtain stores the new ID and starts a coroutine that loads the new texture onto the scene
 * renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Data.StaticData;

public class StudioScene : MonoBehaviour 
{
	/// <summary>
	/// Only element 1 is ever read; its m_PlayerPosition array is indexed by the player's slot
	/// byte.
	/// </summary>
	private StandPlayerPosition[] m_StandPlayerPosition;

	/// <summary>
	/// Holds a background ID, not a list index; it starts at 0, so the first ChangeCurtain with any
	/// nonzero ID passes the equality check.
	/// </summary>
	private ushort m_CurCurtain;	
	private CRoomOperation m_RoomOperation;

	/// <summary>
	/// ToSequenceCurtain overwrites this when a different type is passed, but mListBgInfo keeps the
	/// list loaded in Awake.
	/// </summary>
	private StudioType m_StudioType;
	private List<CStudioBGInfo> mListBgInfo;

	void Awake()
	{
		CSceneBehaviour studioInfo = GetComponent<CSceneBehaviour>();
		m_StandPlayerPosition = studioInfo.StandPlayerPosition;

		m_RoomOperation = GetComponent<CRoomOperation>();

		m_StudioType = StudioData.m_StudioType;
		mListBgInfo = StudioInfoMgr.GetThemeListBGInfo(m_StudioType);
	}

    public void PlayerEnterScene(bool bNewStyle)
    {
		StudioData.CreateCacheRoomPlayer();

		Dictionary<uint, StudioPlayerInfo> studioPlayer = StudioData.GetStudioPlayers();
		// ChangePosition ignores null players, so entries without a model are skipped there and by
		// the null check below.
		foreach(StudioPlayerInfo info in studioPlayer.Values)
		{
			NewPlayer newPlayer = info.m_Player;

			this.ChangePosition(info.m_Position, info.m_Player);

			if (newPlayer != null && bNewStyle)
			{
				newPlayer.CurrentStyle = PlayerStyleType.Studio;
			}
		}

		// Runs after all players are placed; ChangeCurtain does nothing if this ID is already
		// shown.
		ChangeCurtain(StudioData.m_StudioType, StudioData.m_StudioCurtainID);
	}

	public void PlayGroupActionPostion()
	{
		Dictionary<uint, StudioPlayerInfo> studioPlayer = StudioData.GetStudioPlayers();
		foreach (StudioPlayerInfo info in studioPlayer.Values)
		{
			NewPlayer newPlayer = info.m_Player;

			if (newPlayer != null)
			{
				// X and Z go to the world origin and height is kept, so every non-null player ends
				// up at the same ground point.
				newPlayer.transform.position = new Vector3(0, newPlayer.transform.position.y, 0);

				this.ChangeSize(newPlayer);
			}
		}
	}

	public void ResetPlayerPostion()
	{
		Dictionary<uint, StudioPlayerInfo> studioPlayer = StudioData.GetStudioPlayers();
		foreach (StudioPlayerInfo info in studioPlayer.Values)
		{
			this.ChangePosition(info.m_Position, info.m_Player);
		}
	}

    public void NewPlayerEnter(StudioPlayerInfo info, bool bNewStyle)
    {
		if (info != null)
		{
			this.ChangePosition(info.m_Position, info.m_Player);

			if (info.m_Player != null && bNewStyle)
			{
				info.m_Player.CurrentStyle =  PlayerStyleType.Studio;
			}
		}
    }

	public void ChangePosition(byte nPos, NewPlayer player)
    {
		if (player != null)
		{
            Transform posTransform = this.GetPosTransForm(nPos);
            Pet ePet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
			if (posTransform != null)
			{

				Vector3 pPosition = posTransform.position;
                // Z is forced to 0 whatever the stand point's depth.
                pPosition.z = 0;
				player.transform.position = pPosition;
				player.transform.rotation = posTransform.rotation;

				//如果是男角色则调整模型大小
				this.ChangeSize(player);

                if (ePet != null)
                {
                    // The pet sits at the player position minus the shared offset.
                    ePet.SetPetPosition(player.transform.position - GlobalDef.PET_POSITION_OFFSET);
                    ePet.transform.rotation = posTransform.rotation;
                }
			}
			else
			{
				// An out-of-range slot parks the player at (1000,1000,1000); the pet follows but
				// keeps its old rotation.
				player.transform.position = new Vector3(1000, 1000, 1000);

				if (ePet != null)
				{
					ePet.SetPetPosition(player.transform.position - GlobalDef.PET_POSITION_OFFSET);
				}
            }
        }
    }

	private void ChangeSize(NewPlayer player)
	{
		Sex_Type sexType = StudioData.GetPlayerSexType(player);

		// Males get scale 1.058; every other value, female or not, resets to 1.
		if (sexType == Sex_Type.Male)
		{
			player.InitBodySize(1.058f);
		}
		else
		{
			player.InitBodySize(1);
		}
	}

	public void ToSequenceCurtain(StudioType studioType)
	{
		int bgCounts = mListBgInfo.Count;
		if (bgCounts == 1)
            return;
        
		ushort nCurIndex = GetIndex(m_CurCurtain);
		// A new studio type restarts at index 0. For the same type, with IDs [5,7,9] and current
		// 9, GetIndex gives 2, +1 gives 3, 3 >= 3 wraps to 0, so ID 5 is shown.
		if (studioType != m_StudioType)
		{
			m_StudioType = studioType;
			nCurIndex = 0;
		}
		else
		{
			nCurIndex += 1;
			if (nCurIndex >= bgCounts)
			{
				nCurIndex = 0;
			}
		}

		ChangeCurtain(studioType, (byte)mListBgInfo[nCurIndex].m_nBGID);
	}

	public ushort GetNextCurtainID()
	{
		int bgCounts = mListBgInfo.Count;
		// 0 means there is no next curtain when only one background exists.
		if (bgCounts == 1)
			return 0;

		ushort nCurIndex = GetIndex(m_CurCurtain);
		nCurIndex += 1;

		if (nCurIndex >= bgCounts)
		{
			nCurIndex = 0;
		}

		return mListBgInfo[nCurIndex].m_nBGID;
	}

	//data中的窗帘ID和一般的Sequence的idex是不同的，需要这里转换一下
	private ushort GetIndex(ushort curIndex)
	{
		ushort index = 0;
		// Linear scan where the last match wins; with no match the result is 0, so an unknown ID
		// cycles as if it were the first entry.
		for (byte i = 0; i < mListBgInfo.Count; ++i)
		{
			if (mListBgInfo[i].m_nBGID == curIndex)
			{
				index = i;
			}
		}

		return index;
	}

	public void ChangeCurtain(StudioType studioType, ushort curtainID)
	{
        if (curtainID != m_CurCurtain)
        {
			string newTexture = string.Empty;
			string oldTexture = string.Empty;
			CStudioBGInfo bgInfo = StudioInfoMgr.GetStudioBGByID(curtainID);
			if (bgInfo != null)
			{
				newTexture = bgInfo.m_strTexture;
			}
			bgInfo = StudioInfoMgr.GetStudioBGByID(m_CurCurtain);
			if (bgInfo != null)
			{
				oldTexture = bgInfo.m_strTexture;
			}

            // The state changes only when the new ID resolves to a non-empty texture; unknown IDs
            // leave m_CurCurtain untouched.
            if (newTexture.Length > 0)
            {
				m_CurCurtain = curtainID;

				//更新布景
				StartCoroutine(UpdateCurtain(newTexture, oldTexture));
            }
        }
    }

	private IEnumerator UpdateCurtain(string newTexture, string oldTexture)
	{
		// Two IDs that share a texture cause no reload, and without a renderer nothing loads even
		// though m_CurCurtain has already changed.
		if (newTexture != oldTexture && m_RoomOperation != null && m_RoomOperation.SceneRenderer != null)
		{
			IEnumerator itor = UIWndLoader.LoadTexture(newTexture);
			// Steps the loader's enumerator one step per frame until it finishes.
			while (itor.MoveNext())
			{
				yield return null;
			}

			Texture tex = UIWndLoader.GetTexture(newTexture);
			if (tex != null)
			{
				m_RoomOperation.SceneRenderer.material.SetTexture("_MainTex", tex);
			}

			// The old texture is released only after the new one has been set on the material.
			if (oldTexture.Length > 0)
			{
				UIWndLoader.ReleaseTexture(oldTexture);
			}
		}
	}

	private Transform GetPosTransForm(byte nPos)
	{
		// An index past the array returns null, which ChangePosition treats as the off-screen
		// case.
		if (nPos >= 0 && nPos < m_StandPlayerPosition[1].m_PlayerPosition.Length)
		{
			return m_StandPlayerPosition[1].m_PlayerPosition[nPos];
		}
		else
		{
			return null;
		}
	}
}
