using System.Collections.Generic;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// A table of records that read themselves: a ushort count, then the records, kept by ID in
    /// file order. A repeated ID is logged and the later record skipped.
    /// </summary>
    public class StaticDataTable<T> where T : IStaticDataBase, new()
    {
        private Dictionary<uint, T> m_Records = new Dictionary<uint, T>();
        private List<T> m_List = new List<T>();

        public List<T> List { get { return m_List; } }

        public bool Load(XQFileStream file, string strName)
        {
            m_Records.Clear();
            m_List.Clear();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                T record = new T();
                if (!record.Load(file))
                {
                    Debug.LogError(strName + ": record " + i + " failed to load");
                    return false;
                }
                if (m_Records.ContainsKey(record.ID))
                {
                    Debug.LogError(strName + ": repeated id " + record.ID);
                    continue;
                }
                m_Records.Add(record.ID, record);
                m_List.Add(record);
            }
            return true;
        }

        /// <summary>
        /// Adds the record, or puts it in the place of the one with its ID.
        /// </summary>
        public void Set(T record)
        {
            T old;
            if (m_Records.TryGetValue(record.ID, out old))
            {
                m_List[m_List.IndexOf(old)] = record;
            }
            else
            {
                m_List.Add(record);
            }
            m_Records[record.ID] = record;
        }

        public T Get(uint id)
        {
            T record;
            m_Records.TryGetValue(id, out record);
            return record;
        }
    }
}
