// The world's windows that rest on money that is never paid here and on other roles' deeds, played by tap from the
// world's window: the recharge cumulation (nothing recharged, its award sends the player to the platform's billing,
// which answers unpaid), the recruiting rewards once other roles bound the player's code, the security questions'
// refusal of an empty answer, and a photo shared from the community screen (no share service here).
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Network.Activity;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class RechargeTests
    {
        // The game in the world (as an earlier test left it, else logged in now with a role made on the wire).
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Recharge" + Environment.ProcessId));

        static string Tree(string path)
        {
            return Harness.Run("tree " + path);
        }

        // Nothing was recharged (billing answers unpaid), and the window says so at its first stage; the stages are
        // paged; the award asks for a recharge, which goes to the platform's billing and brings nothing.
        [Fact]
        public void TheCumulationShowsNothingRechargedAndItsAwardGoesToTheUnpaidBilling()
        {
            Assert.True(s_InWorld.Value);
            int nLog = Harness.Log.Count;
            uint nPt = NewPlayer.MainPlayer.RoleAttr.Pt;
            Harness.Run("click UI_World/m_BtnReChargeCumulation");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ReChargeCumulation)));
            string strProgress = SystemTips.GetTipsContent("ReChargeCumulation_CountEnough", new string[] { string.Empty, "0", ReChargeCumulationData.RequireMCoin.ToString() });
            Assert.True(Until(() => Tree("UI_ReChargeCumulation/m_ProgressLbl").Contains("label=\"" + strProgress + "\"")), Tree("UI_ReChargeCumulation/m_ProgressLbl"));
            Assert.Null(Harness.Player.Find("UI_ReChargeCumulation/m_BtnPrev"));
            Harness.Run("click UI_ReChargeCumulation/m_BtnNext");
            Assert.True(Until(() => Harness.Player.Find("UI_ReChargeCumulation/m_BtnPrev") != null && Harness.Player.Find("UI_ReChargeCumulation/m_BtnAward") == null));
            Harness.Run("click UI_ReChargeCumulation/m_BtnPrev");
            Assert.True(Until(() => Harness.Player.Find("UI_ReChargeCumulation/m_BtnAward") != null));

            Harness.Run("click UI_ReChargeCumulation/m_BtnAward");
            Assert.True(Until(() => Tree("TipsBoxControl").Contains(SystemTips.GetTipsContent("ReChargeCumulation_AwardTips"))));
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.Contains("PlatformSDK: Recharge not available", Harness.Log.GetRange(nLog, Harness.Log.Count - nLog));
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_ReChargeCumulation));
            Harness.Run("wait 0.5");
            Assert.Equal(nPt, NewPlayer.MainPlayer.RoleAttr.Pt);
            Assert.Equal(0u, NewPlayer.MainPlayer.RoleAttr.PtTotal);
            NoExceptionSince(nLog);
        }

        // Three roles bound the player's code: the rewards' rows show the reached one's Take, which takes its gold once
        // (then Taken), and the one for five friends its Take disabled.
        [Fact]
        public void TheRecruitRewardsShowTheirStateAndAReachedOneIsTaken()
        {
            Assert.True(s_InWorld.Value);
            for (int i = 0; i < 3; i++)
            {
                using (OtherRole friend = new OtherRole(OtherRole.NextName("Invited")))
                {
                    friend.Send(new GameMsg_C2S_BindInvitationCode { m_strInvitationCode = "INV" + NewPlayer.MainPlayer.RoleAttr.RoleID });
                    Assert.True(Until(() => friend.Got<GameMsg_S2C_BindInvitationCodeSuc>() == 1));
                }
            }
            Harness.Run("click UI_World/m_BtnRecruit");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Recruit)));
            Harness.Run("click UI_Recruit/m_BtnAccumulate");
            string grid = "UI_Recruit/m_RewardCtrl/m_RewardItemList/m_RewardItemGrid";
            string take = SystemTips.GetTipsContent("Recruit_Reward_Button_Reward");
            string three = SystemTips.GetTipsContent("Recruit_AccumulateRewardTitle", new string[] { string.Empty, "3" });
            string five = SystemTips.GetTipsContent("Recruit_AccumulateRewardTitle", new string[] { string.Empty, "5" });
            Assert.True(Until(() => Harness.Player.Find(RowWith(grid, five)) != null));
            Assert.Contains("m_RewardBtn button=off\n", Tree(RowWith(grid, five)));
            Assert.Contains("m_RewardBtnLabel label=\"" + take + "\"", Tree(RowWith(grid, five)));
            Assert.Contains("m_RewardBtn button=on\n", Tree(RowWith(grid, three)));

            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click " + RowWith(grid, three) + "/m_RewardBtn");
            Assert.True(Until(() => Tree(RowWith(grid, three)).Contains("m_RewardBtnLabel label=\"" + SystemTips.GetTipsContent("Recruit_Reward_Button_HaveReward") + "\"")));
            Assert.Contains("m_RewardBtn button=off\n", Tree(RowWith(grid, three)));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 1000));
            Harness.Run("click UI_Recruit/m_RewardCtrl/m_BtnClose");
            Harness.Run("click UI_Recruit/m_BtnClose");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_Recruit));
        }

        // The security questions' next step with no answer typed keeps nothing and says so.
        [Fact]
        public void TheSecurityQuizRefusesAnEmptyAnswer()
        {
            Assert.True(s_InWorld.Value);
            Harness.Run("click UI_World/m_BtnSecurityQuiz");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_SecurityQuiz)));
            string question = SystemTips.GetTipsContent("Security_CommitTip", string.Empty, "1");
            Harness.Run("click UI_SecurityQuiz/m_BtnNext");
            Assert.True(Until(() => Tree("TipsBoxControl").Contains(SystemTips.GetTipsContent("Security_NoInput"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Contains("label=\"" + question + "\"", Tree("UI_SecurityQuiz/m_CommitTipLabel"));
            Harness.Run("click UI_SecurityQuiz/m_BtnClose");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_SecurityQuiz));
        }

        // A photo taken in the world opens the community screen with its share buttons (sharing is switched on); a
        // share goes to the platform, where no share service is, and the screen closes.
        [Fact]
        public void APhotoIsSharedFromTheCommunityScreenToNoShareService()
        {
            Assert.True(s_InWorld.Value);
            int nLog = Harness.Log.Count;
            Harness.Run("click PhotoCaptureControl/m_PhotoIcon");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing)));
            Assert.NotNull(Harness.Player.Find("UI_CommunitySharing/m_BtnQzone"));
            Assert.NotNull(Harness.Player.Find("UI_CommunitySharing/m_BtnSina"));
            Harness.Run("click UI_CommunitySharing/m_BtnWeChat");
            Assert.Contains("PlatformSDK: SharePhoto not available", Harness.Log.GetRange(nLog, Harness.Log.Count - nLog));
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing));
            NoExceptionSince(nLog);
        }
    }
}
