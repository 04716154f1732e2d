using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;

namespace PrideLor.Client.Logic.Activeness {
		/// <summary>
		/// Static cache of today's activeness, filled from server messages and replaced as a whole
		/// by each data response.
		/// </summary>
		public class ActivenessData {

				/// <summary>
				/// Keyed by condition, so the copied lists come back in enum order rather than
				/// message order.
				/// </summary>
				private static SortedList<EActivenessCondition,ActivenessItemInfo> m_activenessItemsList = new SortedList<EActivenessCondition, ActivenessItemInfo>();
				private static SortedList<ushort, ActivenessRewardInfo> m_activenessRewardsList = new SortedList<ushort, ActivenessRewardInfo>();

				#region public method
				/// <summary>
				/// Gets or sets the day activeness.
				/// </summary>
				public static ushort DayActiveness {
						get;
						set;
				}

				/// <summary>
				/// Gets or sets the total activeness.
				/// </summary>
				public static uint TotalActiveness {
						get;
						set;
				}

				/// <summary>
				/// Gets the activeness items list.
				/// </summary>
				/// <returns>The activeness items list.</returns>
				public static List<ActivenessItemInfo> GetActivenessItemsList () {
						// Returns a new list, but the item objects in it are the ones held by the
						// cache.
						return new List<ActivenessItemInfo> (m_activenessItemsList.Values);
				}

				/// <summary>
				/// Gets the activeness items count.
				/// </summary>
				/// <returns>The activeness items count.</returns>
				public static int GetActivenessItemsCount () {
						return m_activenessItemsList.Count;
				}

				/// <summary>
				/// Gets the activeness rewards list.
				/// </summary>
				/// <returns>The activeness rewards list.</returns>
				public static List<ActivenessRewardInfo> GetActivenessRewardsList () {
						return new List<ActivenessRewardInfo> (m_activenessRewardsList.Values);
				}

				/// <summary>
				/// Gets the activeness rewards count.
				/// </summary>
				/// <returns>The activeness rewards count.</returns>
				public static int GetActivenessRewardsCount () {
						return m_activenessRewardsList.Count;
				}

				/// <summary>
				/// Adds the activeness item.
				/// </summary>
				/// <returns><c>true</c>, if activeness item was added, <c>false</c> otherwise.</returns>
				/// <param name="activenessItemInfo">Activeness item info.</param>
				public static bool AddActivenessItem (ActivenessItemInfo activenessItemInfo) {
						// Rejects null, a condition already cached, and the two sentinel values
						// None and Max, logging an error instead of throwing.
						if (activenessItemInfo != null && !HasActivenessItem (activenessItemInfo.Condition) && activenessItemInfo.Condition != EActivenessCondition.None && activenessItemInfo.Condition != EActivenessCondition.Max) {
								m_activenessItemsList.Add (activenessItemInfo.Condition,activenessItemInfo);
								return true;
						} else {
								Debug.LogError ("Add ActivenessItem Error!");
								return false;
						}
				}

				/// <summary>
				/// Adds the activeness reward item.
				/// </summary>
				/// <returns><c>true</c>, if activeness reward item was added, <c>false</c> otherwise.</returns>
				/// <param name="rewardInfo">Reward info.</param>
				public static bool AddActivenessRewardItem (ActivenessRewardInfo rewardInfo) {
						// An index that is already cached is rejected, so the first entry for an
						// index wins.
						if (rewardInfo != null && !HasRewardItem (rewardInfo.Index)) {
								m_activenessRewardsList.Add (rewardInfo.Index,rewardInfo);
								return true;
						} else {
								Debug.LogError ("Add ActivenessRewardItem Error!");
								return false;
						}
				}

