/*
 * Keeps a Hashtable and an ordered key list in step. Every write that adds a key appends it to
 * m_KeyList, and Remove and Clear drop keys from it, so Keys, Values and enumeration follow the
 * list's order instead of hash order. Sort reorders only the list and leaves the table untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// A Hashtable whose Keys keep the order the entries were added in, until Sort puts them in
    /// ascending order.
    /// </summary>
    public class XQHashtable : Hashtable
    {
        private List<object> m_KeyList = new List<object>();

        public override void Add(object key, object value)
        {
            // base.Add throws on a duplicate key before the list is touched, so a key never
            // appears in the list twice.
            base.Add(key, value);
            m_KeyList.Add(key);
        }

        public override object this[object key]
        {
            get { return base[key]; }
            set
            {
                // Overwriting an existing key keeps its original place in the order.
                if (!base.ContainsKey(key))
                {
                    m_KeyList.Add(key);
                }
                base[key] = value;
            }
        }

        public override void Remove(object key)
        {
            if (base.ContainsKey(key))
            {
                m_KeyList.Remove(key);
            }
            base.Remove(key);
        }

        public override void Clear()
        {
            base.Clear();
            m_KeyList.Clear();
        }

        public override ICollection Keys
        {
            // A copy is returned, so the table can be changed while walking it.
            get { return m_KeyList.ToArray(); }
        }

        public override ICollection Values
        {
            get { return m_KeyList.ConvertAll(k => base[k]).ToArray(); }
        }

        public override IDictionaryEnumerator GetEnumerator()
        {
            // Entries are copied up front, so later changes to the table do not affect an
            // enumeration already under way.
            List<DictionaryEntry> entries = new List<DictionaryEntry>();
            foreach (object key in m_KeyList)
            {
                entries.Add(new DictionaryEntry(key, base[key]));
            }
            return new Enumerator(entries);
        }

        /// <summary>
        /// Orders the keys ascending; keys must be of one comparable type.
        /// </summary>
        public void Sort()
        {
            // Comparer.Default needs every key to be comparable with every other. Mixing, for
            // example, ints and strings makes the sort throw.
            m_KeyList.Sort(Comparer.Default.Compare);
        }

        private class Enumerator : IDictionaryEnumerator
        {
            private List<DictionaryEntry> m_Entries;
            private int m_nIndex = -1;

            public Enumerator(List<DictionaryEntry> entries)
            {
                m_Entries = entries;
            }

            public DictionaryEntry Entry { get { return m_Entries[m_nIndex]; } }
            public object Key { get { return Entry.Key; } }
            public object Value { get { return Entry.Value; } }
            public object Current { get { return Entry; } }
            /// <summary>
            /// Reading Entry before the first MoveNext or after the last one throws, because the
            /// index is out of range.
            /// </summary>
            public bool MoveNext() { return ++m_nIndex < m_Entries.Count; }
            public void Reset() { m_nIndex = -1; }
        }
    }
}
