/*
 * Defines the quest completion conditions, rewards and destroy triggers that are read from and
 * written to an XQFileStream, plus a cached table of localized text used to describe them. Each
 * class holds one value, or two item lists. It reports its kind through CompleteType, RewardType
 * or DestroyType and exposes the value boxed through Value. The Value setter unboxes, so it needs
 * the exact field type. In every class, Load and Save handle the same fields in the same order and
 * width, so a saved record loads back to the same value. Display text comes from
 * CompleteString.Instance, whose fields are filled from SystemTips on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;

namespace PrideLor.Client.Data.Quest
{
    #region CompleteCondition
    /// <summary>
    /// Quest completion condition holding a miss limit as one ushort. It is stored with the ushort
    /// read and write calls, so the record width is the same when saving and loading.
    /// </summary>
    public class MusicCompleteMissMax : IQuestComplete
    {
        private ushort m_MissMax;

        public MusicCompleteMissMax()
            : base()
        { }

        /// <summary>
        /// Fixed for the class and independent of the stored value.
        /// </summary>
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_MissMax; }
        }

        public override void Load(XQFileStream xFs)
        {
           // Fills m_MissMax through the ref overload; Save must write the same ushort for the
           // record to round-trip.
           xFs.ReadUShort(ref m_MissMax);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_MissMax);
        }

        /// <summary>
        /// Typed view of the same field that Value boxes, so the two always agree.
        /// </summary>
        public ushort MissMax
        {
            get { return m_MissMax; }
            set { m_MissMax = value; }
        }

        /// <summary>
        /// Boxed access to m_MissMax. The setter unboxes, so it needs a boxed ushort exactly:
        /// assigning an int such as 5 throws InvalidCastException even though 5 fits in a ushort.
        /// </summary>
        public override object Value
        {
            get { return m_MissMax; }
            set { m_MissMax = (ushort)value; }
        }
    }

    /// <summary>
    /// Completion condition holding a song mode number as a ushort; GetModelString turns it into
    /// display text.
    /// </summary>
    public class MusicCompleteModel : IQuestComplete
    {
        private ushort m_Model;

        public MusicCompleteModel()
            : base()
        { }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Model; }
        }

        public override void Load(XQFileStream xFs)
        {
            // Uses the returning overload rather than the ref one; either way it reads one ushort,
            // matching WriteUShort in Save.
            m_Model = xFs.ReadUShort();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_Model);
        }

        /// <summary>
        /// Setter needs a boxed ushort; a boxed int or a SongMode value throws
        /// InvalidCastException.
        /// </summary>
        public override object Value
        {
            get { return m_Model; }
            set { m_Model = (ushort)value; }
        }

        public ushort Model
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        /// <summary>
        /// Casts the stored number to SongMode and returns the matching text from
        /// CompleteString.Instance. A number that matches none of the eight listed modes falls out
        /// of the switch and yields an empty string, so an unknown mode never throws here.
        /// </summary>
        public string GetModelString()
        {
            switch ((SongMode)m_Model)
            {
                case SongMode.Taiko:
                    {
                        return CompleteString.Instance.cs_TaikoMode;
                    }

                case SongMode.Tradition:
                    {
                        return CompleteString.Instance.cs_TraditionMode;
                    }

                case SongMode.Osu:
                    {
                        return CompleteString.Instance.cs_OsuMode;
                    }

                case SongMode.HeartBeat:
                    {
                        return CompleteString.Instance.cs_HeartBeatMode;
                    }

                case SongMode.Rhythm:
                    {
                        return CompleteString.Instance.cs_RhythmMode;
                    }

            case SongMode.Audition:
                return CompleteString.Instance.cs_Audition;

            case SongMode.Rainbow:
                return CompleteString.Instance.cs_Rainbow;
            case SongMode.SuperOsu:
                    return CompleteString.Instance.cs_SuperOsu;
            }

            // Reached for any value not listed above, including numbers with no SongMode member.
            return string.Empty;
        }
    }
    #endregion

    #region RewardCondition
    /// <summary>
    /// Experience reward stored as a uint, so it cannot be negative, unlike the int-based rewards
    /// below.
    /// </summary>
    public class QuestRewardExp : IQuestReward
    {
        private uint m_Exp;

        public QuestRewardExp()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Exp;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            // Ref overload fills m_Exp directly; Save writes it back with WriteUInt, the matching
            // width.
            xFs.ReadUInt(ref m_Exp);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_Exp);
        }

        public uint Exp
        {
            get { return m_Exp; }
            set { m_Exp = value; }
        }

        /// <summary>
        /// Unboxes to uint; a boxed int such as 100 throws InvalidCastException, so callers must
        /// box a uint.
        /// </summary>
        public override object Value
        {
            get
            {
                return m_Exp;
            }
            set
            {
                m_Exp = (uint)value;
            }
        }

        /// <summary>
        /// Passes m_Exp as the first format argument to the localized template. The template
        /// decides where the number appears, and a template with no placeholder shows no number.
        /// </summary>
        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardExp, m_Exp);
        }
    }

    /// <summary>
    /// Money reward with the same uint layout and formatting path as QuestRewardExp, using the
    /// cs_RewardMoney template.
    /// </summary>
    public class QuestRewardMoney : IQuestReward
    {
        private uint m_Money;

        public QuestRewardMoney()
            : base()
        { }


        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Money;
            }
        }

        public override void Load(XQFileStream xFs)
        {

            xFs.ReadUInt(ref m_Money);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_Money);
        }

        public uint Money
        {
            get { return m_Money; }
            set { m_Money = value; }
        }

        public override object Value
        {
            get
            {
                return m_Money;
            }
            set
            {
                m_Money = (uint)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardMoney, m_Money);
        }
    }

    /// <summary>
    /// Honor reward stored as a signed int, so Load and Save use the int stream calls and negative
    /// values survive a round trip.
    /// </summary>
    public class QuestRewardHonor : IQuestReward
    {
        private int m_Honor;

        public QuestRewardHonor()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Honor;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_Honor);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_Honor);
        }

        public int Honor
        {
            get { return m_Honor; }
            set { m_Honor = value; }
        }

        /// <summary>
        /// Setter needs a boxed int; a boxed uint or long throws InvalidCastException.
        /// </summary>
        public override object Value
        {
            get
            {
                return m_Honor;
            }
            set
            {
                m_Honor = (int)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardHonor, m_Honor);
        }
    }

    /// <summary>
    /// Contribution reward with the same int layout as the honor reward, formatted with
    /// cs_RewardContribution.
    /// </summary>
    public class QuestRewardContribution : IQuestReward
    {
        private int m_Contribution;

        public QuestRewardContribution()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Contribution;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_Contribution);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_Contribution);
        }

        public int Contribution
        {
            get { return m_Contribution; }
            set { m_Contribution = value; }
        }

        public override object Value
        {
            get
            {
                return m_Contribution;
            }
            set
            {
                m_Contribution = (int)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardContribution, m_Contribution);
        }
    }

    /// <summary>
    /// VipValue reward with an int field, formatted with the cs_RewardVip template.
    /// </summary>
    public class QuestRewardVipValue : IQuestReward
    {
        private int m_VipValue;

        public QuestRewardVipValue()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_VipValue;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_VipValue);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_VipValue);
        }

        public int VipValue
        {
            get { return m_VipValue; }
            set { m_VipValue = value; }
        }

        public override object Value
        {
            get
            {
                return m_VipValue;
            }
            set
            {
                m_VipValue = (int)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardVip, m_VipValue);
        }
    }

    /// <summary>
    /// Intimacy reward with an int field, formatted with cs_RewardIntimacy.
    /// </summary>
    public class QuestRewardIntimacy : IQuestReward
    {
        private int m_Intimacy;

        public QuestRewardIntimacy()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Intimacy;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_Intimacy);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_Intimacy);
        }

        public int Intimacy
        {
            get { return m_Intimacy; }
            set { m_Intimacy = value; }
        }

        public override object Value
        {
            get
            {
                return m_Intimacy;
            }
            set
            {
                m_Intimacy = (int)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardIntimacy, m_Intimacy);
        }
    }

    /// <summary>
    /// BindMCoin reward with an int field. Unlike the other rewards in this region, it exposes the
    /// amount only through the boxed Value property.
    /// </summary>
    public class QuestRewardBindMCoin : IQuestReward
    {
        private int m_BindMCoin;

        public QuestRewardBindMCoin()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_BindMCoin;
            }
        }

        public override void Load(XQFileStream xFs)
        {
           // Returning overload; reads one int, matching WriteInt in Save.
           m_BindMCoin = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_BindMCoin);
        }

        public override object Value
        {
            get
            {
                return m_BindMCoin;
            }
            set
            {
                m_BindMCoin = (int)value;
            }
        }

        public override string GetRewardString()
        {
            return string.Format(CompleteString.Instance.cs_RewardBindMCoin, m_BindMCoin);
        }
    }

    /// <summary>
    /// Item reward split into two dictionaries keyed by item ID, MaleItem and FemaleItem. On the
    /// stream it is a ushort count followed by that many item records for the male list, then the
    /// same for the female list.
    /// </summary>
    public class QuestRewardItem : IQuestReward
    {
        /// <summary>
        /// Keyed by CQuestItem.ItemID, so each list holds at most one entry per item ID.
        /// </summary>
        Dictionary<uint, CQuestItem> m_MaleItem = new Dictionary<uint, CQuestItem>();
        Dictionary<uint, CQuestItem> m_FemaleItem = new Dictionary<uint, CQuestItem>();

        public QuestRewardItem()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_Reward_Item;
            }
        }

        /// <summary>
        /// Adds to the existing dictionaries without clearing them, so it expects a freshly
        /// constructed instance. Each item reads itself through ReadDoc from the shared stream, so
        /// items must be read strictly in sequence. A repeated ItemID within one list makes
        /// Dictionary.Add throw ArgumentException, which stops the load part way.
        /// </summary>
        public override void Load(XQFileStream xFs)
        {
            ushort Count = 0;
            xFs.ReadUShort(ref Count);
            for (ushort i = 0; i < Count; ++i)
            {
                CQuestItem item = new CQuestItem();
                item.ReadDoc(ref xFs);

                MaleItem.Add(item.ItemID, item);
            }

            // Resets the count before reading the female section; the ref read then overwrites it
            // with the second count.
            Count = 0;
            xFs.ReadUShort(ref Count);
            for (ushort i = 0; i < Count; ++i)
            {
                CQuestItem item = new CQuestItem();
                item.ReadDoc(ref xFs);

                FemaleItem.Add(item.ItemID, item);
            }
        }

        /// <summary>
        /// Writes each count as a ushort to match the width Load reads, so each list must hold at
        /// most 65535 items for the count to agree with the records that follow. Items are written
        /// in the dictionaries' enumeration order.
        /// </summary>
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort((ushort)MaleItem.Count);
            foreach (KeyValuePair<uint, CQuestItem> value in MaleItem)
            {
                value.Value.WriteDoc(ref xFs);
            }

            xFs.WriteUShort((ushort)FemaleItem.Count);
            foreach (KeyValuePair<uint, CQuestItem> value in FemaleItem)
            {
                value.Value.WriteDoc(ref xFs);
            }
        }

        /// <summary>
        /// Returned by reference with no setter. Callers add and remove items on this same
        /// dictionary, and Save writes whatever it holds.
        /// </summary>
        public Dictionary<uint, CQuestItem> MaleItem
        {
            get { return m_MaleItem; }
        }

        public Dictionary<uint, CQuestItem> FemaleItem
        {
            get { return m_FemaleItem; }
        }
    }
    #endregion

    #region VipRewardCondition
    /// <summary>
    /// VIP experience reward held as an int, unlike the uint QuestRewardExp. It has no typed
    /// property and no GetRewardString override, so its value is reached only through Value.
    /// </summary>
    public class QuestVipRewardExp : IQuestReward
    {
        private int m_nExp;

        public QuestVipRewardExp()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Exp;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nExp = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nExp);
        }

        public override object Value
        {
            get
            {
                return m_nExp;
            }
            set
            {
                m_nExp = (int)value;
            }
        }
    }

    /// <summary>
    /// VIP money reward: an int field read and written with the int stream calls and exposed only
    /// through Value.
    /// </summary>
    public class QuestVipRewardMoney : IQuestReward
    {
        private int m_nMoney;

        public QuestVipRewardMoney()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Money;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nMoney = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nMoney);
        }

        public override object Value
        {
            get
            {
                return m_nMoney;
            }
            set
            {
                m_nMoney = (int)value;
            }
        }
    }

    /// <summary>
    /// VIP honor reward with the same int layout and Value-only access as the other VIP rewards.
    /// </summary>
    public class QuestVipRewardHonor : IQuestReward
    {
        private int m_nHonor;

        public QuestVipRewardHonor()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Honor;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nHonor = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nHonor);
        }

        public override object Value
        {
            get
            {
                return m_nHonor;
            }
            set
            {
                m_nHonor = (int)value;
            }
        }
    }

    /// <summary>
    /// VIP contribution reward; one int, Value-only access.
    /// </summary>
    public class QuestVipRewardContribution : IQuestReward
    {
        private int m_nContribution;

        public QuestVipRewardContribution()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Contribution;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nContribution = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nContribution);
        }

        public override object Value
        {
            get
            {
                return m_nContribution;
            }
            set
            {
                m_nContribution = (int)value;
            }
        }
    }

    public class QuestVipRewardVipValue : IQuestReward
    {
        private int m_nVipValue;

        public QuestVipRewardVipValue()
            : base()
        { }

        /// <summary>
        /// Reports Quest_VipReward_VipValue, the type it is created and stored under, like the
        /// other VIP rewards.
        /// </summary>
        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_VipValue;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nVipValue = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nVipValue);
        }

        public override object Value
        {
            get
            {
                return m_nVipValue;
            }
            set
            {
                m_nVipValue = (int)value;
            }
        }
    }

    /// <summary>
    /// VIP intimacy reward; one int read and written with the int stream calls.
    /// </summary>
    public class QuestVipRewardIntimacy : IQuestReward
    {
        private int m_nIntimacy;

        public QuestVipRewardIntimacy()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Intimacy;
            }
        }


        public override void Load(XQFileStream xFs)
        {
            m_nIntimacy = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nIntimacy);
        }

        public override object Value
        {
            get
            {
                return m_nIntimacy;
            }
            set
            {
                m_nIntimacy = (int)value;
            }
        }
    }

    /// <summary>
    /// VIP item reward with the same layout as QuestRewardItem: a male count and its records, then
    /// a female count and its records. It also offers a joined string view of each list.
    /// </summary>
    public class QuestVipRewardItem : IQuestReward
    {
        Dictionary<uint, CQuestItem> m_MaleItem = new Dictionary<uint, CQuestItem>();
        Dictionary<uint, CQuestItem> m_FemaleItem = new Dictionary<uint, CQuestItem>();

        public QuestVipRewardItem()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_Item;
            }
        }

        /// <summary>
        /// Follows the same reading rules as QuestRewardItem.Load. Items are appended in stream
        /// order, a duplicate ItemID in one list throws, and the dictionaries are not cleared
        /// first.
        /// </summary>
        public override void Load(XQFileStream xFs)
        {
            ushort Count = 0;
            xFs.ReadUShort(ref Count);
            for (ushort i = 0; i < Count; ++i)
            {
                CQuestItem item = new CQuestItem();
                item.ReadDoc(ref xFs);

                MaleItem.Add(item.ItemID, item);
            }

            Count = 0;
            xFs.ReadUShort(ref Count);
            for (ushort i = 0; i < Count; ++i)
            {
                CQuestItem item = new CQuestItem();
                item.ReadDoc(ref xFs);

                FemaleItem.Add(item.ItemID, item);
            }
        }

        /// <summary>
        /// Mirrors Load: the male count and items, then the female count and items, with each count
        /// cast to ushort.
        /// </summary>
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort((ushort)MaleItem.Count);
            foreach (KeyValuePair<uint, CQuestItem> value in MaleItem)
            {
                value.Value.WriteDoc(ref xFs);
            }

            xFs.WriteUShort((ushort)FemaleItem.Count);
            foreach (KeyValuePair<uint, CQuestItem> value in FemaleItem)
            {
                value.Value.WriteDoc(ref xFs);
            }
        }

        public Dictionary<uint, CQuestItem> MaleItem
        {
            get { return m_MaleItem; }
        }
        /// <summary>
        /// Joins each male item's ToString with '|' and trims the trailing separator. For two items
        /// rendering as A and B, the loop builds "A|B|" and the result is "A|B"; an empty list
        /// gives an empty string. TrimEnd removes every trailing '|', including any at the end of
        /// the last item's own text.
        /// </summary>
        public string MaleItemString
        {
            get
            {
                string Str = string.Empty;
                foreach (KeyValuePair<uint, CQuestItem> item in MaleItem)
                {
                    Str += item.Value.ToString() + "|";
                }

                return Str.TrimEnd(new char[]{'|'});
            }
        }

        public Dictionary<uint, CQuestItem> FemaleItem
        {
            get { return m_FemaleItem; }
        }

        /// <summary>
        /// Builds the same joined string as MaleItemString, from FemaleItem.
        /// </summary>
        public string FemaleItemString
        {
            get
            {
                string Str = string.Empty;
                foreach (KeyValuePair<uint, CQuestItem> item in FemaleItem)
                {
                    Str += item.Value.ToString() + "|";
                }

                return Str.TrimEnd(new char[] { '|' });
            }
        }
    }

    /// <summary>
    /// VIP BindMCoin reward with an int field named m_nBindMoney, accessed only through Value.
    /// </summary>
    public class QuestVipRewardBindMCoin : IQuestReward
    {
        private int m_nBindMoney;

        public QuestVipRewardBindMCoin()
            : base()
        { }

        public override Quest_Reward_Type RewardType
        {
            get
            {
                return Quest_Reward_Type.Quest_VipReward_BindMCoin;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            m_nBindMoney = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nBindMoney);
        }

        public override object Value
        {
            get
            {
                return m_nBindMoney;
            }
            set
            {
                m_nBindMoney = (int)value;
            }
        }
    }
    #endregion



    #region Destroy
    /// <summary>
    /// Destroy condition holding a level number as a ushort; the same field is exposed as
    /// DestroyLevel and boxed through Value.
    /// </summary>
    public class QuestDestroyLevel : IQuestDestroy
    {
        private ushort m_DestroyLevel;

        public QuestDestroyLevel()
            : base()
        { }

        public override Quest_Destroy_Type DestroyType
        {
            get
            {
                return Quest_Destroy_Type.Quest_Destroy_Level;
            }
        }


        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_DestroyLevel);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_DestroyLevel);
        }

        /// <summary>
        /// Setter needs a boxed ushort; any other boxed numeric type throws InvalidCastException.
        /// </summary>
        public override object Value
        {
            get
            {
                return m_DestroyLevel;
            }
            set
            {
                m_DestroyLevel = (ushort)value;
            }
        }

        public ushort DestroyLevel
        {
            get { return m_DestroyLevel; }
            set { m_DestroyLevel = value; }
        }
    }

    /// <summary>
    /// Destroy condition holding one bool flag, stored with the bool stream calls.
    /// </summary>
    public class QuestDestroyDivorce : IQuestDestroy
    {
        private bool m_Divorce;

        public QuestDestroyDivorce()
            : base()
        { }

        public override Quest_Destroy_Type DestroyType
        {
            get
            {
                return Quest_Destroy_Type.Quest_Destroy_Divorce;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_Divorce);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_Divorce);
        }

        /// <summary>
        /// Setter unboxes to bool, so only a boxed bool is accepted.
        /// </summary>
        public override object Value
        {
            get
            {
                return m_Divorce;
            }
            set
            {
                m_Divorce = (bool)value;
            }
        }

        public bool Divorce
        {
            get { return m_Divorce; }
            set { m_Divorce = value; }
        }
    }

    /// <summary>
    /// Destroy condition with one bool flag, using the same layout and Value rules as
    /// QuestDestroyDivorce.
    /// </summary>
    public class QuestDestroyLeaveDanceGroup : IQuestDestroy
    {
        private bool m_LeaveDanceGroup;

        public QuestDestroyLeaveDanceGroup()
            : base()
        { }

        public override Quest_Destroy_Type DestroyType
        {
            get
            {
                return Quest_Destroy_Type.Quest_Destroy_LeaveDanceGroup;
            }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_LeaveDanceGroup);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_LeaveDanceGroup);
        }

        public override object Value
        {
            get
            {
                return m_LeaveDanceGroup;
            }
            set
            {
                m_LeaveDanceGroup = (bool)value;
            }
        }

        public bool LeaveDanceGroup
        {
            get { return m_LeaveDanceGroup; }
            set { m_LeaveDanceGroup = value; }
        }
    }
    #endregion
    
    #region String
    /// <summary>
    /// Lazily created single instance whose public fields hold localized text. Every field
    /// initializer calls SystemTips.GetTipsContent, so all lookups run once, when Instance is first
    /// read, and later reads return the cached strings. Text changed in SystemTips afterwards is
    /// not picked up.
    /// </summary>
    public class CompleteString
    {
        private static CompleteString mInstance = null;
        /// <summary>
        /// Creates the instance on first access and returns the same object on every later access.
        /// </summary>
        public static CompleteString Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new CompleteString();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// These fields are public and writable, so any code that assigns one replaces the cached
        /// string for all later callers.
        /// </summary>
        public string cs_MinLevel = SystemTips.GetTipsContent("Quest_cs_MinLevel");
        public string cs_VipLevel = SystemTips.GetTipsContent("Quest_cs_VipLevel");
        public string cs_FriendCount = SystemTips.GetTipsContent("Quest_cs_FriendCount");
        public string cs_Intimacy = SystemTips.GetTipsContent("Quest_cs_Intimacy");
        public string cs_HasDanceGroup = SystemTips.GetTipsContent("Quest_cs_HasDanceGroup");
        public string cs_Contribution = SystemTips.GetTipsContent("Quest_cs_Contribution");
        public string cs_TotalContribution = SystemTips.GetTipsContent("Quest_cs_TotalContribution");
        public string cs_TotalHonor = SystemTips.GetTipsContent("Quest_cs_TotalHonor");

        public string cs_OpenWeb = SystemTips.GetTipsContent("Quest_cs_OpenWeb");
        public string cs_OpenComponent = SystemTips.GetTipsContent("Quest_cs_OpenComponent");
        public string cs_UseFunction = SystemTips.GetTipsContent("Quest_cs_UseFunction");
        public string cs_UseMusic = SystemTips.GetTipsContent("Quest_cs_UseMusic");
        public string cs_Lover = SystemTips.GetTipsContent("Quest_cs_Lover");
        public string cs_Married = SystemTips.GetTipsContent("Quest_cs_Married");
        public string cs_UseCloth = SystemTips.GetTipsContent("Quest_cs_UseCloth");
        public string cs_UseItem = SystemTips.GetTipsContent("Quest_cs_UseItem");
        public string cs_ObtainItem = SystemTips.GetTipsContent("Quest_cs_ObtainItem");

        public string cs_MusicPre = string.Empty;
        public string cs_MusicName = SystemTips.GetTipsContent("Quest_cs_MusicName");
        public string cs_Item = SystemTips.GetTipsContent("Quest_cs_Item");

        public string cs_MatchMusicEnd   = SystemTips.GetTipsContent("Quest_cs_MatchMusicEnd");

        public string cs_MusicScene = SystemTips.GetTipsContent("Quest_cs_MusicScene");
        public string cs_MusicDiff = SystemTips.GetTipsContent("Quest_cs_MusicDiff");
        public string cs_MusicModel = SystemTips.GetTipsContent("Quest_cs_MusicModel");
        public string cs_MusicPlayerCount = SystemTips.GetTipsContent("Quest_cs_MusicPlayerCount");
        public string cs_MusicFriendCount = SystemTips.GetTipsContent("Quest_cs_MusicFriendCount");
        public string cs_MusicGroupCount = SystemTips.GetTipsContent("Quest_cs_MusicGroupCount");

        public string cs_MusicRank = SystemTips.GetTipsContent("Quest_cs_MusicRank");
        public string cs_MusicScore = SystemTips.GetTipsContent("Quest_cs_MusicScore");
        public string cs_MusicPerfect = SystemTips.GetTipsContent("Quest_cs_MusicPerfect");
        public string cs_MusicConPerfect = SystemTips.GetTipsContent("Quest_cs_MusicConPerfect");
        public string cs_MusicCombo = SystemTips.GetTipsContent("Quest_cs_MusicCombo");
        public string cs_MusicMissMax = SystemTips.GetTipsContent("Quest_cs_MusicMissMax");

        public string cs_MusicHasLover = SystemTips.GetTipsContent("Quest_cs_MusicHasLover");
        public string cs_MusicEvalLevel = SystemTips.GetTipsContent("Quest_cs_MusicEvalLevel");
        public string cs_MusicFree = SystemTips.GetTipsContent("Quest_cs_MusicFree");
        public string cs_MusicTeam = SystemTips.GetTipsContent("Quest_cs_MusicTeam");

        /// <summary>
        /// GetModelString in MusicCompleteModel returns these eight mode fields for the matching
        /// SongMode values.
        /// </summary>
        public string cs_HeartBeatMode = SystemTips.GetTipsContent("All_HeartBeatMode");
        public string cs_RhythmMode = SystemTips.GetTipsContent("All_RhythmMode");
        public string cs_OsuMode = SystemTips.GetTipsContent("All_OsuMode");
        public string cs_TraditionMode = SystemTips.GetTipsContent("All_TraditionMode");
        public string cs_TaikoMode = SystemTips.GetTipsContent("All_TaikoMode");

        public string cs_Audition = SystemTips.GetTipsContent("All_AuditionMode");
        public string cs_Rainbow = SystemTips.GetTipsContent("All_RainbowMode");
        public string cs_SuperOsu = SystemTips.GetTipsContent("All_SuperOsuMode");

        public string cs_LevelEasy = SystemTips.GetTipsContent("Quest_Tip23"); //简单
        public string cs_LevelNormal = SystemTips.GetTipsContent("Quest_Tip24"); //一般
        public string cs_LevelHard = SystemTips.GetTipsContent("Quest_Tip25"); //困难

        public string cs_End = SystemTips.GetTipsContent("Quest_cs_End");
        public string cs_EndAll = SystemTips.GetTipsContent("Quest_cs_EndAll");

        /// <summary>
        /// Scene names, one field per tips key, looked up along with every other field on first
        /// use.
        /// </summary>
        public string cs_SceneLvYinShengYan    = SystemTips.GetTipsContent("Quest_cs_SceneLvYinShengYan");
        public string cs_SceneShanYaoWuTai     = SystemTips.GetTipsContent("Quest_cs_SceneShanYaoWuTai");
        public string cs_SceneMengHuanShaTan   = SystemTips.GetTipsContent("Quest_cs_SceneMengHuanShaTan");
        public string cs_SceneAiLianXingChen   = SystemTips.GetTipsContent("Quest_cs_SceneAiLianXingChen");
        public string cs_SceneXingGuangLianYu  = SystemTips.GetTipsContent("Quest_cs_SceneXingGuangLianYu");
        public string cs_SceneWuYeQiuChang     = SystemTips.GetTipsContent("Quest_cs_SceneWuYeQiuChang");
        public string cs_SceneMengMengJinBi    = SystemTips.GetTipsContent("Quest_cs_SceneMengMengJinBi");
        public string cs_SceneShengDanZhiYe    = SystemTips.GetTipsContent("Quest_cs_SceneShengDanZhiYe");
        public string cs_MusicAny = SystemTips.GetTipsContent("Quest_Tip11");  //一首

        #region RewardString
        /// <summary>
        /// Templates used by the GetRewardString methods above, with the reward amount passed as
        /// the first format argument.
        /// </summary>
        public string cs_RewardExp = SystemTips.GetTipsContent("Quest_cs_RewardExp");
        public string cs_RewardMoney = SystemTips.GetTipsContent("Quest_cs_RewardMoney");
        public string cs_RewardHonor = SystemTips.GetTipsContent("Quest_cs_RewardHonor");
        public string cs_RewardContribution = SystemTips.GetTipsContent("Quest_cs_RewardContribution");
        public string cs_RewardVip = SystemTips.GetTipsContent("Quest_cs_RewardVip");
        public string cs_RewardIntimacy = SystemTips.GetTipsContent("Quest_cs_RewardIntimacy");
        public string cs_RewardBindMCoin = SystemTips.GetTipsContent("Quest_cs_RewardBindMCoin");
        #endregion
    }
    #endregion
}
