/*
 * Keeps the client's quest state in static collections and turns quest completion conditions into
 * display text. Server messages enter through the AddQuest overloads. These store a QuestItem per
 * quest ID, file the ID into a per-kind pair of sorted lists split by completed state, and index
 * it by the item, cloth, function, location, friend or dance-group conditions in its static
 * definition. Indexing registers a Messenger listener once per event, and when those events fire
 * the listeners send completion requests to the server for the indexed quests. SetQuestState and
 * UpdateQuestTarget apply later changes, and a full reload clears every store and listener before
 * refilling.
 */
namespace PrideLor.Client.Logic.Quest
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Every member is static, so all callers share the collections below; they live until
	/// ClearListData, Clear_KindList or ClearQuestCache empties them.
	/// </summary>
	public class QuestData
	{
		/// <summary>
		/// MAX is not a real kind: SwitchMissionKind and GetMissionKindTypeByID return it when a
		/// group or quest has no kind, and ArrageMissionWithKindAndID checks for it.
		/// </summary>
		public enum EKindType
		{
			MAIN,
			EVERYDAY,
			HOLIDAY,
			NORMAL,
			DANCE_GROUP,
			MARRIAGE,
			MAX
		};

		/// <summary>
		/// Maps a quest ID to the client copy of the server's quest record; the AddQuest overloads
		/// fill it, and SetQuestState removes an entry when the state becomes 5.
		/// </summary>
		private static Dictionary<ushort, PrideLor.Client.Data.Quest.QuestItem> m_QuestDic = new Dictionary<ushort, PrideLor.Client.Data.Quest.QuestItem>();
		/// <summary>
		/// Holds two ID lists per kind, always created together by Get_KindDoubleList: index 0 has
		/// quests whose state is 4 and index 1 has all others, each kept in ascending order by
		/// ArrageMissionWithKindAndID.
		/// </summary>
		private static Dictionary<EKindType, List<List<ushort>>> m_ListKindID = new Dictionary<EKindType, List<List<ushort>>>();
		/// <summary>
		/// Maps an item ID to the quests whose completion uses that item; QuestIDClassify fills it,
		/// and no event listener in this class reads it.
		/// </summary>
		private static Dictionary<uint, List<ushort>> m_UseItemQuestDic = new Dictionary<uint, List<ushort>>();
		/// <summary>
		/// Maps a cloth ID to quests; OnClothChangedCall reads it when the ChangeCloth event
		/// carries that ID, and GetUseClothQuest hands out its lists.
		/// </summary>
		private static Dictionary<uint, List<ushort>> m_UseClothQuestDic = new Dictionary<uint, List<ushort>>();
		/// <summary>
		/// Maps a use-function value to quests; OnUseFunctionCall reads it for the QuestFunction
		/// event.
		/// </summary>
		private static Dictionary<PrideLor.Client.Data.Quest.CompleteUseFunction, List<ushort>> m_FunctionQuestDic = new Dictionary<PrideLor.Client.Data.Quest.CompleteUseFunction, List<ushort>>();
		/// <summary>
		/// Maps a location ID to quests; OnLocaltionChangedCall reads it for the ChangeLocaltion
		/// event.
		/// </summary>
		private static Dictionary<uint, List<ushort>> m_LocaltionQuestDic = new Dictionary<uint, List<ushort>>();
		/// <summary>
		/// Holds the quests that have a friend-count condition, each ID once, read by
		/// OnAddFriendCountCall.
		/// </summary>
		private static List<ushort> m_FriendQuestList = new List<ushort>();
		/// <summary>
		/// Holds the quests that have a has-dance-group condition, each ID once, read by
		/// OnAddDanceGroupCall.
		/// </summary>
		private static List<ushort> m_AddDanceGroupQuestList = new List<ushort>();
		/// <summary>
		/// Maps an event ID to the callback registered for it, so each event gets one listener
		/// however many quests need it.
		/// </summary>
		private static Dictionary<string, object> m_EventList = new Dictionary<string, object>();

		/// <summary>
		/// Holds the last value passed to UpdateNewQuestCount; HasUnQuestReward tests it against
		/// zero.
		/// </summary>
		private static ushort m_nNewQuestCount = 0;

		#region Get Complete String
		/// <summary>
		/// Builds the requirement or progress text for one completion condition. It picks the
		/// format string that matches comp.CompleteType and fills it from the condition and, for
		/// counted conditions, from questItem.GetTargetTimes or the player's inventory. Each case
		/// casts comp with as, so the concrete type must match its CompleteType. Unknown types
		/// return an empty string, and the music case calls this method again for its nested
		/// conditions.
		/// </summary>
		public static string GetCompleteString(PrideLor.Client.Data.Quest.IQuestComplete comp, PrideLor.Client.Data.Quest.QuestItem questItem)
		{
			switch (comp.CompleteType)
			{
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_Level:
				{
					PrideLor.Client.Data.Quest.QuestCompleteLevel level = comp as PrideLor.Client.Data.Quest.QuestCompleteLevel;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MinLevel, level.Level);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_FriendCount:
				{
					PrideLor.Client.Data.Quest.QuestCompleteFriendCount friend = comp as PrideLor.Client.Data.Quest.QuestCompleteFriendCount;
					// The current friend count comes from the live friend list and is shown
					// against the required count, e.g. 3 of 5.
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_FriendCount,
						FriendData.m_FriendList.Count, friend.FriendCount);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_VipLevel:
				{
					PrideLor.Client.Data.Quest.QuestCompleteVipLevel vipLevel = comp as PrideLor.Client.Data.Quest.QuestCompleteVipLevel;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_VipLevel, vipLevel.VipLevel);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasLover:
				{
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Lover);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasMarried:
				{
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Married);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_Intimacy:
				{
					PrideLor.Client.Data.Quest.QuestCompleteIntimacy intimacy = comp as PrideLor.Client.Data.Quest.QuestCompleteIntimacy;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Intimacy, intimacy.Intimacy);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasDanceGroup:
				{
					return PrideLor.Client.Data.Quest.CompleteString.Instance.cs_HasDanceGroup;
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_DanceGroupContribution:
				{
					PrideLor.Client.Data.Quest.QuestCompleteDanceGroupContribution contribution = comp as PrideLor.Client.Data.Quest.QuestCompleteDanceGroupContribution;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Contribution, contribution.Condition);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_DanceGroupTotalContribution:
				{
					PrideLor.Client.Data.Quest.QuestCompleteDanceGroupTotalContribution totalContribution = comp as PrideLor.Client.Data.Quest.QuestCompleteDanceGroupTotalContribution;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_TotalContribution, totalContribution.Condition);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_DanceGroupTotalHonor:
				{
					PrideLor.Client.Data.Quest.QuestCompleteDanceGroupTotalHonor totalHonor = comp as PrideLor.Client.Data.Quest.QuestCompleteDanceGroupTotalHonor;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_TotalHonor, totalHonor.Honor);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseCloth:
				{
					PrideLor.Client.Data.Quest.QuestCompleteUseCloth cloth = comp as PrideLor.Client.Data.Quest.QuestCompleteUseCloth;
					// Equipped state is read from the main player's items, so without a player or
					// an item set the whole condition yields empty text rather than a partial
					// list.
					if (NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleItem == null)
					{
						Debug.LogError("GetCompleteString NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleItem == null");
						return string.Empty;
					}

					System.Text.StringBuilder strComplete = new System.Text.StringBuilder(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_UseCloth);
					int count = cloth.Items.Count;
					for (int i = 0; i < count; i++)
					{
						PrideLor.Client.Data.Quest.IQuestComplete subComp = cloth.Items[i];
						// A null sub-condition is logged and skipped, so the remaining pieces
						// still render.
						if (subComp == null)
						{
							Debug.LogError("QuestCompleteUseCloth GetCompleteString failed.IQuestComplete can not be null.");
							continue;
						}

						// Only plain item sub-conditions are listed; other types inside the cloth
						// list are skipped without a log.
						if (subComp.CompleteType == PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_Item)
						{
							PrideLor.Client.Data.Quest.QuestCompleteItem subCloth = subComp as PrideLor.Client.Data.Quest.QuestCompleteItem;
							var clothCount = 0;
							var clothItem = NewPlayer.MainPlayer.RoleItem.GetItemByType(subCloth.Item.ItemID);
							// A cloth counts only while it is equipped: an owned but unequipped
							// piece shows 0, and an equipped one shows its stack Count.
							if (clothItem != null && clothItem.IsEquip())
							{
								var equipItem = clothItem as PrideLor.Client.Network.Item.CEquipItem;
								clothCount = equipItem.IsEquiped ? clothItem.Count : 0;
							}
							string substring = string.Empty;
							PrideLor.Client.Data.Item.CItemInfo subClothInfo = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(subCloth.Item.ItemID);
							// An item with no static entry still adds a separator, with empty text
							// before it.
							if (subClothInfo != null)
							{
								substring = string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Item,
									subClothInfo.m_strName, clothCount, subCloth.Item.QuantityRequired);
							}
							// Each piece is followed by cs_End so the pieces read as a list; the
							// TrimEnd below removes the trailing separator.
							strComplete.Append(substring).Append(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End);
						}
					}
					// TrimEnd treats the characters of cs_End as a set, so it removes any run of
					// those characters at the end, not just one copy of the separator. Text whose
					// last characters also appear in cs_End loses them too.
					return strComplete.ToString().TrimEnd(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End.ToCharArray());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseItem:
				{
					PrideLor.Client.Data.Quest.QuestCompleteUseItem useItem = comp as PrideLor.Client.Data.Quest.QuestCompleteUseItem;
					string useItemString = string.Empty;
					int count = useItem.Items.Count;
					for (int i = 0; i < count; i++)
					{
						// Unlike the cloth and obtain cases, each entry here is cast directly and
						// its CompleteType is not checked.
						PrideLor.Client.Data.Quest.QuestCompleteItem subItem = (PrideLor.Client.Data.Quest.QuestCompleteItem)useItem.Items[i];
						if (subItem == null)
						{
							Debug.LogError("Quest GetCompleteString failed.IQuestComplete can not be null.");
							continue;
						}

						string substring = string.Empty;
						PrideLor.Client.Data.Item.CItemInfo subItemInfo = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(subItem.Item.ItemID);
						if (subItemInfo != null)
						{
							// Progress here comes from the server-sent targets on questItem, keyed
							// by item ID, not from the inventory.
							substring = string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Item,
								subItemInfo.m_strName, (int)questItem.GetTargetTimes (subItem.Item.ItemID), subItem.Item.QuantityRequired);
						}
						useItemString += substring + PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End;
					}
					useItemString = useItemString.TrimEnd(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End.ToCharArray());
					// The prefix is added after trimming, so only separators after the last item
					// are removed and the prefix itself is never trimmed.
					return PrideLor.Client.Data.Quest.CompleteString.Instance.cs_UseItem + useItemString;
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_ObtainItem:
				{
					// Obtained counts are read from the current inventory, so a player is
					// required; with none the text is empty.
					if (NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleItem == null)
					{
						Debug.LogError("GetCompleteString NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleItem == null");
						return string.Empty;
					}

					PrideLor.Client.Data.Quest.QuestCompleteObtainItem obtainItem = comp as PrideLor.Client.Data.Quest.QuestCompleteObtainItem;
					string strComplete = PrideLor.Client.Data.Quest.CompleteString.Instance.cs_ObtainItem;
					int count = obtainItem.Items.Count;
					for (int i = 0; i < count; i++)
					{
						PrideLor.Client.Data.Quest.IQuestComplete itemComp = obtainItem.Items[i];
						if (itemComp == null)
						{
							Debug.LogError("QuestCompleteObtainItem GetCompleteString failed.IQuestComplete can not be null.");
							continue;
						}

						if (itemComp.CompleteType == PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_Item)
						{
							PrideLor.Client.Data.Quest.QuestCompleteItem completeItem = itemComp as PrideLor.Client.Data.Quest.QuestCompleteItem;
							int count1 = 0;
							PrideLor.Client.Network.Item.CItemBase item = NewPlayer.MainPlayer.RoleItem.GetItemByType(completeItem.Item.ItemID);
							// Any owned stack counts here, equipped or not, and a missing item
							// counts as 0.
							if (item != null) { count1 = item.Count; }
							string substring = string.Empty;
							PrideLor.Client.Data.Item.CItemInfo subClothInfo = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(completeItem.Item.ItemID);
							if (subClothInfo != null)
							{
								substring = string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Item,
									subClothInfo.m_strName, count1, completeItem.Item.QuantityRequired);
							}
							strComplete += substring + PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End;
						}
					}
					return strComplete.TrimEnd(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End.ToCharArray());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_OpenWeb:
				{
					PrideLor.Client.Data.Quest.QuestCompleteOpenWeb web = comp as PrideLor.Client.Data.Quest.QuestCompleteOpenWeb;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_OpenWeb, web.Web);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseFunction:
				{
					PrideLor.Client.Data.Quest.QuestCompleteUseFunction useFunction = comp as PrideLor.Client.Data.Quest.QuestCompleteUseFunction;
					// Progress for a function is stored as a target keyed by the function's
					// numeric value, cast to ushort.
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_UseFunction, useFunction.GetFunctionName(), questItem.GetTargetTimes((ushort)useFunction.Function), useFunction.Times);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseMusic:
				{
					PrideLor.Client.Data.Quest.QuestCompleteMusic questMusic = comp as PrideLor.Client.Data.Quest.QuestCompleteMusic;
					string strText = PrideLor.Client.Data.Quest.CompleteString.Instance.cs_UseMusic;
					// Music entries are numbered from 1 by post-increment, e.g. two songs give
					// "(1)" then "(2)", each followed by cs_EndAll, and the last cs_EndAll is
					// trimmed.
					int index = 1;
					foreach (var pair in questMusic.MusicList)
					{
						string strMusicName = string.Empty;
						PrideLor.Client.Network.Music.CMusicInfo music = PrideLor.Client.Network.Music.CMusicInfoManager.MusicDataMgr.GetMusicByID(pair.Value.MusicID);
						if (music == null)
						{
							// A music ID with no static entry is shown as the any-song text.
							strMusicName = PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicAny;
						}
						else
						{
							strMusicName = music.m_strMusicName;
						}

						string strContent = PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicPre;
						foreach(var pair2 in pair.Value.MusicQuest)
						{
							// Each nested condition of the song is rendered by this same method,
							// so any type handled here can appear inside a music entry; its
							// separators are trimmed before the song name is added.
							strContent += GetCompleteString(pair2.Value, questItem) + PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End;
						}
						strContent = strContent.TrimEnd(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_End.ToCharArray());
						// Song progress is the target count keyed by the music ID, shown against
						// that song's required complete count.
						strContent += string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicName, strMusicName, questItem.GetTargetTimes(pair.Value.MusicID), pair.Value.CompleteCount);
						strText += "(" + index++ + ")" + strContent + PrideLor.Client.Data.Quest.CompleteString.Instance.cs_EndAll;
					}
					return strText.TrimEnd(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_EndAll.ToCharArray());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_OpenComponent:
				{
					PrideLor.Client.Data.Quest.QuestCompleteOpenComponent component = comp as PrideLor.Client.Data.Quest.QuestCompleteOpenComponent;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_OpenComponent, component.GetComponentString());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Scene:
				{
					PrideLor.Client.Data.Quest.MusicCompleteScene scene = comp as PrideLor.Client.Data.Quest.MusicCompleteScene;
					string strName = string.Empty;
					// The scene ID is cast to byte for the lookup, so only values 0 to 255 reach
					// it unchanged. An unknown scene leaves the name empty in the text.
					PrideLor.Client.Data.Scene.CSceneInfo sceneInfo = PrideLor.Client.Data.StaticData.SceneDataMgr.GetSceneByID((byte)scene.SceneID);
					if (sceneInfo != null)
					{
						strName = sceneInfo.m_strSceneName;
					}
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicScene, strName);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_SceneHuman:
				{
					PrideLor.Client.Data.Quest.MusicCompleteSceneHuman human = comp as PrideLor.Client.Data.Quest.MusicCompleteSceneHuman;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicPlayerCount, human.Count);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_SceneFriend:
				{
					PrideLor.Client.Data.Quest.MusicCompleteSceneFriend friend = comp as PrideLor.Client.Data.Quest.MusicCompleteSceneFriend;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicFriendCount, friend.Count);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_HasLover:
				{
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicHasLover);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_DanceGroup:
				{
					PrideLor.Client.Data.Quest.MusicCompleteDanceGroup dance = comp as PrideLor.Client.Data.Quest.MusicCompleteDanceGroup;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicGroupCount, dance.Count);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Rank:
				{
					PrideLor.Client.Data.Quest.MusicCompleteRank rank = comp as PrideLor.Client.Data.Quest.MusicCompleteRank;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicRank, rank.Rank);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_EvalLevel:
				{
					PrideLor.Client.Data.Quest.MusicCompleteEvalLevel evalLevel = comp as PrideLor.Client.Data.Quest.MusicCompleteEvalLevel;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicEvalLevel, evalLevel.Level);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Free:
				{
					return PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicFree;
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Team:
				{
					return PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicTeam;
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Score:
				{
					PrideLor.Client.Data.Quest.MusicCompleteScore score = comp as PrideLor.Client.Data.Quest.MusicCompleteScore;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicScore, score.Score);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Perfect:
				{
					PrideLor.Client.Data.Quest.MusicCompletePerfect perfect = comp as PrideLor.Client.Data.Quest.MusicCompletePerfect;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicPerfect, perfect.Perfect);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_ConPerfect:
				{
					PrideLor.Client.Data.Quest.MusicCompleteConPerfect conPerfect = comp as PrideLor.Client.Data.Quest.MusicCompleteConPerfect;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicConPerfect, conPerfect.ConPerfect);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Combo:
				{
					PrideLor.Client.Data.Quest.MusicCompleteCombo combo = comp as PrideLor.Client.Data.Quest.MusicCompleteCombo;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicCombo, combo.Combo);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_MissMax:
				{
					PrideLor.Client.Data.Quest.MusicCompleteMissMax missMax = comp as PrideLor.Client.Data.Quest.MusicCompleteMissMax;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicMissMax, missMax.MissMax);
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Diff:
				{
					PrideLor.Client.Data.Quest.MusicCompleteDiff diff = comp as PrideLor.Client.Data.Quest.MusicCompleteDiff;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicDiff, diff.GetDiffString());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_Item:
				{
					PrideLor.Client.Data.Quest.QuestCompleteItem item = comp as PrideLor.Client.Data.Quest.QuestCompleteItem;
					PrideLor.Client.Data.Item.CItemInfo info = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(item.Item.ItemID);
					if (info != null)
					{
						// As in UseItem, progress comes from server targets; the whole text is
						// empty when the item has no static entry.
						int count = (int)questItem.GetTargetTimes(item.Item.ItemID);
						return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_Item, info.m_strName, count, item.Item.QuantityRequired);
					}
					return string.Empty;
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Music_Complete_Model:
				{
					PrideLor.Client.Data.Quest.MusicCompleteModel model = comp as PrideLor.Client.Data.Quest.MusicCompleteModel;
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MusicModel, model.GetModelString());
				}
				case PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_MatchMusicEnd:
				{
					PrideLor.Client.Data.Quest.QuestCompleteMatchMusicEnd endMatch = comp as PrideLor.Client.Data.Quest.QuestCompleteMatchMusicEnd;
					// Progress for this condition is stored under target key 0.
					return string.Format(PrideLor.Client.Data.Quest.CompleteString.Instance.cs_MatchMusicEnd, questItem.GetTargetTimes(0), endMatch.MusicCount);
				}
				default:
					return string.Empty;
			}
		}
		#endregion
		
		/// <summary>
		/// Drops every per-kind list pair; Get_KindDoubleList recreates an empty pair on demand.
		/// The full-list AddQuest calls this before refilling.
		/// </summary>
		public static void Clear_KindList()
		{
			m_ListKindID.Clear ();
		}

		/// <summary>
		/// 获取任务轮回类型
		/// <param name="nMissionID">任务ID</param>
		/// <returns>轮回类型,若任务ID错误，则返回None</returns>
		/// </summary>
		public static PrideLor.Client.Data.Quest.eQuestRoundType GetRoundTypeByID(ushort nMissionID)
		{
			// GetLocalDataByID already logs a missing quest, and that case maps to NONE.
			PrideLor.Client.Data.Quest.CQuestDocNew questNew = GetLocalDataByID(nMissionID);
			if (questNew == null)
			{
				return PrideLor.Client.Data.Quest.eQuestRoundType.NONE;
			}
			return questNew.BaseInfo.RoundType;
		}
		
		/// <summary>
		/// Maps the kind to a fixed group ID in the static quest header and returns the first two
		/// characters of that group's name, e.g. NORMAL reads group 8. MAX keeps group ID 0, which
		/// gives an empty string unless the header has a group 0.
		/// </summary>
		public static string SwitchKindName(QuestData.EKindType eType)
		{
			ushort groupID = 0;
			switch(eType)
			{
			case QuestData.EKindType.MAIN:
				groupID = 1;
				break;
			case QuestData.EKindType.EVERYDAY:
				groupID = 2;
				break;
			case QuestData.EKindType.HOLIDAY:
				groupID = 5;
				break;
			case QuestData.EKindType.NORMAL:
				groupID = 8;
				break;
			case QuestData.EKindType.DANCE_GROUP:
				groupID = 9;
				break;
			case QuestData.EKindType.MARRIAGE:
				groupID = 10;
				break;
			}
			Dictionary<ushort, PrideLor.Client.Data.Quest.QuestGroup> questGroup = PrideLor.Client.Data.StaticData.QuestNewMgr.Header.Group;
			string strName = string.Empty;
			// A group that is missing leaves the name empty, and an empty name is returned
			// unchanged.
			if (questGroup.ContainsKey(groupID))
			{
				strName = questGroup[groupID].strGroupName;
			}
			if (!string.IsNullOrEmpty(strName))
			{
				// Substring(0, 2) throws on a one-character name, so every group name read here
				// must be empty or at least two characters long.
				strName = strName.Substring(0, 2);
			}
			return strName;
		}
		
		/// <summary>
		/// Collects the IDs from both lists of every kind, with the completed list first within
		/// each kind. Kinds follow dictionary enumeration order, so the combined result is not
		/// sorted.
		/// </summary>
		public static System.Collections.Generic.List<ushort> GetMissionIDList()
		{
			System.Collections.Generic.List<ushort> list = new System.Collections.Generic.List<ushort>();
			foreach (System.Collections.Generic.List<System.Collections.Generic.List<ushort> > listquestItem in m_ListKindID.Values)
			{
				list.AddRange(listquestItem[0]);
				list.AddRange(listquestItem[1]);
			}
			return list;
		}
		
		/// <summary>
		/// Returns a new list, so callers can change it without touching the stored pair; completed
		/// IDs come first, then the others.
		/// </summary>
		public static System.Collections.Generic.List<ushort> Get_KindList(QuestData.EKindType eType)
		{
			System.Collections.Generic.List<System.Collections.Generic.List<ushort>> kind = Get_KindDoubleList(eType);
			System.Collections.Generic.List<ushort> normalList = new List<ushort>();
			normalList.AddRange(kind[0]);
			normalList.AddRange(kind[1]);
			return normalList;
		}
		
		/// <summary>
		/// Creates the pair on first request so callers can index [0] and [1] without checks. The
		/// stored object itself is returned, so changes to it change the state here.
		/// </summary>
		public static System.Collections.Generic.List<System.Collections.Generic.List<ushort> > Get_KindDoubleList(QuestData.EKindType eType)
		{
			if(m_ListKindID.ContainsKey(eType) == false)
			{
				m_ListKindID[eType] = new System.Collections.Generic.List<System.Collections.Generic.List<ushort> >();
				m_ListKindID[eType].Add(new List<ushort>());
				m_ListKindID[eType].Add(new List<ushort>());
			}
			return m_ListKindID[eType];
		}
		
		/// <summary>
		/// Reports whether any quest of the kind has state 4. Each listed ID must still be in
		/// m_QuestDic, because GetQuestByID returns null for a missing ID and its state is read
		/// without a check.
		/// </summary>
		public static bool HasMissionFinishInKind(QuestData.EKindType eType)
		{
			System.Collections.Generic.List<ushort> MainList = Get_KindList(eType);
			for(int i=0; i<MainList.Count; ++i)
			{
				PrideLor.Client.Data.Quest.QuestItem item = GetQuestByID(MainList[i]);
				if(item.m_nState == 4)//Quest_Status_Completed
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Files a quest ID into the completed or open list of its kind and takes it out of the
		/// other list, so an ID sits in at most one list of the pair. The quest must already be in
		/// m_QuestDic, since its state is read from there; both AddQuest overloads store it first.
		/// </summary>
		public static void ArrageMissionWithKindAndID(ushort nID)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(nID);
			if (newQuestOne == null)
			{
				return;
			}
			PrideLor.Client.Data.Quest.QuestItem item = GetQuestByID(nID);
			Data.Quest.eQuestGroupType groupType = (Data.Quest.eQuestGroupType) newQuestOne.BaseInfo.GroupID;
			// Group IDs outside 1 to 10 are treated as GROW, which SwitchMissionKind maps to MAIN;
			// e.g. group 0 or 12 is filed under MAIN.
			if ((int)groupType < 1 || (int)groupType > 10)
			{
				groupType = Data.Quest.eQuestGroupType.GROW;
			}
			QuestData.EKindType kindType = SwitchMissionKind(groupType);
			// An in-range group with no case in SwitchMissionKind gives MAX, and the quest is
			// logged and not filed at all.
			if(kindType == QuestData.EKindType.MAX)
			{
				UnityEngine.Debug.LogError("[Error] mission kind is error " + groupType + "  " + nID);
				return;
			}
			System.Collections.Generic.List<System.Collections.Generic.List<ushort> > listDouble = Get_KindDoubleList(kindType);

			// Index 1 is used for every state other than 4.
			int type = 1;
			if(item.m_nState == 4)//Quest_Status_Completed
			{
				type = 0;
			}
			// Sorting after each insert keeps the list ascending, e.g. adding 7 to [3, 12] gives
			// [3, 7, 12]; an ID already present is not added again.
			if(false == listDouble[type].Contains(nID))
			{
				listDouble[type].Add(nID);
				listDouble[type].Sort();
			}
			// Removing the ID from the other list handles a state change, e.g. a quest that
			// reaches state 4 leaves list 1 and joins list 0.
			if(type == 1){
				if(listDouble[0].Contains(nID))
				{
					listDouble[0].Remove(nID);
				}
			}else{
				if(listDouble[1].Contains(nID))
				{
					listDouble[1].Remove(nID);
				}
			}
		}
		
		/// <summary>
		/// Maps a static group type to a kind; GROW and GUIDE both become MAIN, and any group with
		/// no case returns MAX.
		/// </summary>
		public static QuestData.EKindType SwitchMissionKind(PrideLor.Client.Data.Quest.eQuestGroupType questType)
		{
			switch (questType)
			{
				case PrideLor.Client.Data.Quest.eQuestGroupType.GROW:
				case PrideLor.Client.Data.Quest.eQuestGroupType.GUIDE:
					return QuestData.EKindType.MAIN;
				case PrideLor.Client.Data.Quest.eQuestGroupType.DALIY:
					return QuestData.EKindType.EVERYDAY;
                case PrideLor.Client.Data.Quest.eQuestGroupType.ACTIVITY:
                    return QuestData.EKindType.HOLIDAY;
                case PrideLor.Client.Data.Quest.eQuestGroupType.NORMAL:
                    return QuestData.EKindType.NORMAL;
                case PrideLor.Client.Data.Quest.eQuestGroupType.DANCE_GROUP:
                    return QuestData.EKindType.DANCE_GROUP;
                case PrideLor.Client.Data.Quest.eQuestGroupType.MARRIAGE:
                    return QuestData.EKindType.MARRIAGE;
			}
			return QuestData.EKindType.MAX;
		}
		
		/// <summary>
		/// Normal and VIP reward types of the same resource map to one numerical type; item rewards
		/// and any other type give None.
		/// </summary>
		public static PrideLor.Client.Common.ItemNumerical_Type GetItemTypeFromRewardType(PrideLor.Client.Data.Quest.Quest_Reward_Type rewardType)
		{
			switch (rewardType)
			{
				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Exp:
				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Exp:
					return PrideLor.Client.Common.ItemNumerical_Type.EXP;

				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Money:
				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Money:
					return PrideLor.Client.Common.ItemNumerical_Type.Money;

				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Honor:
				case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Honor:
                    return PrideLor.Client.Common.ItemNumerical_Type.Honor;

                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Contribution:
                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Contribution:
                    return PrideLor.Client.Common.ItemNumerical_Type.Contribution;

                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_VipValue:
                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_VipValue:
                    return PrideLor.Client.Common.ItemNumerical_Type.VipValue;

                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Intimacy:
                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Intimacy:
                    return PrideLor.Client.Common.ItemNumerical_Type.Intimacy;

                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_BindMCoin:
                case PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_BindMCoin:
                    return PrideLor.Client.Common.ItemNumerical_Type.MBCoin;
			}
			return PrideLor.Client.Common.ItemNumerical_Type.None;
		}
		
		/// <summary>
		/// Gathers a quest's numeric (non-item) rewards as parallel lists of type and value. The
		/// loop walks the reward enum by integer value, 1 to 8 for normal and 9 to 16 for VIP, so
		/// it depends on that numbering; e.g. isVip false checks values 1 through 8 inclusive. On
		/// missing static data both lists are null and false is returned.
		/// </summary>
		public static bool GetMissionRewardList_Numerical(ushort nMissionID, bool isVip, out System.Collections.Generic.List<PrideLor.Client.Data.Quest.Quest_Reward_Type> listTypes, out System.Collections.Generic.List<System.Int32> listValues)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = GetLocalDataByID(nMissionID);
			if(newQuestOne == null)
			{
				UnityEngine.Debug.LogError("[Error] Mission'Local Data  Can't Be Found ,ID = " + nMissionID);
				listTypes = null;
				listValues = null;
				return false;
			}
			listTypes = new List<PrideLor.Client.Data.Quest.Quest_Reward_Type>();
			listValues = new List<System.Int32>();
			PrideLor.Client.Data.Quest.Quest_Reward_Type eType = PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_None;
			int nIndex = 0;
			int nCount = 0;
			if(isVip)
			{
				nIndex = 9;
				nCount = 16;
			}else
			{
				nIndex = 1;
				nCount = 8;
			}
			
			for(int i=nIndex; i<= nCount; ++i)
			{
				eType = (PrideLor.Client.Data.Quest.Quest_Reward_Type)i;
				// Item rewards in either range are left to GetMissionRewardList_Item.
				if(eType == PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_Reward_Item || eType == PrideLor.Client.Data.Quest.Quest_Reward_Type.Quest_VipReward_Item)
				{
					continue;
				}
				PrideLor.Client.Data.Quest.IQuestReward reward = newQuestOne.GetReward((PrideLor.Client.Data.Quest.Quest_Reward_Type)i);
				// A reward type with no entry on the quest adds nothing to either list, so the two
				// lists stay the same length and match by index.
				if(reward != null)
				{
					listTypes.Add (eType);
					listValues.Add (System.Convert.ToInt32(reward.Value));
				}
			}
			return true;
		}
		
		/// <summary>
		/// Collects item rewards for the chosen VIP tier and gender flag from the quest's static
		/// data. A null reward dictionary gives an empty list and true; missing static data gives
		/// null and false. Null entries are logged and skipped.
		/// </summary>
		public static bool GetMissionRewardList_Item(ushort nMissionID, bool isVip, bool isBoy, out System.Collections.Generic.List<PrideLor.Client.Data.Quest.CQuestItem> listItems)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = GetLocalDataByID(nMissionID);
			if(newQuestOne == null)
			{
				UnityEngine.Debug.LogError("[Error] Mission'Local Data  Can't Be Found ,ID = " + nMissionID);
				listItems = null;
				return false;
			}
			listItems = new List<PrideLor.Client.Data.Quest.CQuestItem>();
			System.Collections.Generic.Dictionary<uint, PrideLor.Client.Data.Quest.CQuestItem> listItem = null;
			if(isVip)
			{
				listItem = newQuestOne.GetRewardItemsVip(isBoy);
			}else{
				listItem = newQuestOne.GetRewardItemsNormal(isBoy);
			}
			if(null != listItem)
			{
				foreach (KeyValuePair<uint, PrideLor.Client.Data.Quest.CQuestItem> pair in listItem)
				{
					PrideLor.Client.Data.Quest.CQuestItem questItem = pair.Value;
					if(questItem == null)
					{
						Debug.LogError("CQuestItem can not be null.");
						continue;
					}

					listItems.Add (questItem);
				}
			}
			return true;
		}
		
		/// <summary>
		/// Converts quest reward items into reward elements in input order, copying ItemID,
		/// QuantityRequired as the count and ValidTime into m_nMatune. A null input is logged and
		/// returns null.
		/// </summary>
		public static System.Collections.Generic.List<PrideLor.Client.Network.RewardItemElem> TurnMissionRewardToCommonItem(System.Collections.Generic.List<PrideLor.Client.Data.Quest.CQuestItem> InListQuestItems)
		{
			if(InListQuestItems == null)
			{
				UnityEngine.Debug.LogError("[Error] InListQuestItems Can't Be NULL");
				return null;
			}
			System.Collections.Generic.List<PrideLor.Client.Network.RewardItemElem> list = new List<PrideLor.Client.Network.RewardItemElem>();
			for(int i=0; i<InListQuestItems.Count; ++i)
			{
				PrideLor.Client.Data.Quest.CQuestItem item = InListQuestItems[i];
				PrideLor.Client.Network.RewardItemElem rewardItem = new PrideLor.Client.Network.RewardItemElem();
				rewardItem.m_nItemID = item.ItemID;
				rewardItem.m_nCount = item.QuantityRequired;
				rewardItem.m_nMatune = item.ValidTime;
				list.Add(rewardItem);
			}
			return list;
		}
		
		/// <summary>
		/// Finds the kind from the raw group ID, without the 1 to 10 clamp that
		/// ArrageMissionWithKindAndID applies, so an out-of-range group gives MAX here. Missing
		/// static data is logged both by GetLocalDataByID and here.
		/// </summary>
		public static QuestData.EKindType GetMissionKindTypeByID(ushort missionID)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = GetLocalDataByID (missionID);
			if(newQuestOne == null)
			{
				UnityEngine.Debug.LogError("[Error] No Mission LocalData " + missionID);
				return QuestData.EKindType.MAX;
			}
			return SwitchMissionKind((PrideLor.Client.Data.Quest.eQuestGroupType)newQuestOne.BaseInfo.GroupID);
		}
		
		/// <summary>
		/// Wraps the static quest manager lookup and logs an error whenever the ID has no static
		/// data, so callers only need to test for null.
		/// </summary>
		public static PrideLor.Client.Data.Quest.CQuestDocNew GetLocalDataByID(ushort missionID)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(missionID);
			if(newQuestOne == null)
			{
				UnityEngine.Debug.LogError("[Error] No Mission LocalData " + missionID);
				return null;
			}
			return newQuestOne;
		}

		#region Complete Quest
		/// <summary>
		/// Adds a Messenger listener only the first time an event ID is seen, and records the
		/// callback under that ID so a second quest needing the same event does not add a second
		/// listener.
		/// </summary>
		private static void RegQuestEvent<T>(string eventID, PrideLor.Client.Common.Messenger.Callback<T> onCall)
		{
			if (!m_EventList.ContainsKey(eventID))
			{
				PrideLor.Client.Common.Messenger.Messenger<T>.AddListener(eventID, onCall);
				m_EventList.Add(eventID, onCall);
			}
		}
		
		/// <summary>
		/// Removes the listener only when the collection tied to that event ID is empty, so callers
		/// must clear those collections first. An event ID that has no case in the switch is never
		/// removed here, and event IDs not in m_EventList are ignored.
		/// </summary>
		private static void RemoveQuestEvent<T>(string eventID, PrideLor.Client.Common.Messenger.Callback<T> onCall)
		{
			if (m_EventList.ContainsKey(eventID))
			{
				bool isRemove = false;
				switch (eventID)
				{
					case "ChangeCloth":
						isRemove = m_UseClothQuestDic.Count == 0;
						break;
					case "ChangeLocaltion":
						isRemove = m_LocaltionQuestDic.Count == 0;
						break;
					case "QuestFunction":
						isRemove = m_FunctionQuestDic.Count == 0;
						break;
					case "QuestFriend":
						isRemove = m_FriendQuestList.Count == 0;
						break;
					case "QuestAddDanceGroup":
						isRemove = m_AddDanceGroupQuestList.Count == 0;
						break;
					default:
						break;
				}
				if (isRemove)
				{
					PrideLor.Client.Common.Messenger.Messenger<T>.RemoveListener(eventID, onCall);
					m_EventList.Remove(eventID);
				}
			}
		}
		
		/// <summary>
		/// Indexes one quest under each completion condition its static data names and registers
		/// the listener for that condition's event. The item and cloth lists add the ID without
		/// checking for it, so classifying the same quest twice lists it twice there; the friend
		/// and dance-group lists check Contains first. Quests stay indexed until ClearListData,
		/// including after SetQuestState removes them from m_QuestDic.
		/// </summary>
		private static void QuestIDClassify(ushort nQuestID)
		{
			PrideLor.Client.Data.Quest.CQuestDocNew qDoc = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(nQuestID);
			if (qDoc != null)
			{
				List<uint> useItemIDs = qDoc.GetCompleteUseItems();
				for (int i = 0, max = useItemIDs.Count; i < max; i++)
				{
					uint itemID = useItemIDs[i];
					if (!m_UseItemQuestDic.ContainsKey(itemID))
					{
						m_UseItemQuestDic[itemID] = new List<ushort>();
					}
					m_UseItemQuestDic[itemID].Add(nQuestID);
				}

				List<uint> useClothIDs = qDoc.GetCompleteUseCloths();
				for (int i = 0, max = useClothIDs.Count; i < max; i++)
				{
					uint clothID = useClothIDs[i];
					if (!m_UseClothQuestDic.ContainsKey(clothID))
					{
						m_UseClothQuestDic[clothID] = new List<ushort>();
					}
					m_UseClothQuestDic[clothID].Add(nQuestID);
					// Registration runs on every pass of the loop, but RegQuestEvent ignores
					// repeats, so only one listener is added.
					RegQuestEvent<uint>("ChangeCloth", OnClothChangedCall);
				}
				
				PrideLor.Client.Data.Quest.CompleteUseFunction function = qDoc.GetCompleteFunction();
				// A function value of 0 means the quest has no use-function condition, and it is
				// not indexed.
				if (function != 0)
				{
					if (!m_FunctionQuestDic.ContainsKey(function))
					{
						m_FunctionQuestDic[function] = new List<ushort>();
					}
					m_FunctionQuestDic[function].Add(nQuestID);
					RegQuestEvent<uint>("QuestFunction", OnUseFunctionCall);
				}

				uint locationID = qDoc.GetCompleteLocation();
				// A location ID of 0 means the quest has no location condition and skips indexing.
				if (locationID != 0)
				{
					if (!m_LocaltionQuestDic.ContainsKey(locationID))
					{
						m_LocaltionQuestDic[locationID] = new List<ushort>();
					}
					m_LocaltionQuestDic[locationID].Add(nQuestID);
					RegQuestEvent<uint>("ChangeLocaltion", OnLocaltionChangedCall);
				}

				PrideLor.Client.Data.Quest.IQuestComplete friendCompleteState = qDoc.GetComplete(PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_FriendCount);
				if (friendCompleteState != null && !m_FriendQuestList.Contains(nQuestID))
				{
					m_FriendQuestList.Add(nQuestID);
					RegQuestEvent<uint>("QuestFriend", OnAddFriendCountCall);
				}

				PrideLor.Client.Data.Quest.IQuestComplete addDanceGroupCompleteState = qDoc.GetComplete(PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasDanceGroup);
				if (addDanceGroupCompleteState != null && !m_AddDanceGroupQuestList.Contains(nQuestID))
				{
					m_AddDanceGroupQuestList.Add(nQuestID);
					RegQuestEvent<uint>("QuestAddDanceGroup", OnAddDanceGroupCall);
				}
			}
			else
			{
				Debug.LogError("Invalid quest id " + nQuestID);
			}
		}

		/// <summary>
		/// Whenever the event fires, sends a completion request for every quest in the dance-group
		/// list, with nTag as the first parameter. The tag is not compared with anything here, and
		/// quest state is not checked.
		/// </summary>
		private static void OnAddDanceGroupCall(uint nTag)
		{
			for (int i = 0, max = m_AddDanceGroupQuestList.Count; i < max; i++)
			{
				ushort nQuestID = m_AddDanceGroupQuestList[i];
				PrideLor.Client.Data.Quest.CQuestDocNew qDoc = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(nQuestID);
				if (qDoc != null)
				{
					PrideLor.Client.Data.Quest.IQuestComplete comp = qDoc.GetComplete(PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasDanceGroup);
					if (comp != null)
					{
						if (comp is PrideLor.Client.Data.Quest.QuestCompleteHasDanceGroup)
						{
							PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest msgComplete = new PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest();
							msgComplete.m_QuestID = nQuestID;
							msgComplete.m_Param1 = nTag;
							msgComplete.m_QuestType = PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_HasDanceGroup;
							msgComplete.m_Param2 = 0;
							MainLogic.SendMsg(msgComplete);
						}
						else
						{
							Debug.LogError("Invalid Complete : completetype = " + comp.CompleteType);
						}
					}
				}
				else
				{
					Debug.LogError("Invalid quest id : id = " + nQuestID);
				}
			}
		}
		
		/// <summary>
		/// Sends a completion request only for friend-count quests whose required count is at most
		/// nTag, e.g. a requirement of 5 sends on tag 5 or 6 but not on tag 4.
		/// </summary>
		private static void OnAddFriendCountCall(uint nTag)
		{
			for (int i = 0, max = m_FriendQuestList.Count; i < max; i++)
			{
				ushort nQuestID = m_FriendQuestList[i];
				PrideLor.Client.Data.Quest.CQuestDocNew qDoc = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(nQuestID);
				if (qDoc != null)
				{
					PrideLor.Client.Data.Quest.IQuestComplete comp = qDoc.GetComplete(PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_FriendCount);
					if (comp != null)
					{
						if (comp is PrideLor.Client.Data.Quest.QuestCompleteFriendCount)
						{
							PrideLor.Client.Data.Quest.QuestCompleteFriendCount item = comp as PrideLor.Client.Data.Quest.QuestCompleteFriendCount;
							if (item.FriendCount <= nTag)
							{
								PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest msgComplete = new PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest();
								msgComplete.m_QuestID = nQuestID;
								msgComplete.m_Param1 = nTag;
								msgComplete.m_QuestType = PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_FriendCount;
								msgComplete.m_Param2 = 0;
								MainLogic.SendMsg(msgComplete);
							}
						}
						else
						{
							Debug.LogError("Invalid Complete : completetype = " + comp.CompleteType);
						}
					}
				}
				else
				{
					Debug.LogError("Invalid quest id : id = " + nQuestID);
				}
			}
		}

		/// <summary>
		/// nTag is the location ID key. Each quest listed under it gets a request whose quest type
		/// field is Quest_Complete_OpenComponent, and an unknown ID sends nothing.
		/// </summary>
		private static void OnLocaltionChangedCall(uint nTag)
		{
			if (m_LocaltionQuestDic.ContainsKey(nTag))
			{
				List<ushort> questIDs = m_LocaltionQuestDic[nTag];
				for (int i = 0, max = questIDs.Count; i < max; i++)
				{
					PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest msgComplete = new PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest();
					msgComplete.m_QuestID = questIDs[i];
					msgComplete.m_Param1 = nTag;
					msgComplete.m_QuestType = PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_OpenComponent;
					msgComplete.m_Param2 = 0;
					MainLogic.SendMsg(msgComplete);
				}
			}
		}

		/// <summary>
		/// nTag is matched as a cloth ID, and every quest indexed under it gets a UseCloth request;
		/// an ID with no quests sends nothing.
		/// </summary>
		private static void OnClothChangedCall(uint nTag)
		{
			if (m_UseClothQuestDic.ContainsKey(nTag))
			{
				List<ushort> questIDs = m_UseClothQuestDic[nTag];
				for (int i = 0, max = questIDs.Count; i < max; i++)
				{
					PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest msgComplete = new PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest();
					msgComplete.m_QuestID = questIDs[i];
					msgComplete.m_Param1 = nTag;
					msgComplete.m_QuestType = PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseCloth;
					msgComplete.m_Param2 = 0;
					MainLogic.SendMsg(msgComplete);
				}
			}
		}

		/// <summary>
		/// The tag is cast to the function enum to find the quests, while the raw tag is sent as
		/// the first parameter.
		/// </summary>
		private static void OnUseFunctionCall(uint nTag)
		{
			PrideLor.Client.Data.Quest.CompleteUseFunction function = (PrideLor.Client.Data.Quest.CompleteUseFunction)nTag;
			if (m_FunctionQuestDic.ContainsKey(function))
			{
				List<ushort> questIDs = m_FunctionQuestDic[function];
				for (int i = 0, max = questIDs.Count; i < max; i++)
				{
					PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest msgComplete = new PrideLor.Client.Network.Quest.GameMsg_C2S_ClientCompleteQuest();
					msgComplete.m_QuestID = questIDs[i];
					msgComplete.m_Param1 = nTag;
					msgComplete.m_QuestType = PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseFunction;
					msgComplete.m_Param2 = 0;
					MainLogic.SendMsg(msgComplete);
				}
			}
		}
		
		/// <summary>
		/// Resets the quest store and every condition index, then detaches the listeners. The
		/// clears must come before the RemoveQuestEvent calls, because those remove a listener only
		/// when its collection is empty. m_EventList is then emptied so that the next
		/// classification registers listeners again.
		/// </summary>
		private static void ClearListData()
		{
			m_QuestDic.Clear();
			m_UseItemQuestDic.Clear();
			m_UseClothQuestDic.Clear();
			m_FunctionQuestDic.Clear();
			m_LocaltionQuestDic.Clear();
			m_FriendQuestList.Clear();
			m_AddDanceGroupQuestList.Clear();
			RemoveQuestEvent<uint>("ChangeCloth", OnClothChangedCall);
			RemoveQuestEvent<uint>("QuestFunction", OnUseFunctionCall);
			RemoveQuestEvent<uint>("ChangeLocaltion", OnLocaltionChangedCall);
			RemoveQuestEvent<uint>("QuestFriend", OnAddFriendCountCall);
			RemoveQuestEvent<uint>("QuestAddDanceGroup", OnAddDanceGroupCall);
			m_EventList.Clear();
		}
		#endregion
		
		#region Get Mission from Server
		/// <summary>
		/// Rebuilds all quest state from the server's full list. It clears the stores, kind lists
		/// and listeners, adds the first m_nCount entries, then sets the new-quest count to how
		/// many arrived with state 4; e.g. 3 completed quests set it to 3, and none sets it to 0.
		/// </summary>
		public static void AddQuest(PrideLor.Client.Network.Quest.GameMsg_S2C_GetQuestList msgList)
		{
			ClearListData();
			Clear_KindList();
			ushort completedQuestCount = 0;
			for (int i = 0; i < msgList.m_nCount; ++i)
			{
				PrideLor.Client.Network.Quest.QuestInfo msgItem = msgList.m_questList[i];
				AddQuest(msgItem);
				if (msgItem.m_nState == 4)//Completed
				{
					completedQuestCount ++;
				}
			}
			UpdateNewQuestCount(completedQuestCount);
		}
		
		/// <summary>
		/// Adds or replaces one accepted quest, copying only ID, state and targets, with each
		/// target copied into a new object. The quest is stored before it is filed and indexed,
		/// because ArrageMissionWithKindAndID reads its state from m_QuestDic.
		/// </summary>
		public static void AddQuest(PrideLor.Client.Network.Quest.GameMsg_S2C_AcceptQuestResult msg)
		{
			PrideLor.Client.Data.Quest.QuestItem item = new PrideLor.Client.Data.Quest.QuestItem();
			item.m_nQuestID = msg.m_nQuestID;
			item.m_nState = msg.m_nState;
			
			for(int i = 0; i < msg.m_listTarget.Count; ++i)
			{
				PrideLor.Client.Data.Quest.QuestTargetSend server_Item = msg.m_listTarget[i];
				if (server_Item != null)
				{
					PrideLor.Client.Data.Quest.QuestTargetSend pItem = new PrideLor.Client.Data.Quest.QuestTargetSend();
					pItem.m_ntype = server_Item.m_ntype;
					pItem.m_nItem = server_Item.m_nItem;
					pItem.m_nRequireCount = server_Item.m_nRequireCount;
					pItem.m_nCompleteCount = server_Item.m_nCompleteCount;
					item.m_listTarget.Add(pItem);
				}
			}

			m_QuestDic[item.m_nQuestID] = item;
			ArrageMissionWithKindAndID(item.m_nQuestID);
			QuestIDClassify(item.m_nQuestID);
			// The count is set to 1 rather than increased, whatever it was before.
			UpdateNewQuestCount(1);

            PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(item.m_nQuestID);
		    if (newQuestOne != null && newQuestOne.Guide != null)
		    { //引导任务
		        // Guide steps are applied only for a main player at level 12 or below; this
		        // overload passes true, and the list-entry overload passes false.
		        bool isYoungPlayer = NewPlayer.MainPlayer != null &&
		                     NewPlayer.MainPlayer.RoleAttr.Level <= 12;
		        if (isYoungPlayer)
		        {
		            PrideLor.Client.Logic.NewGuide.NewGuideData.SetNewGuideStep(item.m_nQuestID, item.m_nState, newQuestOne.Guide, true);
		        }
		    }
        }
		
		/// <summary>
		/// Builds one quest from a list entry and copies more fields than the accept overload,
		/// including name, description, money and exp. It leaves the new-quest count alone; the
		/// list overload sets that once after all entries.
		/// </summary>
		public static void AddQuest(PrideLor.Client.Network.Quest.QuestInfo orgQuestInfo)
		{
			PrideLor.Client.Data.Quest.QuestItem item = new PrideLor.Client.Data.Quest.QuestItem();
			item.m_nQuestID = orgQuestInfo.m_nQuestID;
			item.m_nType = orgQuestInfo.m_nType;
			item.m_strName = orgQuestInfo.m_strName;
			item.m_nState = orgQuestInfo.m_nState;
			item.m_strDes = orgQuestInfo.m_strDes;
			
			// Only the first m_nTargetCount targets are read, and null ones are skipped.
			for(int i = 0; i < orgQuestInfo.m_nTargetCount; ++i)
			{
				PrideLor.Client.Data.Quest.QuestTargetSend server_Item = orgQuestInfo.m_listTarget[i];
				if (server_Item != null)
				{
					PrideLor.Client.Data.Quest.QuestTargetSend pItem = new PrideLor.Client.Data.Quest.QuestTargetSend();
					pItem.m_ntype = server_Item.m_ntype;
					pItem.m_nItem = server_Item.m_nItem;
					pItem.m_nRequireCount = server_Item.m_nRequireCount;
					pItem.m_nCompleteCount = server_Item.m_nCompleteCount;
					item.m_listTarget.Add(pItem);
				}
			}

			item.m_nMoney = orgQuestInfo.m_nMoney;
			item.m_nExp = orgQuestInfo.m_nExp;
			m_QuestDic[item.m_nQuestID] = item;
			ArrageMissionWithKindAndID(item.m_nQuestID);
			QuestIDClassify(item.m_nQuestID);
            PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(item.m_nQuestID);
            if (newQuestOne != null && newQuestOne.Guide != null)
            { //引导任务
                bool isYoungPlayer = NewPlayer.MainPlayer != null &&
                             NewPlayer.MainPlayer.RoleAttr.Level <= 12;
                if (isYoungPlayer)
                {
                    PrideLor.Client.Logic.NewGuide.NewGuideData.SetNewGuideStep(item.m_nQuestID, item.m_nState, newQuestOne.Guide, false);
                }
            }
        }

		#endregion

		/// <summary>
		/// Finds quests whose state is 3 and whose use-function condition is one of the four
		/// photograph functions, keyed by that function. Dictionary.Add throws if two such quests
		/// share a function, and other functions are ignored.
		/// </summary>
		public static Dictionary<PrideLor.Client.Data.Quest.CompleteUseFunction, ushort> GetPhotoGraphQuest()
		{
			Dictionary<PrideLor.Client.Data.Quest.CompleteUseFunction, ushort> photographQuest = new Dictionary<PrideLor.Client.Data.Quest.CompleteUseFunction, ushort>();
			foreach (var pair in m_QuestDic)
			{
				// Quests in any other state skip the static lookup entirely.
				if (pair.Value.m_nState != 3)
				{
					continue;
				}
				Data.Quest.CQuestDocNew qDoc = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(pair.Value.m_nQuestID);
				if (qDoc != null)
				{
					PrideLor.Client.Data.Quest.IQuestComplete comp = qDoc.GetComplete(PrideLor.Client.Data.Quest.Quest_Complete_Type.Quest_Complete_UseFunction);
					if (comp != null)
					{
						PrideLor.Client.Data.Quest.QuestCompleteUseFunction item = comp as PrideLor.Client.Data.Quest.QuestCompleteUseFunction;
						switch (item.Function)
						{
							case PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographLover:
								photographQuest.Add(PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographLover, pair.Key);
								break;
							case PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographMuti:
								photographQuest.Add(PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographMuti, pair.Key);
								break;
							case PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographSingle:
								photographQuest.Add(PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographSingle, pair.Key);
								break;
							case PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographSuccess:
								photographQuest.Add(PrideLor.Client.Data.Quest.CompleteUseFunction.UF_PhotographSuccess, pair.Key);
								break;
							default:
								break;
						}
					}
				}
				else
				{
					UnityEngine.Debug.LogError ("GetPhotoGraphQuest::qDoc == null");
				}
			}

			return photographQuest;
		}
		
		/// <summary>
		/// The ushort type is widened to the uint key. The stored list itself is returned, not a
		/// copy, and null means no indexed quest uses that cloth.
		/// </summary>
		public static System.Collections.Generic.List<ushort> GetUseClothQuest(ushort nItemType)
		{
			if (m_UseClothQuestDic.ContainsKey(nItemType))
			{
				return m_UseClothQuestDic[nItemType];
			}
			return null;
		}
		
		/// <summary>
		/// Returns null when the ID is not stored.
		/// </summary>
		public static PrideLor.Client.Data.Quest.QuestItem GetQuestByID(ushort nID)
		{
			if(m_QuestDic.ContainsKey(nID))
			{
				return m_QuestDic[nID];
			}
			return null;
		}
		
		/// <summary>
		/// The state is applied first. With state 5 the quest is removed, so the target updates
		/// that follow find nothing and are dropped.
		/// </summary>
		public static void SetQuestState(ushort nID, byte nState, List<PrideLor.Client.Data.Quest.QuestTargetSend> targetList)
		{
			SetQuestState(nID, nState);
			for (int i = 0, max = targetList.Count; i < max; i++)
			{
				PrideLor.Client.Data.Quest.QuestTargetSend subTarget = targetList[i];
				if (subTarget != null)
				{
					UpdateQuestTarget(subTarget, nID);
				}
				else
				{
					Debug.LogError("QuestData SetQuestState failed.QuestTargetSend can not be null.");
				}
			}
		}
		
		/// <summary>
		/// Writes the state and keeps the kind lists in step. State 5 removes the quest from
		/// m_QuestDic and from both lists of its kind, any other state refiles it, and state 4 also
		/// sets the new-quest count to 1. Unknown IDs are only logged, but the guide check runs on
		/// every call.
		/// </summary>
		public static void SetQuestState(ushort nID, byte nState)
		{
			if(m_QuestDic.ContainsKey(nID))
			{
				m_QuestDic[nID].m_nState = nState;
				if(nState == 5)
				{
					m_QuestDic.Remove(nID);
					PrideLor.Client.Data.Quest.CQuestDocNew newQuestOne = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(nID);
					if(newQuestOne == null)
					{
						UnityEngine.Debug.LogError("[Error] No Mission LocalData " + nID);
					}
					else
					{
						QuestData.EKindType eType = SwitchMissionKind((PrideLor.Client.Data.Quest.eQuestGroupType)newQuestOne.BaseInfo.GroupID);
						if(m_ListKindID.ContainsKey(eType))
						{
							// Both lists are tried because the quest may be in either; failing
							// both is only logged.
							bool isSuccess = m_ListKindID[eType][0].Remove(nID);
							bool isSuccess2 = m_ListKindID[eType][1].Remove(nID);
							if(isSuccess == false && isSuccess2 == false)
							{
								UnityEngine.Debug.Log("[Info] Free Mission Err " + nID);
							}
						}
					}
				}
				else
				{
					ArrageMissionWithKindAndID(nID);
				}
				if(nState == 4)//Quest_Status_Completed
				{
					UpdateNewQuestCount(1);
				}
			}
			else
			{
				Debug.Log("SetQuestState , Invalid quest id : " + nID + " , state : " + nState);
			}
            //检测是否新手引导中任务相关的
		    PrideLor.Client.Logic.NewGuide.NewGuideData.CheckNewGuideStep (nID, nState);
		}
		
		/// <summary>
		/// Merges one target into a stored quest. A target with the same type and item gets the new
		/// complete count only, and its required count stays as it was. With no match the passed
		/// object itself is appended, and unknown quest IDs are ignored.
		/// </summary>
		public static void UpdateQuestTarget (PrideLor.Client.Data.Quest.QuestTargetSend pMsgTargetSend, ushort nQuestID)
		{
			if (m_QuestDic.ContainsKey(nQuestID))
			{
				PrideLor.Client.Data.Quest.QuestItem item = m_QuestDic[nQuestID];
				if(item != null)
				{
					bool bHas = false;
					System.Collections.Generic.List< PrideLor.Client.Data.Quest.QuestTargetSend > orgTargetList = item.m_listTarget;
					for (int i = 0, max = orgTargetList.Count; i < max; i++)
					{
						PrideLor.Client.Data.Quest.QuestTargetSend target = orgTargetList[i];
						if(target != null && target.m_ntype == pMsgTargetSend.m_ntype && target.m_nItem == pMsgTargetSend.m_nItem)
						{
							target.m_nCompleteCount = pMsgTargetSend.m_nCompleteCount;
							bHas = true;
							break;
						}
					}
					if(!bHas)
					{
						item.m_listTarget.Add(pMsgTargetSend);
					}
				}
			}
		}
		
		/// <summary>
		/// True when the ID is held in m_QuestDic.
		/// </summary>
		public static bool ExitQuest(ushort questId)
		{
			return m_QuestDic.ContainsKey(questId);
		}
		
		/// <summary>
		/// needUpdateStateQuest is appended to, not cleared, and may be null.
		/// </summary>
		public static System.Collections.Generic.List<PrideLor.Client.Data.Quest.QuestItem> GetQuests(ref System.Collections.Generic.List< ushort > needUpdateStateQuest)
		{
			return OrderQuestList(ref needUpdateStateQuest);
		}
		
		#region Order Number By From Min To Max (Private Static)
		/// <summary>
		/// Copies the stored quests into a new list in dictionary enumeration order, with no
		/// sorting. It adds the ID of every recharge quest to needUpdateStateQuest when that list
		/// is not null.
		/// </summary>
		private static System.Collections.Generic.List<PrideLor.Client.Data.Quest.QuestItem> OrderQuestList(ref System.Collections.Generic.List< ushort > needUpdateStateQuest)
		{
			var array = new PrideLor.Client.Data.Quest.QuestItem[m_QuestDic.Count];
			m_QuestDic.Values.CopyTo(array, 0);
			List<PrideLor.Client.Data.Quest.QuestItem> listQuest = new List<PrideLor.Client.Data.Quest.QuestItem>(array);
			for (int i = 0, max = listQuest.Count; i < max; i++)
			{
				PrideLor.Client.Data.Quest.QuestItem subQuest = listQuest[i];
				if (subQuest != null)
				{
					Data.Quest.CQuestDocNew qDoc = PrideLor.Client.Data.StaticData.QuestNewMgr.GetQuestByID(subQuest.m_nQuestID);
					if (qDoc != null)
					{
						if (qDoc.IsRechargeQuest() && needUpdateStateQuest != null)
						{
							needUpdateStateQuest.Add(subQuest.m_nQuestID);
						}
					}
				}
				else
				{
					Debug.LogError("QuestData OrderQuestList failed.CQuestDocNew can not be null.");
				}
			}
			return listQuest;
		}
		
		/// <summary>
		/// Returns the dictionary's values ordered by ascending key, e.g. keys 30, 7, 12 give the
		/// quests for 7, 12, 30.
		/// </summary>
		private static System.Collections.Generic.List<PrideLor.Client.Data.Quest.QuestItem> OrderQuestList(System.Collections.Generic.Dictionary<ushort, PrideLor.Client.Data.Quest.QuestItem> dic)
		{
			System.Collections.Generic.List<PrideLor.Client.Data.Quest.QuestItem> list = new List<PrideLor.Client.Data.Quest.QuestItem> ();
			System.Collections.Generic.List<ushort> sortValue = new List<ushort> ();
			foreach(ushort i in dic.Keys)
			{
				sortValue.Add (i);
			}
			sortValue.Sort();
			for(int i=0; i<sortValue.Count; ++i)
			{
				list.Add (dic[sortValue[i]]);
			}
			return list;
		}
		#endregion

		/// <summary>
		/// Clears only the quest store; the kind lists, condition indexes and listeners stay as
		/// they are.
		/// </summary>
		public static void ClearQuestCache()
		{
			m_QuestDic.Clear();
		}

		/// <summary>
		/// Overwrites the count rather than adding to it, then broadcasts QuestUpdateTips without
		/// requiring a listener.
		/// </summary>
		public static void UpdateNewQuestCount(ushort questCount)
		{
			m_nNewQuestCount = questCount;
			PrideLor.Client.Common.Messenger.Messenger.Broadcast("QuestUpdateTips", PrideLor.Client.Common.Messenger.MessengerMode.DONT_REQUIRE_LISTENER);
		}

		/// <summary>
		/// True while the last value given to UpdateNewQuestCount is above zero.
		/// </summary>
		public static bool HasUnQuestReward()
		{
			return m_nNewQuestCount > 0;
		}
	}
}
