/*
 * Parameter classes for amusement-room actions: answering a device invitation, and the time-egg
 * steps of fetching the gift list, committing an order, creating an egg and opening one. Each
 * class reports its action byte through ActionType and has two wire forms. DoEncode writes the
 * request that DoDecodeRequest reads back, and DoEncodeResult writes the result that DoDecode
 * reads back, with fields in the same order on both sides. GameMsg_C2S_DoAmusementAction writes
 * the type byte first and then calls DoEncode for the request body.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 接受对战
    /// </summary>
    public class AmusementActionParam_Response : AmusementActionParam
    {
        /// <summary>
        /// 邀请的玩家ID(编码时用到)
        /// </summary>
        public uint m_RoleID;

        /// <summary>
        /// 动作索引
        /// </summary>
        public byte m_ItemIndex;

        /// <summary>
        /// 是否接受
        /// </summary>
        public bool m_Accept;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementActionParam_Response()
        {
        }

        /// <summary>
        /// 自己的动作类型(接收类型)
        /// </summary>
        public override byte ActionType
        {
            get { return (byte)PrideLor.Client.Common.AmusementActionType.ResponseDevice; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The result form carries only the accept flag; the role id and item index travel only
            // in the request form.
            m_Accept = DataIn.GetBool();
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            // Request layout is uint role id, byte item index, bool accept, and DoDecodeRequest
            // reads the same three in the same order, so a change on one side must be made on the
            // other.
            DataOut.PutUInt(m_RoleID);
            DataOut.PutByte(m_ItemIndex);
            DataOut.PutBool(m_Accept);
        }

        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
            m_ItemIndex = DataIn.GetByte();
            m_Accept = DataIn.GetBool();
        }
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            // Mirrors DoDecode: the result is a single bool.
            DataOut.PutBool(m_Accept);
        }
    }

    /// <summary>
    /// 拉取扭蛋抽奖礼物列表
    /// </summary>
    public class AmusementActionParam_GetTimeEggGiftList : AmusementActionParam
    {
        /// <summary>
        /// Read after both gift lists and written after them by DoEncodeResult.
        /// </summary>
        public uint m_Rebate;
        /// <summary>
        /// 获取的列表
        /// </summary>
        public List<uint> m_listGift = new List<uint>();

        /// <summary>
        /// 预期列表
        /// </summary>
        public List<uint> m_listDesire = new List<uint>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementActionParam_GetTimeEggGiftList()
        {
        }

        /// <summary>
        /// 本动作的类型
        /// </summary>
        public override byte ActionType
        {
            get { return (byte)PrideLor.Client.Common.AmusementActionType.GetTimeEggGiftList; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // Each list is a ushort count followed by that many uint gift ids; for example, count
            // 2 then ids 5 and 9 gives m_listGift {5, 9}.
            ushort listCount = DataIn.GetUShort();
            // Clearing first lets the same instance decode a later reply without keeping ids from
            // an earlier one.
            m_listGift.Clear();
            for (int i = 0; i < listCount; i++)
            {
                uint uGiftId = DataIn.GetUInt();
                m_listGift.Add(uGiftId);
            }

            // The desired list follows straight after, in the same count-then-ids form, reusing
            // listCount.
            listCount = DataIn.GetUShort();
            m_listDesire.Clear();
            for (int i = 0; i < listCount; i++)
            {
                uint uGiftId = DataIn.GetUInt();
                m_listDesire.Add(uGiftId);
            }
            // The rebate comes last, so it can only be read once both counted lists have been
            // consumed.
            m_Rebate = DataIn.GetUInt();
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }

        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            // Writes both lists in the order DoDecode reads them. A null list goes out as count 0
            // with no ids, and each list must hold at most 65535 ids for the ushort count to match
            // what follows.
            List<uint>[] lists = { m_listGift, m_listDesire };
            foreach (List<uint> list in lists)
            {
                int n = list == null ? 0 : list.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; i++)
                {
                    DataOut.PutUInt(list[i]);
                }
            }
            // Written last, matching the read after both lists in DoDecode.
            DataOut.PutUInt(m_Rebate);
        }
    }

    /// <summary>
    /// 扭蛋下订单信息
    /// </summary>
    public class AmusementActionParam_CommitTimeEggInfo : AmusementActionParam
    {
        /// <summary>
        /// 本人ID
        /// </summary>
        public uint m_nRoleID;

        /// <summary>
        /// 祝福话语
        /// </summary>
        public string m_strWords = String.Empty;

        /// <summary>
        /// Goods ordered with the egg; each element writes and reads itself through its own
        /// doEncode and doDecode.
        /// </summary>
        public List<PrideLor.Client.Network.Mall.PeddleGood> m_PeddleGoodList = new List<Mall.PeddleGood>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementActionParam_CommitTimeEggInfo()
        {
        }

        /// <summary>
        /// 本动作的类型
        /// </summary>
        public override byte ActionType
        {
            get { return (byte)PrideLor.Client.Common.AmusementActionType.CommitTimeEggInfo; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The result form is just one role id, the value DoEncodeResult writes.
            m_nRoleID = DataIn.GetUInt();
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            // Request layout is the wishing-words string, a ushort goods count, and then each
            // good's own encoding in list order.
            DataOut.PutString(m_strWords);
            DataOut.PutUShort((ushort)m_PeddleGoodList.Count);
            for (int i = 0; i < m_PeddleGoodList.Count; i++)
            {
                m_PeddleGoodList[i].doEncode(DataOut);
            }
        }

        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            // Read with GetPerfixString to pair with the PutString on the encode side.
            m_strWords = DataIn.GetPerfixString();
            ushort n = DataIn.GetUShort();
            // Replaces the list with a new one sized to the count, so goods from an earlier decode
            // are dropped.
            m_PeddleGoodList = new List<Mall.PeddleGood>(n);
            for (int i = 0; i < n; i++)
            {
                Mall.PeddleGood good = new Mall.PeddleGood();
                good.doDecode(DataIn);
                m_PeddleGoodList.Add(good);
            }
        }
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            // Mirrors DoDecode: a single uint.
            DataOut.PutUInt(m_nRoleID);
        }
    }

    /// <summary>
    /// 创建扭蛋
    /// </summary>
    public class AmusementActionParam_CreateEgg : AmusementActionParam
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementActionParam_CreateEgg()
        {
        }

        /// <summary>
        /// 本动作的类型
        /// </summary>
        public override byte ActionType
        {
            // Neither DoEncode nor DoDecode moves any bytes, so the request sent for this action
            // is the type byte alone.
            get { return (byte)PrideLor.Client.Common.AmusementActionType.CreateTimeEgg; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }
    }

    /// <summary>
    /// 开启扭蛋
    /// </summary>
    public class AmusementActionParam_OpenTimeEgg : AmusementActionParam
    {
        /// <summary>
        /// 扭蛋开启类型 0 - 正常扭蛋类型 1 - 表白扭蛋类型
        /// </summary>
        public byte m_bOpenType;

        /// <summary>
        /// 扭蛋当前对象
        /// </summary>
        public uint m_nSelfID;

        /// <summary>
        /// 对方ID
        /// </summary>
        public uint m_nPartnerID;

        /// <summary>
        /// 对方名字
        /// </summary>
        public string m_strPartnerName = String.Empty;

        /// <summary>
        /// 固定奖励道具列表
        /// </summary>
        public List<RewardItemElem> m_listFixedReward = new List<RewardItemElem>();

        /// <summary>
        /// 额外奖励道具列表 向对方索要
        /// </summary>
        public List<RewardItemElem> m_listExtraReward = new List<RewardItemElem>();
        /// <summary>
        /// 预期道具列表
        /// </summary>
        public List<RewardItemElem> m_listGiftReward = new List<RewardItemElem>();

        /// <summary>
        /// 赠送的祝福语
        /// </summary>
        public string m_strWords = String.Empty;
        
        /// <summary>
        /// 固定奖励绷币
        /// </summary>
        public int m_nFixedMoneyReward = 0;

        /// <summary>
        /// 额外奖励绷币
        /// </summary>
        public int m_nExtraMoneyReward = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementActionParam_OpenTimeEgg()
        {
        }

        /// <summary>
        /// 本动作的类型
        /// </summary>
        public override byte ActionType
        {
            get { return (byte)PrideLor.Client.Common.AmusementActionType.OpenTimeEgg; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // Result layout is open type, own id, partner id, partner name, words, then three
            // ushort-counted RewardItemElem lists (fixed, extra, gift) and finally the two int
            // money rewards.
            m_bOpenType = DataIn.GetByte();
            m_nSelfID = DataIn.GetUInt();
            m_nPartnerID = DataIn.GetUInt();
            m_strPartnerName = DataIn.GetPerfixString();
            m_strWords = DataIn.GetPerfixString();
            // Entries are appended without clearing, so each decode expects an instance whose
            // lists are still empty, or earlier rewards stay in them.
            ushort SelfRewardCount = DataIn.GetUShort();
            for (int i = 0; i < SelfRewardCount; i++)
            {
                RewardItemElem tmpRewardItem = new RewardItemElem();
                tmpRewardItem.doDecode(DataIn);
                m_listFixedReward.Add(tmpRewardItem);
            }
            ushort PartnerRewardCount = DataIn.GetUShort();
            for (int i = 0; i < PartnerRewardCount; i++)
            {
                RewardItemElem tmpRewardItem = new RewardItemElem();
                tmpRewardItem.doDecode(DataIn);
                m_listExtraReward.Add(tmpRewardItem);
            }
            ushort GiftRewardCount = DataIn.GetUShort();
            for (int i = 0; i < GiftRewardCount; i++)
            {
                RewardItemElem tmpRewardItem = new RewardItemElem();
                tmpRewardItem.doDecode(DataIn);
                m_listGiftReward.Add(tmpRewardItem);
            }

            // Money rewards follow all three lists; reading them any earlier would shift every
            // later field.
            m_nFixedMoneyReward = DataIn.GetInt();
            m_nExtraMoneyReward = DataIn.GetInt();
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            // The request sends only the open type; every other field comes back in the result
            // form.
            DataOut.PutByte(m_bOpenType);
        }

        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            m_bOpenType = DataIn.GetByte();
        }
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_bOpenType);
            DataOut.PutUInt(m_nSelfID);
            DataOut.PutUInt(m_nPartnerID);
            DataOut.PutString(m_strPartnerName);
            DataOut.PutString(m_strWords);
            // The three lists go out in the order DoDecode reads them: fixed, extra, gift.
            RewardWire.EncodeList(DataOut, m_listFixedReward);
            RewardWire.EncodeList(DataOut, m_listExtraReward);
            RewardWire.EncodeList(DataOut, m_listGiftReward);
            // The two money rewards close the block, matching the last two reads in DoDecode.
            DataOut.PutInt(m_nFixedMoneyReward);
            DataOut.PutInt(m_nExtraMoneyReward);
        }
    }
}
