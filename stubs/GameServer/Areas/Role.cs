// Stand-in for the game server, role area: what a new role starts with, and the role's own packets of the login
// answer: "Attr" (PlayerAttr.SerializeAttr's order), "Item" (PlayerItem.SerializeItem: column, index, type, then
// the game's item body) and "Gene" (the role's genes); changing the name (with a rename card), the signature and
// the birthday (once); the new role's guide steps and choice of cloths; walks relayed to the others in a place; the
// security questions (set once, for a reward of gold); the lines (the server list's game servers, each with its roles
// in the world, up to LineLimit: a full line takes no more; the last line of the list is kept for the live rooms'
// auditions, whose roles alone may join one: the login answer's EnableAudition) and switching to another (the role
// leaves the world and logs in again on that line, as on another server); the star-sign match's answers kept.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Guide;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.SecurityQuiz;
using PrideLor.Client.Network.SwitchLine;

namespace GameServer.Areas
{
    public sealed class RoleArea : IArea
    {
        // What a new role is given to spend.
        const uint StartMoney = 20000;
        const uint StartPt = 1000;
        const uint StartPtBind = 500;

        // M-coins recharged in all (the login's total and each M-coin refresh's): none, billing answers unpaid.
        public const uint RechargedPt = 0;

        // The positions a new role is dressed at, from the item table's forever cloths of its sex.
        static readonly ItemCloth_Type[] s_StartPositions = { ItemCloth_Type.ItemCloth_Type_Hair, ItemCloth_Type.ItemCloth_Type_Body, ItemCloth_Type.ItemCloth_Type_Leg, ItemCloth_Type.ItemCloth_Type_Feet };

        const uint RenameCard = 31003;
        const int QuizAnswers = 3;
        const int QuizReward = 500;
        const int LineLimit = 200;

        Server m_Server;
        // The lines: the server list's game servers.
        readonly List<CParserServerInfo.ServerInfo> m_Lines = new List<CParserServerInfo.ServerInfo>();

        /// <summary>
        /// A role's own settings of this area: its security answers, its line, its star-sign match answers.
        /// </summary>
        public sealed class RoleSettings
        {
            public List<SecurityQuizInfo> m_Quiz;
            public int m_nLine;
            public ushort[] m_Answers;
        }

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_ChangeRoleName>(OnChangeName);
            server.On<GameMsg_C2S_ChangeSignature>(OnChangeSignature);
            server.On<GameMsg_C2S_ChangeConstellation>(OnChangeConstellation);
            server.On<GameMsg_C2S_CompleteTeachGuide>((session, msg) =>
            {
                session.Role.m_bCompleteTeachGuide = true;
                session.Send(new GameMsg_S2C_CompleteTeachGuideSec());
            });
            server.On<GameMsg_C2S_CompleteDanceAni>((session, msg) =>
            {
                session.Role.m_bCompleteDanceAni = true;
                session.Send(new GameMsg_S2C_CompleteDanceAniSuc());
            });
            server.On<GameMsg_C2S_SelectFace>(OnSelectFace);
            // A walk in a place with others (a wedding room, the amusement park, ...) is shown to them.
            server.On<GameMsg_C2S_PlayerMoveTo>((session, msg) => ToOthers(session, new GameMsg_S2C_PlayerMoveTo { m_nSceneID = msg.m_nSceneID, m_nRoleID = session.Role.m_nRoleID, m_fPosX = msg.m_fPosX, m_fPosY = msg.m_fPosY, m_fPosZ = msg.m_fPosZ, m_fDirectionX = msg.m_fDirectionX, m_fDirectionZ = msg.m_fDirectionZ }));
            server.On<GameMsg_C2S_PlayerMoveType>((session, msg) => ToOthers(session, new GameMsg_S2C_PlayerMoveType { m_nSceneID = (byte)msg.m_nSceneID, m_nRoleID = session.Role.m_nRoleID, m_nMoveType = msg.m_nMoveType }));
            // No trial card is given in this world (SystemSetting names none).
            server.On<GameMsg_C2S_ReceiveGuideExperienceCard>((session, msg) => session.Send(new GameMsg_S2C_ReceiveGuideExperienceCard { m_Res = 1 }));
            CParserServerInfo list = new CParserServerInfo();
            list.Parse((JsonNode_Object)Json.Parse(File.ReadAllText(Path.Combine(server.World.DataFolder, "config", "ServerList.json"))));
            m_Lines.AddRange(list.GetServerList());
            server.On<GameMsg_C2S_SetSecurityQuiz>(OnSetSecurityQuiz);
            server.On<GameMsg_Account_C2S_GetGameServersInfo>(OnGetLines);
            server.On<GameMsg_C2S_SwitchLine>(OnSwitchLine);
            server.On<GameMsg_C2S_SendAnswer>((session, msg) => session.Role.Get<RoleSettings>().m_Answers = msg.answers);
            server.LoginPackets += (role, packets) =>
            {
                packets["Attr"] = Packet(DataOut => WriteAttr(DataOut, role, Line(role), IsAuditionLine(Line(role))));
                packets["Item"] = Packet(DataOut => WriteItems(DataOut, role));
                packets["Gene"] = Packet(DataOut => ItemsArea.WriteGenes(DataOut, role));
            };
        }

