// Stand-in for the game server, items area: using an item from the bag. A cloth is put on or, when worn, taken off:
// as the game's bag expects (ItemBagFitting), a worn cloth stays in its bag slot marked worn and is also found in the
// worn cloth column at its position; anything else is used up one at a time. Each changed slot is told back as
// GameMsg_S2C_RefreshItem, the bag's slots before the worn column's; a change of the bag's cloths is followed by the
// suits' progress it changed (ClothEffect.cs). A cloth of the other sex is refused as an equip failure, which the game
// tells (Item_EquipFail_N).
// Buffs, by the stand-in's rule (the game ships no table of what a gene does): a used item's gene 1001 or 7001
// (experience, its first figure the percent more), 7002 (the transform, its first figure the transform id) or 7003-7005
// (special) puts that gene and its buff on the role for its second figure's seconds (a gene put on again starts again;
// the transform is told as the role's transform id). The list of buffs tells each one's time left; a buff whose time is
// up is taken off as the list is asked for. Only the transform may be taken off (its id back to 0); another is refused.
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Gene;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    public sealed class ItemsArea : IArea
    {
        // GameMsg_S2C_UseItemFailed codes.
        const byte ErrNoItem = 1;
        const byte ErrExpired = 3;
        // GameMSG_S2C_ChangeEquipItemFail codes, as the game's tips Item_EquipFail_N tell them (2: a condition is not met).
        const byte ErrEquipCondition = 2;
        const ushort GeneTransform = 7002;

        /// <summary>
        /// A buff on a role (the role's Get<List<Buff>>()): the gene, the item that put it on, when it ends.
        /// </summary>
        public sealed class Buff
        {
            public GeneData m_Gene;
            public uint m_nItemType;
            public DateTime m_End;
        }

        Server m_Server;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_UseItem>(OnUseItem);
            server.On<GameMsg_C2S_ItemRemove>(OnRemove);
            server.On<GameMsg_C2S_GetAllBuff>(OnGetAllBuff);
            server.On<GameMsg_C2S_UnApplyBuff>(OnUnApplyBuff);
        }

        /// <summary>
        /// Tells the role what now lies at one slot (null: the slot is empty).
        /// </summary>
        public static void SendSlot(Session session, Item_Column column, ushort nIndex, CItemBase item, uint nFormerType)
        {
            GameMsg_S2C_RefreshItem refresh = new GameMsg_S2C_RefreshItem();
            refresh.nItemType = item != null ? item.m_ItemInfo.m_nType : nFormerType;
            refresh.nColumn = (ushort)column;
            refresh.nDicItems[nIndex] = item;
            session.Send(refresh);
            if (column == Item_Column.ItemBagColumn_ClothCapsule)
            {
                session.Server.Area<ClothEffectArea>().SendProgress(session);
            }
        }

        void OnUseItem(Session session, GameMsg_C2S_UseItem msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Item_Column column = (Item_Column)msg.nColumn;
            SortedDictionary<ushort, CItemBase> items = role.Column(column);
            CItemBase item;
            if (!items.TryGetValue(msg.nIndex, out item))
            {
                session.Send(new GameMsg_S2C_UseItemFailed { m_nErrorCode = ErrNoItem });
                return;
            }
            if (item.m_nValidTime == 0)
            {
                session.Send(new GameMsg_S2C_UseItemFailed { m_nErrorCode = ErrExpired });
                return;
            }
            if (item.m_ItemInfo.IsCloth())
            {
                if (item.m_ItemInfo.m_SexNeed != Sex_Type.None && item.m_ItemInfo.m_SexNeed != role.m_Sex)
                {
                    session.Send(new GameMSG_S2C_ChangeEquipItemFail { m_nColumn = msg.nColumn, m_nIndex = msg.nIndex, m_nError = ErrEquipCondition });
                    return;
                }
                if (((CEquipItem)item).m_bEquiped)
                {
                    TakeOff(session, (CEquipItem)item);
                }
                else
                {
                    PutOn(session, (CEquipItem)item);
                }
                return;
            }
            UseUp(session, item);
            PutOnBuffs(session, item.m_ItemInfo);
        }

        static bool IsBuffGene(ushort nGene)
        {
            return GlobalFunc.IsExpGene(nGene) || GlobalFunc.IsSpecialGene(nGene) || nGene == GeneTransform;
        }

        void PutOnBuffs(Session session, CItemInfo info)
        {
            List<Buff> buffs = session.Role.Get<List<Buff>>();
            foreach (DictionaryEntry de in info.m_aGeneMap)
            {
                GeneInfo gene = (GeneInfo)de.Value;
                if (!IsBuffGene(gene.m_nGeneID))
                {
                    continue;
                }
                buffs.RemoveAll(b => b.m_Gene.nGeneID == gene.m_nGeneID);
                Buff buff = new Buff { m_nItemType = info.m_nType, m_End = DateTime.UtcNow.AddSeconds(gene.m_nParam2) };
                buff.m_Gene = new GeneData { nGeneID = gene.m_nGeneID, nType = (byte)Gene_Type.Duration, nParam1 = gene.m_nParam1, nParam2 = gene.m_nParam2, strCmdParam = gene.m_strParam };
                buffs.Add(buff);
                if (gene.m_nGeneID == GeneTransform)
                {
                    session.Send(new GameMsg_S2C_RefreshTransformID { m_TransformID = gene.m_nParam1 });
                }
                session.Send(new GameMsg_S2C_AddGene { m_nRoleID = session.Role.m_nRoleID, m_GeneData = buff.m_Gene });
            }
        }

        /// <summary>
        /// The role's buffs whose time is not up (those that are up are taken off, and the role told).
        /// </summary>
        static List<Buff> LiveBuffs(Session session)
        {
            List<Buff> buffs = session.Role.Get<List<Buff>>();
            foreach (Buff buff in buffs.FindAll(b => b.m_End <= DateTime.UtcNow))
            {
                TakeOff(session, buff);
            }
            return buffs;
        }

        static void TakeOff(Session session, Buff buff)
        {
            session.Role.Get<List<Buff>>().Remove(buff);
            if (buff.m_Gene.nGeneID == GeneTransform)
            {
                session.Send(new GameMsg_S2C_RefreshTransformID { m_TransformID = 0 });
            }
            session.Send(new GameMsg_S2C_DelGene { m_nRoleID = session.Role.m_nRoleID, m_nGeneID = buff.m_Gene.nGeneID });
        }

        void OnGetAllBuff(Session session, GameMsg_C2S_GetAllBuff msg)
        {
            GameMsg_S2C_GetAllBuff res = new GameMsg_S2C_GetAllBuff();
            foreach (Buff buff in LiveBuffs(session))
            {
                ushort nGene = buff.m_Gene.nGeneID;
                BuffInfo info = new BuffInfo { m_nBuffSrcType = (byte)BuffSrcType.Gene, m_nGeneID = nGene, m_strItemType = buff.m_nItemType, m_bCanRemove = nGene == GeneTransform };
                info.m_nBuffType = (byte)(GlobalFunc.IsExpGene(nGene) ? BuffType.Exp : nGene == GeneTransform ? BuffType.Transform : BuffType.Other);
                info.m_nPercent = GlobalFunc.IsExpGene(nGene) ? buff.m_Gene.nParam1 : 0;
                info.m_nLeftTime = (int)(buff.m_End - DateTime.UtcNow).TotalSeconds;
                res.m_ListBuffData.Add(info);
            }
            session.Send(res);
        }

        void OnUnApplyBuff(Session session, GameMsg_C2S_UnApplyBuff msg)
        {
            Buff buff = LiveBuffs(session).Find(b => b.m_Gene.nGeneID == msg.m_GeneId);
            string strError = buff == null ? "No such buff." : msg.m_GeneId != GeneTransform ? "This buff can't be taken off." : string.Empty;
            if (strError.Length == 0)
            {
                TakeOff(session, buff);
            }
            session.Send(new GameMsg_S2C_UnApplyBuff { m_GeneId = msg.m_GeneId, m_strError = strError });
        }

        /// <summary>
        /// The role's genes as the login answer's "Gene" packet holds them: a count, then each gene.
        /// </summary>
        public static void WriteGenes(NetWriteBuffer DataOut, Role role)
        {
            List<Buff> buffs = role.Get<List<Buff>>().FindAll(b => b.m_End > DateTime.UtcNow);
            DataOut.PutUShort((ushort)buffs.Count);
            foreach (Buff buff in buffs)
            {
                buff.m_Gene.doEncode(DataOut);
            }
        }

        /// <summary>
        /// The role's transform id: its transform buff's, or 0.
        /// </summary>
        public static int TransformOf(Role role)
        {
            Buff buff = role.Get<List<Buff>>().Find(b => b.m_Gene.nGeneID == GeneTransform && b.m_End > DateTime.UtcNow);
            return buff != null ? buff.m_Gene.nParam1 : 0;
        }

        /// <summary>
        /// One (or that many) of the item is used up (the last one leaves its slot), and the role is told.
        /// </summary>
        public static void UseUp(Session session, CItemBase item, int nCount = 1)
        {
            Item_Column column = (Item_Column)item.m_nColumn;
            item.m_nCount -= (ushort)nCount;
            if (item.m_nCount == 0)
            {
                session.Role.Column(column).Remove(item.m_nIndex);
                SendSlot(session, column, item.m_nIndex, null, item.m_ItemInfo.m_nType);
            }
            else
            {
                SendSlot(session, column, item.m_nIndex, item, 0);
            }
        }

        void PutOn(Session session, CEquipItem cloth)
        {
            ushort nPos = cloth.m_ItemInfo.GetClothPos();
            CItemBase former;
            if (session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).TryGetValue(nPos, out former))
            {
                ((CEquipItem)former).m_bEquiped = false;
                SendSlot(session, (Item_Column)former.m_nColumn, former.m_nIndex, former, 0);
            }
            cloth.m_bEquiped = true;
            SendSlot(session, (Item_Column)cloth.m_nColumn, cloth.m_nIndex, cloth, 0);
            session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule)[nPos] = cloth;
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, cloth, 0);
        }

        void TakeOff(Session session, CEquipItem cloth)
        {
            ushort nPos = cloth.m_ItemInfo.GetClothPos();
            cloth.m_bEquiped = false;
            SendSlot(session, (Item_Column)cloth.m_nColumn, cloth.m_nIndex, cloth, 0);
            session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).Remove(nPos);
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, null, cloth.m_ItemInfo.m_nType);
        }

        void OnRemove(Session session, GameMsg_C2S_ItemRemove msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Item_Column column = (Item_Column)msg.nColumn;
            CItemBase item;
            if (role.Column(column).TryGetValue(msg.nIndex, out item) && column <= Item_Column.ItemBagColumn_Desire)
            {
                role.Column(column).Remove(msg.nIndex);
                SendSlot(session, column, msg.nIndex, null, item.m_ItemInfo.m_nType);
            }
        }
    }
}
