// Stand-in for the game server, login area: accounts register and log in (the game's own accounts; a third
// platform's token has no sign-in service here), a role is created with the name, sex and skin chosen, and a
// role's login answers GameMsg_S2C_CreateRoleSuc with every area's packets before the areas tell it the world. Its
// payment string ("account_server") names the server of the data folder's server list that the game reached, the
// one chosen on the title screen (the first listed at the address the client connected to).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Network.Login;

namespace GameServer.Areas
{
    public sealed class LoginArea : IArea
    {
        // Own accounts log in with m_nPID 1 (ThirdPlatformType.ThirdPlatform_Own).
        const int OwnPlatform = 1;

        Server m_Server;
        readonly List<CParserServerInfo.ServerInfo> m_ServerList = new List<CParserServerInfo.ServerInfo>();

        public void Register(Server server)
        {
            m_Server = server;
            JsonNode_Object json = Json.Parse(File.ReadAllText(Path.Combine(server.World.DataFolder, "config", "ServerList.json"))) as JsonNode_Object;
            if (json != null)
            {
                CParserServerInfo info = new CParserServerInfo();
                info.Parse(json);
                m_ServerList.AddRange(info.GetServerList());
            }
            server.On<GameMsg_C2S_CreateAccount>(OnCreateAccount);
            server.On<GameMsg_C2S_Login>(OnLogin);
            server.On<GameMsg_C2S_CreateRole>(OnCreateRole);
            server.On<GameMsg_C2S_PlayerLogout>(OnLogout);
        }

        void OnCreateAccount(Session session, GameMsg_C2S_CreateAccount msg)
        {
            GameMsg_S2C_CreateAccountRes res = new GameMsg_S2C_CreateAccountRes();
            if (msg.m_strAccount.Length == 0 || msg.m_arPwd.Length == 0)
            {
                res.m_nRes = (byte)CreateAccountRes.INVALID_NAME_OR_PASSWORD;
                res.m_strError = "Login_RegEmptyAcc";
            }
            else if (m_Server.World.FindAccount(msg.m_strAccount) != null)
            {
                res.m_nRes = (byte)CreateAccountRes.DUPLICATED_ACCOUNT_NAME;
                res.m_strError = "Login_RegDupAcc";
            }
            else
            {
                res.m_nRes = (byte)CreateAccountRes.CREATE_SUCCESS;
            }
            session.Send(res);
            if (res.m_nRes == (byte)CreateAccountRes.CREATE_SUCCESS)
            {
                // A new account is logged in at once and has no role yet.
                Account account = m_Server.World.AddAccount(msg.m_strAccount, msg.m_arPwd);
                LogIn(session, account);
            }
        }

        void OnLogin(Session session, GameMsg_C2S_Login msg)
        {
            GameMsg_LoginResult res = new GameMsg_LoginResult();
            Account account = m_Server.World.FindAccount(msg.m_strAccountName);
            if (msg.m_nPID != OwnPlatform)
            {
                res.nResult = 3;
                res.m_strError = "Login_NoPlatform";
            }
            else if (account == null)
            {
                res.nResult = 1;
                res.m_strError = "Login_NoAccount";
            }
            else if (account.m_strPwd != msg.m_arPwd)
            {
                res.nResult = 2;
                res.m_strError = "Login_WrongPwd";
            }
            session.Send(res);
            if (res.nResult == 0)
            {
                LogIn(session, account);
            }
        }

        void LogIn(Session session, Account account)
        {
            // One client per account: an earlier one is dropped.
            foreach (Session other in m_Server.InWorld())
            {
                if (other != session && other.Account == account)
                {
                    m_Server.LeaveWorld(other);
                    other.Account = null;
                    other.Close();
                }
            }
            m_Server.LeaveWorld(session);
            session.Account = account;
            if (account.m_Role == null)
            {
                session.Send(new GameMsg_S2C_RequireCreateRole());
            }
            else
            {
                RoleLogin(session, account.m_Role);
            }
        }

        void OnCreateRole(Session session, GameMsg_C2S_CreateRole msg)
        {
            string strError = null;
            string strName = msg.m_strName.Trim();
            if (session.Account == null)
            {
                strError = "CreateRole_NotLoggedIn";
            }
            else if (session.Account.m_Role != null)
            {
                strError = "CreateRole_HasRole";
            }
            else if (strName.Length == 0)
            {
                strError = "CreateRole_EmptyNick";
            }
            else if (m_Server.World.FindRole(strName) != null)
            {
                strError = "CreateRole_DupName";
            }
            else if (msg.m_nSex != Sex_Type.Male && msg.m_nSex != Sex_Type.Female)
            {
                strError = "CreateRole_NoSex";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_CreateRoleFail { m_strError = strError });
                return;
            }
            Role role = m_Server.World.AddRole(session.Account, strName, msg.m_nSex, msg.m_nSkin);
            role.m_strSignature = msg.m_strSignature;
            role.m_strBirthday = Birthday(msg.m_strYear, msg.m_strMon, msg.m_strDay, out role.m_nConstellation);
            RoleArea.Outfit(m_Server.World, role);
            RoleLogin(session, role);
        }

        void OnLogout(Session session, GameMsg_C2S_PlayerLogout msg)
        {
            m_Server.LeaveWorld(session);
            session.Account = null;
        }

        /// <summary>
        /// The role's login answer, then what each area tells a role coming into the world.
        /// </summary>
        public void RoleLogin(Session session, Role role)
        {
            session.Role = role;
            GameMsg_S2C_CreateRoleSuc suc = new GameMsg_S2C_CreateRoleSuc();
            suc.m_strPayment = session.Account.m_strName + "_" + ServerId(session);
            suc.m_PacketBuffers = m_Server.MakeLoginPackets(role);
            session.Send(suc);
            m_Server.EnterWorld(session);
        }

        /// <summary>
        /// The id of the listed server the session reached (the first one when none is listed at its address).
        /// </summary>
        int ServerId(Session session)
        {
            CParserServerInfo.ServerInfo reached = m_ServerList.Find(s => IPAddress.Parse(s.m_ServerIp).Equals(session.LocalEndPoint.Address));
            return reached != null ? reached.m_ServerId : m_ServerList.Count > 0 ? m_ServerList[0].m_ServerId : 1;
        }

        /// <summary>
        /// The birthday as the game reads it (yyyyMMdd) and its sign as the game numbers them (0 Aquarius ... 11 Capricorn).
        /// </summary>
        public static string Birthday(string strYear, string strMon, string strDay, out byte nConstellation)
        {
            int nYear, nMon, nDay;
            int.TryParse(strYear, out nYear);
            int.TryParse(strMon, out nMon);
            int.TryParse(strDay, out nDay);
            nMon = Math.Max(1, Math.Min(12, nMon));
            nDay = Math.Max(1, Math.Min(31, nDay));
            // The first day of each sign, from Aquarius (20 January) on.
            int[] starts = { 120, 219, 321, 420, 521, 622, 723, 823, 923, 1024, 1123, 1222 };
            int nDate = nMon * 100 + nDay;
            nConstellation = 11;
            for (int i = 0; i < starts.Length; i++)
            {
                int nEnd = starts[(i + 1) % starts.Length];
                bool bIn = starts[i] < nEnd ? nDate >= starts[i] && nDate < nEnd : nDate >= starts[i] || nDate < nEnd;
                if (bIn)
                {
                    nConstellation = (byte)i;
                }
            }
            return nYear.ToString("0000") + nMon.ToString("00") + nDay.ToString("00");
        }
    }
}
