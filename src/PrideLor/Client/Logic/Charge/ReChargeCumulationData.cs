/*
 * Caches the cumulative recharge stage state from two server messages in static fields.
 * SetReChargeInfo sets the stage level and the per-stage parameters, and SetReChargeUsers sets the
 * recent user list. AddLevel moves one stage on, and RequireMCoin picks the Mcoin amount to show
 * for the current level.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Charge;

namespace PrideLor.Client.Logic.Charge
{
		public class ReChargeCumulationData
		{
				static uint m_nRewardLevel = 0;		// 界面上需要显示第几阶段的累冲信息，从0算起
				static List<ReChargeRewardParam> m_RewardParams = new List<ReChargeRewardParam>();		// 这包含了当前阶段的信息
				static List<ReChargeUserParam> m_UserIDList = new List<ReChargeUserParam>();	// 全服最新的一些领取狂欢礼包的玩家信息

				#region public properties
				public static uint CurLevel {
						get { return m_nRewardLevel; }
				}

				public static List<ReChargeRewardParam> RewardParams {
						get { return m_RewardParams; }
				}

				public static List<ReChargeUserParam> UserIDList {
						get { return m_UserIDList; }
				}

				/// <summary>
				/// With three stages, level 1 reads stage 1 and level 3 reads the last stage. A
				/// level above 3, reachable only from the message, yields 0, and an empty stage
				/// list also yields 0.
				/// </summary>
				public static uint RequireMCoin {
						get {
								uint val = 0;
								if (m_RewardParams.Count>0) {		// 如果没有配置数据，那么所有信息就不变动
										ReChargeRewardParam param = null;
										if (m_nRewardLevel < m_RewardParams.Count) {	// 界面需要显示的是现在已经完成的阶段
												param = m_RewardParams [(int)m_nRewardLevel];
										} else if (m_nRewardLevel == m_RewardParams.Count) {		// 已经是最后阶段，那么需要显示的是最后阶段
												param = m_RewardParams [m_RewardParams.Count - 1];
										}
										if(param != null){
												val = param.m_nNeedMCoin;
										}
								}
								return val;
						}
				}
				#endregion

				#region public methods
				public static void SetReChargeInfo (GameMsg_S2C_GetLongActingRechargeInfo msg) {
						ClearReChargeInfo ();
						m_nRewardLevel = msg.m_nRewardLevel;
						// Takes the message's list by reference after the old list has been
						// cleared in place.
						m_RewardParams = msg.m_ReChargeParams;
				}

				public static void SetReChargeUsers (GameMsg_S2C_GetLongActingRechargeBroadcast msg) {
						ClearReChargeUsers ();
						m_UserIDList = msg.m_ReChargeUsers;
				}

				/// <summary>
				/// Stops at Count, so levels reached this way stay within the range RequireMCoin
				/// can read.
				/// </summary>
				public static void AddLevel () {
						if (m_nRewardLevel < m_RewardParams.Count) {
								m_nRewardLevel++;
						}
				}
				#endregion

				#region cache
				public static void ClearReChargeCache () {
						ClearReChargeInfo ();
						ClearReChargeUsers ();
				}

				private static void ClearReChargeInfo () {
						m_nRewardLevel = 0;
						m_RewardParams.Clear ();
				}

				private static void ClearReChargeUsers () {
						m_UserIDList.Clear ();
				}
				#endregion
		}
}
