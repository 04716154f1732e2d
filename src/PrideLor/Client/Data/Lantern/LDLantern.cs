/*
 * Parses a binary table of lantern NPC appearance records and looks them up by one-byte ID.
 * LanternDataInfoMgr.LoadLanternDataInfo reads a record count, then has LanternNpcData.Load
 * consume each record in turn from the same stream, so every read must stay in file order. The
 * manager keeps the parsed records in a private list, and GetLanternNpcInfoByID searches that
 * list.
 */
namespace PrideLor.Client.Data.Lantern
{
    using PrideLor.Client.Common;
    using System.Collections.Generic;
    using UnityEngine;

    public class LanternNpcData
    {
        public string m_NpcName = string.Empty;
        public byte m_NpcID;
        public byte m_NpcSex;
        public uint m_NpcSkin;
        public uint m_Hair;
        public uint m_Face;
        public uint m_Body;
        public uint m_Gloves;
        public uint m_Leg;
        public uint m_Cap;
        public uint m_Facial;
        public uint m_Shoulders;
        public uint m_Wing;
        public uint m_LeftHand;
        public uint m_RightHand;
        public uint m_Wrist;
        public uint m_Hip;
        public uint m_Socks;
        public uint m_Feet;
        public uint m_Trans;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadByte(ref this.m_NpcID);
            // The name is length-prefixed: a ushort count is read first and handed to ReadString.
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_NpcName, result);
            file.ReadByte(ref this.m_NpcSex);
            // Seventeen uints follow in the same order as the fields are declared. Moving any of
            // these reads would shift every later value.
            file.ReadUInt(ref this.m_NpcSkin);
            file.ReadUInt(ref this.m_Hair);
            file.ReadUInt(ref this.m_Face);
            file.ReadUInt(ref this.m_Body);
            file.ReadUInt(ref this.m_Gloves);
            file.ReadUInt(ref this.m_Leg);
            file.ReadUInt(ref this.m_Cap);
            file.ReadUInt(ref this.m_Facial);
            file.ReadUInt(ref this.m_Shoulders);
            file.ReadUInt(ref this.m_Wing);
            file.ReadUInt(ref this.m_LeftHand);
            file.ReadUInt(ref this.m_RightHand);
            file.ReadUInt(ref this.m_Wrist);
            file.ReadUInt(ref this.m_Hip);
            file.ReadUInt(ref this.m_Socks);
            file.ReadUInt(ref this.m_Feet);
            file.ReadUInt(ref this.m_Trans);
            return true;
        }
    }

    public class LanternDataInfoMgr
    {
        // Fields
        private List<LanternNpcData> m_NpcList = new List<LanternNpcData>();

        // Methods
        public LanternNpcData GetLanternNpcInfoByID(byte id)
        {
            // This is a linear scan that returns the first entry whose m_NpcID equals id. It
            // returns null if nothing matches or the list is empty. With duplicate IDs, the
            // earliest loaded record wins.
            LanternNpcData data = null;
            int count = this.m_NpcList.Count;
            for (int i = 0; i < count; i++)
            {
                LanternNpcData data2 = this.m_NpcList[i];
                if (data2 != null)
                {
                    if (data2.m_NpcID == id)
                    {
                        data = data2;
                        break;
                    }
                }
                else
                {
                    // A null entry is logged and skipped rather than ending the search.
                    Debug.LogError("LanternDataInfoMgr GetLanternNpcInfoByID failed.LanternNpcData can not be null.");
                }
            }
            return data;
        }

        /// <summary>
        /// Returns false without touching the list when file is null or not open. Otherwise it
        /// replaces the list's contents and closes the file itself, so the stream is spent after a
        /// successful call.
        /// </summary>
        public bool LoadLanternDataInfo(XQFileStream file)
        {
            if ((file != null) && file.IsOpen())
            {
                ushort num = 0;
                file.ReadUShort(ref num);
                // Because the list is cleared only after the count is read, a reload drops all
                // earlier records, and a count of 0 leaves the list empty. For example, a count of
                // 3 makes the loop read three consecutive records, and the list ends with three
                // entries.
                this.m_NpcList.Clear();
                for (int i = 0; i < num; i++)
                {
                    LanternNpcData item = new LanternNpcData();
                    item.Load(ref file);
                    this.m_NpcList.Add(item);
                }
                file.Close();
                return true;
            }
            return false;
        }
    }
}
