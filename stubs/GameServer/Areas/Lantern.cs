// Stand-in for the game server, magic lantern: a role's lantern (the stars won, star dust, crystals to play stages
// with; no stage is played here yet, so a new role has all its crystals and no stars).
using PrideLor.Client.Network.Lantern;

namespace GameServer.Areas
{
    public sealed class LanternState
    {
        public ushort m_nStars;
        public int m_nStarDust;
        public short m_nCrystals = LanternArea.MaxCrystals;
        public byte m_nBestZone;
        public byte m_nBestStage;
    }

    public sealed class LanternArea : IArea
    {
        public const short MaxCrystals = 10;
        const int StarDustDemanded = 100;

        public void Register(Server server)
        {
            server.On<GameMsg_C2S_RequestLanternBaseInfo>((session, msg) =>
            {
                LanternState state = session.Role.Get<LanternState>();
                GameMsg_S2C_GetLanternBaseInfoResult res = new GameMsg_S2C_GetLanternBaseInfoResult();
                res.m_StarCount = state.m_nStars;
                res.m_StarDustCount = state.m_nStarDust;
                res.m_StarDustDemanded = StarDustDemanded;
                res.m_StarDustName = "Lantern_StarDust";
                res.m_CurCrystalCount = state.m_nCrystals;
                res.m_MaxCrystalCount = MaxCrystals;
                res.m_MyBestZone = state.m_nBestZone;
                res.m_MyBestStage = state.m_nBestStage;
                res.m_strHelpTitle = "Lantern_HelpTitle";
                res.m_strHelpContent = "Lantern_HelpContent";
                session.Send(res);
            });
        }
    }
}
