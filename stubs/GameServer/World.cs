// Stand-in for the game server: its world in memory (accounts, roles, their money and items) and the static
// tables it reads from the data folder with the game's own loaders. Each area keeps its own state in its class,
// and what it keeps for one role in that role's Get<T>() slot.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Music;

namespace GameServer
{
    public sealed class Account
    {
        public string m_strName;
        public string m_strPwd;        // as the client sends it (the MD5 hex of the password)
        public Role m_Role;            // null until the role is created
    }

    public sealed class Role
    {
        public uint m_nRoleID;
        public string m_strRoleName;
        public Sex_Type m_Sex;
        public byte m_nSkin;
        public string m_strBirthday = string.Empty;
        public byte m_nConstellation;
        public string m_strSignature = string.Empty;
        public uint m_nMoney;
        public uint m_nPt;
        public uint m_nPtBind;
        public uint m_nChange;
        public uint m_nExp;
        public ushort m_nLevel = 1;
        public uint m_nHot;
        public uint m_nPrestige;
        public bool m_bCompleteTeachGuide;
        public byte m_nProcGuide;
        public bool m_bCompleteDanceAni;
        public uint m_nGuideData;
        public uint m_nVIPLevel;
        public bool m_bSignChanged;
        public bool m_bFaceChosen;

        // The items by column, each keyed by its index in the column.
        public readonly Dictionary<Item_Column, SortedDictionary<ushort, CItemBase>> m_Items = new Dictionary<Item_Column, SortedDictionary<ushort, CItemBase>>();

        readonly Dictionary<Type, object> m_AreaData = new Dictionary<Type, object>();

        /// <summary>
        /// What an area keeps for this role, made on first use.
        /// </summary>
        public T Get<T>() where T : class, new()
        {
            object data;
            if (!m_AreaData.TryGetValue(typeof(T), out data))
            {
                data = new T();
                m_AreaData[typeof(T)] = data;
            }
            return (T)data;
        }

        public bool IsBoy { get { return m_Sex == Sex_Type.Male; } }

        public SortedDictionary<ushort, CItemBase> Column(Item_Column column)
        {
            SortedDictionary<ushort, CItemBase> items;
            if (!m_Items.TryGetValue(column, out items))
            {
                items = new SortedDictionary<ushort, CItemBase>();
                m_Items[column] = items;
            }
            return items;
        }

