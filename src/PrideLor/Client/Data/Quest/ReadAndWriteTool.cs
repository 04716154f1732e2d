/*
 * Static helpers that move Hashtables of CQuestItem or CQuestMusic entries to and from an
 * XQFileStream as a ushort count followed by that many records. The readers fill the caller's
 * table in place, keyed by ItemID or MusicID. The writers emit the table's count and then each
 * entry through the entry's own WriteDoc. CQuestDoc uses these helpers for every list in its
 * record.
 */
using System;
using System.Collections;

namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// 读写简化工具类
    /// </summary>
    public class ReadAndWriteTool
    {
        public ReadAndWriteTool()
        {

        }

        /// <summary>
        /// 读入物品到Hashtable
        /// </summary>
        public static void ReadItemToHashtable(ref Hashtable m_table, ref PrideLor.Client.Common.XQFileStream pfs)
        {
            // The count is always consumed. With a count of zero the table is not cleared and
            // keeps its old entries. With a positive count the table is cleared first, so a count
            // of 2 leaves exactly two entries, unless two records share an ItemID, in which case
            // Hashtable.Add throws.
            UInt16 nCount = 0;
            pfs.ReadUShort(ref nCount);
            if (nCount > 0 && m_table != null)
            {
                m_table.Clear();
                for (int i = 0; i < nCount; i++)
                {
                    CQuestItem stItem = new CQuestItem();
                    if (stItem != null)
                    {
                        stItem.ReadDoc(ref pfs);
                        m_table.Add(stItem.ItemID, stItem);
                    }
                }
            }
        }



        /// <summary>
        /// 读入音乐到Hashtable
        /// </summary>
        public static void ReadMusicToHashtable(ref Hashtable m_table, ref PrideLor.Client.Common.XQFileStream pfs)
        {
            // Same pattern as the item reader, keyed by MusicID.
            UInt16 nCount = 0;
            pfs.ReadUShort(ref nCount);
            if (nCount > 0 && m_table != null)
            {
                m_table.Clear();
                for (int i = 0; i < nCount; i++)
                {
                    CQuestMusic stMusic = new CQuestMusic();
                    if (stMusic != null)
                    {
                        stMusic.ReadDoc(ref pfs);
                        m_table.Add(stMusic.MusicID, stMusic);
                    }
                }
            }
        }

        /// <summary>
        /// 写入Hashtable中的物品
        /// </summary>
        public static void WriteHashtableItem(Hashtable m_table, ref PrideLor.Client.Common.XQFileStream pfs)
        {
            UInt16 nCount = 0;
            // A null table is written as a count of 0, which the readers consume as an empty list.
            if (m_table != null)
            {
                // The count is cast to UInt16, so the format has room for at most 65535 entries.
                nCount = (UInt16)m_table.Count;
                pfs.WriteUShort(nCount);
                if (nCount > 0)
                {
                    // Hashtable enumeration order is unspecified, so records may go out in a
                    // different order than they were read. The keyed table rebuilt on load does
                    // not depend on that order.
                    foreach (DictionaryEntry de in m_table)
                    {
                        CQuestItem stItem = (CQuestItem)de.Value;
                        if (stItem != null)
                        {
                            stItem.WriteDoc(ref pfs);
                        }
                    }
                }
            }
            else
            {
                pfs.WriteUShort(0);
            }
        }

        /// <summary>
        /// 写入Hashtable中的音乐
        /// </summary>
        public static void WriteHashtableMusic(Hashtable m_table, ref PrideLor.Client.Common.XQFileStream pfs)
        {
            // Mirrors WriteHashtableItem, but for CQuestMusic values.
            UInt16 nCount = 0;
            if (m_table != null)
            {
                nCount = (UInt16)m_table.Count;
                pfs.WriteUShort(nCount);
                if (nCount > 0)
                {
                    foreach (DictionaryEntry de in m_table)
                    {
                        CQuestMusic stMusic = (CQuestMusic)de.Value;
                        if (stMusic != null)
                        {
                            stMusic.WriteDoc(ref pfs);
                        }
                    }
                }
            }
            else
            {
                pfs.WriteUShort(0);
            }
        }
    }
}