        /// <summary>
        /// The bytes one writer puts in a buffer (a named packet of the login answer).
        /// </summary>
        public static byte[] Packet(System.Action<NetWriteBuffer> write)
        {
            NetWriteBuffer DataOut = new NetWriteBuffer();
            write(DataOut);
            byte[] bytes = new byte[DataOut.Length];
            System.Buffer.BlockCopy(DataOut.GetBytes(), 0, bytes, 0, DataOut.Length);
            return bytes;
        }

        /// <summary>
        /// A default cloth: the item table's basic cloths (ids 10001-10099) are a new role's own, not the mall's goods.
        /// </summary>
        public static bool IsDefaultCloth(CItemInfo info)
        {
            return info.IsCloth() && info.m_nType > 10000 && info.m_nType < 10100;
        }

        /// <summary>
        /// A new role's money and default cloths: for each start position the first basic cloth of the table that
        /// its sex may wear and that lasts for ever.
        /// </summary>
        public static void Outfit(World world, Role role)
        {
            role.m_nMoney = StartMoney;
            role.m_nPt = StartPt;
            role.m_nPtBind = StartPtBind;
            SortedDictionary<ushort, CItemBase> column = role.Column(Item_Column.ItemPlayerColumn_DefaultCloth);
            foreach (ItemCloth_Type pos in s_StartPositions)
            {
                foreach (CItemInfo info in world.Items.List)
                {
                    if (IsDefaultCloth(info) && info.GetClothPos() == (byte)pos && info.m_nMatune == -1
                        && (info.m_SexNeed == Sex_Type.None || info.m_SexNeed == role.m_Sex))
                    {
                        CEquipItem cloth = (CEquipItem)world.MakeItem(info.m_nType, 1, -1);
                        cloth.m_bEquiped = true;
                        cloth.m_nColumn = (ushort)Item_Column.ItemPlayerColumn_DefaultCloth;
                        cloth.m_nIndex = (ushort)pos;
                        column[(ushort)pos] = cloth;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the message to the role and to the others in the place it is in (a room and the like).
        /// </summary>
        void ToPlace(Session session, GameMsgBase msg)
        {
            object place = m_Server.PlaceOf(session);
            foreach (Session other in m_Server.InWorld())
            {
                if (other == session || (place != null && m_Server.PlaceOf(other) == place))
                {
                    other.Send(msg);
                }
            }
        }

        /// <summary>
        /// Sends the message to the others in the role's place (none in the world itself).
        /// </summary>
        void ToOthers(Session session, GameMsgBase msg)
        {
            object place = m_Server.PlaceOf(session);
            if (place == null)
            {
                return;
            }
            foreach (Session other in m_Server.InWorld())
            {
                if (other != session && m_Server.PlaceOf(other) == place)
                {
                    other.Send(msg);
                }
            }
        }

        /// <summary>
        /// A new name costs a rename card; the name must be free.
        /// </summary>
        void OnChangeName(Session session, GameMsg_C2S_ChangeRoleName msg)
        {
            Role role = session.Role;
            string strName = msg.m_strRoleName.Trim();
            GameMsg_S2C_ChangeRoleName res = new GameMsg_S2C_ChangeRoleName { m_nRoleId = role.m_nRoleID };
            CItemBase card = role.FindItem(RenameCard);
            if (strName.Length == 0)
            {
                res.m_nRes = 1;
                res.m_str = "CreateRole_EmptyNick";
            }
            else if (m_Server.World.FindRole(strName) != null)
            {
                res.m_nRes = 2;
                res.m_str = "CreateRole_DupName";
            }
            else if (card == null)
            {
                res.m_nRes = 3;
                res.m_str = "ChangeName_NoCard";
            }
            if (res.m_nRes != 0)
            {
                session.Send(res);
                return;
            }
            ItemsArea.UseUp(session, card);
            role.m_strRoleName = strName;
            res.m_str = strName;
            ToPlace(session, res);
        }

        void OnChangeSignature(Session session, GameMsg_C2S_ChangeSignature msg)
        {
            session.Role.m_strSignature = msg.m_strChangeSignature;
            ToPlace(session, new GameMsg_S2C_ChangeSignature { m_nRoleId = session.Role.m_nRoleID, m_str = msg.m_strChangeSignature });
        }

        /// <summary>
        /// The birthday (and so the sign) may be changed once.
        /// </summary>
        void OnChangeConstellation(Session session, GameMsg_C2S_ChangeConstellation msg)
        {
            Role role = session.Role;
            GameMsg_S2C_ChangeConstellationRes res = new GameMsg_S2C_ChangeConstellationRes();
            int nYear, nMonth, nDay;
            DateTime date;
            bool bValid = int.TryParse(msg.m_szYear, out nYear) && int.TryParse(msg.m_szMonth, out nMonth) && int.TryParse(msg.m_szDay, out nDay)
                && DateTime.TryParse(nYear.ToString("0000") + "-" + nMonth.ToString("00") + "-" + nDay.ToString("00"), out date) && date < DateTime.UtcNow;
            byte nSign;
            string strBirthday = bValid ? LoginArea.Birthday(msg.m_szYear, msg.m_szMonth, msg.m_szDay, out nSign) : null;
            if (!bValid)
            {
                res.m_nRes = 1;
            }
            else if (strBirthday == role.m_strBirthday)
            {
                res.m_nRes = 2;
            }
            else if (role.m_bSignChanged)
            {
                res.m_nRes = 3;
            }
            else
            {
                role.m_bSignChanged = true;
                role.m_strBirthday = strBirthday;
                LoginArea.Birthday(msg.m_szYear, msg.m_szMonth, msg.m_szDay, out role.m_nConstellation);
                res.m_constellation = role.m_nConstellation;
                res.m_birthday = role.m_strBirthday;
            }
            session.Send(res);
        }

        /// <summary>
        /// A new role's choice among the fresher cloth sets (SystemSetting): the set's cloths are given for ever.
        /// </summary>
        void OnSelectFace(Session session, GameMsg_C2S_SelectFace msg)
        {
            Role role = session.Role;
            GameMsg_S2C_SelectFaceRes res = new GameMsg_S2C_SelectFaceRes();
            List<uint> set = msg.m_style == 1 && !role.m_bFaceChosen ? WorldArea.FresherSet(m_Server.World, role.m_Sex) : null;
            if (set == null)
            {
                res.m_result = 1;
                session.Send(res);
                return;
            }
            role.m_bFaceChosen = true;
            foreach (uint nType in set)
            {
                if (role.FindItem(nType) == null)
                {
                    CItemBase item = m_Server.World.GiveItem(role, nType, 1, -1);
                    ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                    res.allRewarldItems.Add(new RewardItemElem { m_nItemID = nType, m_nCount = 1, m_nMatune = -1 });
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// Three answers to three different questions of the game's list, none empty, set once: the reward's gold.
        /// </summary>
        void OnSetSecurityQuiz(Session session, GameMsg_C2S_SetSecurityQuiz msg)
        {
            RoleSettings settings = session.Role.Get<RoleSettings>();
            List<byte> ids = msg.mSecurityQuizInfo.ConvertAll(q => q.m_QuizId);
            string strError = null;
            if (settings.m_Quiz != null)
            {
                strError = "Security_HasSet";
            }
            else if (ids.Count != QuizAnswers || ids.Exists(id => id < 1 || id > SecurityQuizData.QUIZ_COUNT || ids.IndexOf(id) != ids.LastIndexOf(id))
                || msg.mSecurityQuizInfo.Exists(q => q.m_QuizContent.Trim().Length == 0))
            {
                strError = "Security_NoInput";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_SetSecurityQuizFail { m_ErrorString = strError });
                return;
            }
            settings.m_Quiz = msg.mSecurityQuizInfo;
            session.Role.m_nMoney += QuizReward;
            session.Send(new GameMsg_S2C_RefreshMoney { nMoney = session.Role.m_nMoney });
            session.Send(new GameMsg_S2C_SetSecurityQuizSuc { m_Money = QuizReward });
        }

        public CParserServerInfo.ServerInfo Line(Role role)
        {
            int nLine = role.Get<RoleSettings>().m_nLine;
            return m_Lines.Find(l => l.m_ServerId == nLine) ?? m_Lines[0];
        }

        bool IsAuditionLine(CParserServerInfo.ServerInfo line)
        {
            return line == m_Lines[m_Lines.Count - 1];
        }

        int OnLine(CParserServerInfo.ServerInfo line)
        {
            return m_Server.InWorld().FindAll(other => Line(other.Role) == line).Count;
        }

        /// <summary>
        /// The lines, each with its roles in the world, and the role's own.
        /// </summary>
        void OnGetLines(Session session, GameMsg_Account_C2S_GetGameServersInfo msg)
        {
            GameMsg_Account_S2C_GetGameServersInfoRes res = new GameMsg_Account_S2C_GetGameServersInfoRes { m_nCurLine = Line(session.Role).m_ServerId };
            foreach (CParserServerInfo.ServerInfo line in m_Lines)
            {
                res.m_listGameServersInfo.Add(new CGameServerInfo
                {
                    m_nLineId = line.m_ServerId,
                    m_strServerName = line.m_ServerName,
                    m_nOnlinePlayersNum = OnLine(line),
                    m_nLimitNum = LineLimit,
                    m_nServerType = (byte)ServerType.All,
                    m_bIsAuditionLine = IsAuditionLine(line),
                });
            }
            session.Send(res);
        }

        /// <summary>
        /// To another line of the list: the role leaves the world and comes in again there (its login answer anew).
        /// </summary>
        void OnSwitchLine(Session session, GameMsg_C2S_SwitchLine msg)
        {
            Role role = session.Role;
            CParserServerInfo.ServerInfo line = m_Lines.Find(l => l.m_ServerId == msg.m_LineId);
            GameMsg_S2C_SwitchLineRes res = new GameMsg_S2C_SwitchLineRes { m_NewLineID = msg.m_LineId, m_Location = msg.m_Location };
            if (line == null)
            {
                res.m_Res = (byte)GameMsg_S2C_SwitchLineRes.EResType.ENoLineExist;
            }
            else if (line != Line(role) && OnLine(line) >= LineLimit)
            {
                res.m_Res = (byte)GameMsg_S2C_SwitchLineRes.EResType.EFull;
                line = null;
            }
            session.Send(res);
            if (line != null && line != Line(role))
            {
                role.Get<RoleSettings>().m_nLine = line.m_ServerId;
                m_Server.LeaveWorld(session);
                m_Server.Area<LoginArea>().RoleLogin(session, role);
            }
        }

        static void WriteAttr(NetWriteBuffer DataOut, Role role, CParserServerInfo.ServerInfo line, bool bAuditionLine)
        {
            DataOut.PutUInt(role.m_nRoleID);
            DataOut.PutString(role.m_strRoleName);
            DataOut.PutByte((byte)role.m_Sex);
            DataOut.PutUInt(role.m_nMoney);
            DataOut.PutUInt(role.m_nExp);
            DataOut.PutUShort(role.m_nLevel);
            DataOut.PutUInt(role.m_nHot);
            DataOut.PutString(role.m_strBirthday);
            DataOut.PutByte(role.m_nConstellation);
            DataOut.PutString(role.m_strSignature);
            DataOut.PutByte(role.m_nSkin);
            DataOut.PutUInt(role.m_nPrestige);
            for (int i = 0; i < 4; ++i)
            {
                DataOut.PutByte(0);                  // bag extensions bought
            }
            DataOut.PutByte(0);                      // badge grids
            DataOut.PutUInt(role.m_nPt);
            DataOut.PutUInt(RechargedPt);            // M-coins recharged in all
            DataOut.PutUInt(role.m_nPtBind);
            DataOut.PutUInt(role.m_nChange);
            DataOut.PutBool(role.m_bCompleteTeachGuide);
            DataOut.PutByte(role.m_nProcGuide);
            DataOut.PutBool(role.m_bCompleteDanceAni);
            DataOut.PutUInt(role.m_nGuideData);
            DataOut.PutInt(line.m_ServerId);
            DataOut.PutString(line.m_ServerName);
            DataOut.PutBool(bAuditionLine);          // may join the live rooms' auditions
            DataOut.PutBool(false);                  // has recharged once: nothing is paid here
            DataOut.PutInt(ItemsArea.TransformOf(role)); // its transform (Items.cs)
            DataOut.PutBool(!role.m_bSignChanged);   // may change the sign once
        }

        /// <summary>
        /// Every item of the role in the item packet's layout (also what a room's player record carries).
        /// </summary>
        public static void WriteItems(NetWriteBuffer DataOut, Role role)
        {
            int nCount = 0;
            foreach (SortedDictionary<ushort, CItemBase> column in role.m_Items.Values)
            {
                nCount += column.Count;
            }
            DataOut.PutUShort((ushort)nCount);
            // By the slot each is kept at (a worn cloth is in its bag slot and at its worn position).
            foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> column in role.m_Items)
            {
                foreach (KeyValuePair<ushort, CItemBase> slot in column.Value)
                {
                    DataOut.PutUShort((ushort)column.Key);
                    DataOut.PutUShort(slot.Key);
                    DataOut.PutUInt(slot.Value.m_ItemInfo.m_nType);
                    ItemWire.EncodeBody(DataOut, slot.Value);
                }
            }
        }
    }
}