        /// <summary>
        /// The first item of that type in the bag columns, or null.
        /// </summary>
        public CItemBase FindItem(uint nType)
        {
            foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> column in m_Items)
            {
                foreach (CItemBase item in column.Value.Values)
                {
                    if (item.m_ItemInfo.m_nType == nType)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }

    public sealed class World
    {
        // Concurrent: a test or a tool may look a role up while a handler adds one.
        readonly ConcurrentDictionary<string, Account> m_Accounts = new ConcurrentDictionary<string, Account>();
        readonly ConcurrentDictionary<uint, Role> m_Roles = new ConcurrentDictionary<uint, Role>();
        uint m_nNextRoleID = 10001;

        // The data folder and the game's tables as the server reads them (its own copies, apart from the game's).
        public readonly string DataFolder;
        public readonly StaticDataTable<CItemInfo> Items = new StaticDataTable<CItemInfo>();
        public readonly StaticDataTable<CMusicInfo> Musics = new StaticDataTable<CMusicInfo>();

        // The experience each level needs to rise (LevExp.bytes), by level.
        public readonly Dictionary<ushort, uint> LevelExp = new Dictionary<ushort, uint>();

        // How often each song has been danced here.
        public readonly Dictionary<ushort, int> SongPlays = new Dictionary<ushort, int>();

        public World(string dataFolder)
        {
            DataFolder = dataFolder;
            Load("iteminfo.bytes", file => Items.Load(file, "GameServer items"));
            Load("musicinfo.bytes", file => Musics.Load(file, "GameServer songs"));
            Load("LevExp.bytes", file =>
            {
                ushort nCount = file.ReadUShort();
                for (int i = 0; i < nCount; ++i)
                {
                    ushort nLevel = file.ReadUShort();
                    LevelExp[nLevel] = file.ReadUInt();
                }
                return true;
            });
        }

        /// <summary>
        /// The role's experience (counted within its level, as the game's bar shows it) raises its level each
        /// time it reaches the level's figure in LevExp.bytes, the rest carried on; true when the level rose.
        /// A level the table has no figure for is the last.
        /// </summary>
        public bool LevelUp(Role role)
        {
            ushort nLevel = role.m_nLevel;
            uint nNeed;
            while (LevelExp.TryGetValue(role.m_nLevel, out nNeed) && nNeed > 0 && LevelExp.ContainsKey((ushort)(role.m_nLevel + 1)) && role.m_nExp >= nNeed)
            {
                role.m_nExp -= nNeed;
                role.m_nLevel++;
            }
            return role.m_nLevel != nLevel;
        }

        void Load(string strFile, Func<XQFileStream, bool> load)
        {
            XQFileStream file = new XQFileStream();
            string path = StaticDir + strFile;
            if (!file.Open(path) || !load(file))
            {
                throw new InvalidDataException("cannot read " + path);
            }
            file.Close();
        }

        public string StaticDir { get { return Path.Combine(DataFolder, "res", "StaticData") + "/"; } }

        public Account FindAccount(string strName)
        {
            Account account;
            m_Accounts.TryGetValue(strName, out account);
            return account;
        }

        public Account AddAccount(string strName, string strPwd)
        {
            Account account = new Account { m_strName = strName, m_strPwd = strPwd };
            m_Accounts[strName] = account;
            return account;
        }

        public Role FindRole(uint nRoleID)
        {
            Role role;
            m_Roles.TryGetValue(nRoleID, out role);
            return role;
        }

        public Role FindRole(string strName)
        {
            foreach (Role role in m_Roles.Values)
            {
                if (role.m_strRoleName == strName)
                {
                    return role;
                }
            }
            return null;
        }

        public IEnumerable<Role> Roles { get { return m_Roles.Values; } }

        public Role AddRole(Account account, string strName, Sex_Type sex, byte nSkin)
        {
            Role role = new Role { m_nRoleID = m_nNextRoleID++, m_strRoleName = strName, m_Sex = sex, m_nSkin = nSkin };
            m_Roles[role.m_nRoleID] = role;
            account.m_Role = role;
            return role;
        }

        /// <summary>
        /// A new item of the type (a cloth as the game's CEquipItem), or null if the table lacks it.
        /// </summary>
        public CItemBase MakeItem(uint nType, ushort nCount, int nValidTime)
        {
            CItemInfo info = Items.Get(nType);
            if (info == null)
            {
                return null;
            }
            CItemBase item = info.IsCloth() ? new CEquipItem { m_EffectId = info.m_nClothEffect } : new CItemBase();
            item.m_ItemInfo = info;
            item.m_nCount = nCount;
            item.m_nValidTime = nValidTime;
            return item;
        }

        /// <summary>
        /// The bag column an item of this record goes into.
        /// </summary>
        public static Item_Column BagColumn(CItemInfo info)
        {
            if (info.IsCloth())
            {
                return Item_Column.ItemBagColumn_ClothCapsule;
            }
            if (info.IsBadge())
            {
                return Item_Column.ItemBagColumn_Badge;
            }
            return Item_Column.ItemBagColumn_Expandable;
        }

        /// <summary>
        /// Puts the item in the role's bag: a stackable one onto the stack of its type, else in the first free
        /// index of its column. Answers the item changed or added.
        /// </summary>
        public CItemBase GiveItem(Role role, uint nType, ushort nCount, int nValidTime)
        {
            CItemInfo info = Items.Get(nType);
            if (info == null)
            {
                return null;
            }
            Item_Column column = BagColumn(info);
            SortedDictionary<ushort, CItemBase> items = role.Column(column);
            if (!info.IsEquip())
            {
                foreach (CItemBase held in items.Values)
                {
                    if (held.m_ItemInfo.m_nType == nType)
                    {
                        held.m_nCount = (ushort)Math.Min(ushort.MaxValue, held.m_nCount + nCount);
                        return held;
                    }
                }
            }
            CItemBase item = MakeItem(nType, nCount, nValidTime);
            ushort nIndex = 0;
            while (items.ContainsKey(nIndex))
            {
                nIndex++;
            }
            item.m_nColumn = (ushort)column;
            item.m_nIndex = nIndex;
            items[nIndex] = item;
            return item;
        }
    }
}
