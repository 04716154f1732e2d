/*
 * Connects two server responses to the static activeness cache. RegistNetMessage binds message ids
 * 8962 and 8964 on the shared observer to the two private handlers. Each handler casts the
 * incoming GameMsgBase to its concrete response type and passes it to ActivenessData, which either
 * rebuilds the whole cache or marks one reward as received.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

namespace PrideLor.Client.Logic.Activeness {
		public class ActivenessLogic : BaseLogic {

				public ActivenessLogic (NetMsgObserver netObserver) : base(netObserver) {

				}

				#region base method
				public override void RegistNetMessage() {
						base.RegistNetMessage ();
						NetObserver.AddNetMsgProcessor (8962,OnGetActivenessInfoRes);
						NetObserver.AddNetMsgProcessor (8964,OnGetActivenessRewardRes);
				}

				public static ActivenessLogic CreateLogic (NetMsgObserver netObserver) {
						return new ActivenessLogic (netObserver);
				}
				#endregion

				#region private method
				private void OnGetActivenessInfoRes (GameMsgBase msg) {
						// The direct cast throws if a different message type arrives under this
						// id; a null msg stays null and takes the else branch.
						GameMsg_S2C_GetActivenessDataRes dataRes = (GameMsg_S2C_GetActivenessDataRes)msg;
						if (dataRes != null) {
								ActivenessData.GetActivenessDataRes (dataRes);
						} else {
								Debug.LogError ("GameMsg_S2C_GetActivenessDataRes is null !!");
						}
				}

				private void OnGetActivenessRewardRes (GameMsgBase msg) {
						GameMsg_S2C_GetActivenessRewardRes rewardRes = (GameMsg_S2C_GetActivenessRewardRes)msg;
						if (rewardRes != null) {
								ActivenessData.GetActivenessRewardRes (rewardRes);
						} else {
								Debug.LogError ("GameMsg_S2C_GetActivenessRewardRes is null !!");
						}
				}
				#endregion
		}
}
