/*
 * Reads a table of transform animation entries, each a transform id paired with a woman and a man
 * animation name, and looks them up by id. CTransformAniMgr.LoadTransformAniInfo reads a ushort
 * count and then that many records, replacing any earlier table, and closes the stream.
 * GetTransAniById returns null for an unknown id.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.PlayerMotion
{
    public class CTransformAni
    {
        public CTransformAni()
        {
        }

        public int TransformId { get; set; }
        public string WomanAniName { get; set; }
        public string ManAniName { get; set; }

        /// <summary>
        /// Reads an int id and then two strings, in the order the file stores them; always returns
        /// true.
        /// </summary>
        public bool Load(ref XQFileStream file)
        {
            TransformId     = file.ReadInt();
            WomanAniName    = file.ReadString();
            ManAniName      = file.ReadString();
            return true;
        }
    }


    public class CTransformAniMgr
    {
        private Dictionary<int, CTransformAni> m_TransformAniDic = new Dictionary<int, CTransformAni>();
        public CTransformAniMgr()
        {
        }

        public bool LoadTransformAniInfo(XQFileStream file)
        {
            // A null or closed stream returns false and is left unclosed.
            if (file!=null && file.IsOpen())
            {
                // Get the number of the transform ANI 
                ushort count = file.ReadUShort();
                m_TransformAniDic.Clear();
                CTransformAni transAni = null;
                for (int i = 0; i < count; i++)
                {
                    transAni = new CTransformAni();
                    transAni.Load(ref file);
                    // A repeated transform id makes Dictionary.Add throw, which leaves the table
                    // partly filled and the stream open.
                    m_TransformAniDic.Add(transAni.TransformId, transAni);
                }

                file.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get transform ANI info by transform id
        /// </summary>
        public CTransformAni GetTransAniById(int transformId)
        {
            if (m_TransformAniDic!=null && m_TransformAniDic.ContainsKey(transformId))
            {
                return m_TransformAniDic[transformId];
            }
            else
            {
                return null;
            }
        }
        
    }
}