				/// <summary>
				/// Resets the status of the reward item.
				/// </summary>
				/// <returns><c>true</c>, if reward item status was reset, <c>false</c> otherwise.</returns>
				/// <param name="rewardIndex">Reward index.</param>
				/// <param name="status">If set to <c>true</c> status.</param>
				public static bool ResetRewardItemStatus (ushort rewardIndex,bool status) {
						// Changes the cached object in place, so a list obtained earlier sees the
						// new status too. An unknown index only logs.
						if (HasRewardItem (rewardIndex)) {
								ActivenessRewardInfo rewardInfo = m_activenessRewardsList [rewardIndex];
								rewardInfo.Recived = status;
								return true;
						} else {
								Debug.LogError ("ResetRewardItemStatus Error : Invalid reward index.");
								return false;
						}
				}

				/// <summary>
				/// Determines whether reward item exists the specified rewardIndex.
				/// </summary>
				/// <returns><c>true</c> if this instance has reward item the specified rewardIndex; otherwise, <c>false</c>.</returns>
				/// <param name="rewardIndex">Reward index.</param>
				public static bool HasRewardItem (ushort rewardIndex) {
						return m_activenessRewardsList.ContainsKey (rewardIndex);
				}

				public static bool HasActivenessItem (EActivenessCondition condition) {
						return m_activenessItemsList.ContainsKey (condition);
				}

				/// <summary>
				/// Gets the reward by index.
				/// </summary>
				/// <returns>The reward by index.</returns>
				/// <param name="rewardIndex">Reward index.</param>
				public static ActivenessRewardInfo GetRewardByIndex (ushort rewardIndex) {
						if (HasRewardItem (rewardIndex)) {
								return m_activenessRewardsList [rewardIndex];
						} else {
								return null;
						}
				}

				/// <summary>
				/// Gets the activeness item by condition.
				/// </summary>
				/// <returns>The activeness item by condition.</returns>
				/// <param name="condition">Condition.</param>
				public static ActivenessItemInfo GetActivenessItemByCondition (EActivenessCondition condition) {
						if (HasActivenessItem (condition)) {
								return m_activenessItemsList [condition];
						} else {
								return null;
						}
				}

				/// <summary>
				/// Clears the activeness cache.
				/// </summary>
				public static void ClearActivenessCache () {
						// Also resets both counters, so a refill starts from zero.
						m_activenessItemsList.Clear ();
						m_activenessRewardsList.Clear ();
						DayActiveness = 0;
						TotalActiveness = 0;
				}
				#endregion

				#region network
				/// <summary>
				/// Gets the activeness data res.
				/// </summary>
				/// <param name="dataRes">Data res.</param>
				public static void GetActivenessDataRes (GameMsg_S2C_GetActivenessDataRes dataRes) {
						if (dataRes != null) {
								// Clearing first makes each response a full replacement. Without
								// it, cached entries would be rejected as duplicates and
								// TotalActiveness would keep growing.
								ClearActivenessCache ();
								DayActiveness = dataRes.DayActiveness;
								for (int i=0; i < dataRes.ActivenessList.Count; i++) {
										AddActivenessItem (dataRes.ActivenessList[i]);
										// The total counts every entry in the message, including
										// ones AddActivenessItem rejected.
										TotalActiveness += dataRes.ActivenessList[i].ActivenessValue;
								}
								for (int i=0; i < dataRes.RewardList.Count; i++) {
										AddActivenessRewardItem (dataRes.RewardList[i]);
								}
						} else {
								Debug.LogError ("GetActivenessDataRes : GameMsg_S2C_GetActivenessDataRes is null !!");
						}
				}

				/// <summary>
				/// Gets the activeness reward res.
				/// </summary>
				/// <param name="rewardRes">Reward res.</param>
				public static void GetActivenessRewardRes (GameMsg_S2C_GetActivenessRewardRes rewardRes) {
						if(rewardRes != null) {
								// Only a response with no error text and a true result marks the
								// reward received. Any other result leaves the status unchanged.
								if(string.IsNullOrEmpty(rewardRes.Error) && rewardRes.Result) {
										ResetRewardItemStatus(rewardRes.Index,true);
								}
						} else {
								Debug.LogError ("GetActivenessRewardRes : GameMsg_S2C_GetActivenessRewardRes is null !!");
						}
				}
				#endregion
		}
}
