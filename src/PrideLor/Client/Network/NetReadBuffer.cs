using System;
using System.Text;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// Reads what NetWriteBuffer wrote, in the same order and widths. Reading stops at the max data
    /// position (the whole array unless set lower); reading past it throws.
    /// </summary>
    public class NetReadBuffer
    {
        private byte[] m_Buffer;
        private int m_nPos = 0;
        private int m_nMaxDataPos;

        public NetReadBuffer(byte[] buffer)
        {
            m_Buffer = buffer ?? new byte[0];
            m_nMaxDataPos = m_Buffer.Length;
        }

        public int getMaxBufferLen()
        {
            return m_Buffer.Length;
        }

        /// <summary>
        /// The whole underlying array (what a message that carries this buffer writes back).
        /// </summary>
        public byte[] getBuffer()
        {
            return m_Buffer;
        }

        public void setMaxDataPostion(int nPos)
        {
            m_nMaxDataPos = Math.Min(Math.Max(nPos, 0), m_Buffer.Length);
        }

        /// <summary>
        /// Bytes left before the max data position.
        /// </summary>
        public int Remain
        {
            get { return m_nMaxDataPos - m_nPos; }
        }

        private ulong GetNumber(int nSize)
        {
            Need(nSize);
            ulong nValue = 0;
            for (int i = 0; i < nSize; ++i)
            {
                nValue |= (ulong)m_Buffer[m_nPos++] << (8 * i);
            }
            return nValue;
        }

        private void Need(int nSize)
        {
            if (nSize < 0 || m_nPos + nSize > m_nMaxDataPos)
            {
                throw new IndexOutOfRangeException("NetReadBuffer: read past the end of the data");
            }
        }

        public byte GetByte()
        {
            return (byte)GetNumber(1);
        }

        public bool GetBool()
        {
            return GetNumber(1) != 0;
        }

        public short GetShort()
        {
            return (short)GetNumber(2);
        }

        public ushort GetUShort()
        {
            return (ushort)GetNumber(2);
        }

        public int GetInt()
        {
            return (int)GetNumber(4);
        }

        public uint GetUInt()
        {
            return (uint)GetNumber(4);
        }

        public long GetInt64()
        {
            return (long)GetNumber(8);
        }

        public float GetFloat()
        {
            return BitConverter.Int32BitsToSingle((int)GetNumber(4));
        }

        /// <summary>
        /// A ushort byte count, then that many UTF-8 bytes.
        /// </summary>
        public string GetPerfixString()
        {
            int nCount = GetUShort();
            Need(nCount);
            string strValue = Encoding.UTF8.GetString(m_Buffer, m_nPos, nCount);
            m_nPos += nCount;
            return strValue;
        }

        /// <summary>
        /// An int byte count, then the bytes; an empty block gives null.
        /// </summary>
        public byte[] GetFixLenBytes()
        {
            int nCount = GetInt();
            Need(nCount);
            if (nCount == 0)
            {
                return null;
            }
            byte[] bytes = new byte[nCount];
            Buffer.BlockCopy(m_Buffer, m_nPos, bytes, 0, nCount);
            m_nPos += nCount;
            return bytes;
        }

        /// <summary>
        /// The rest of the data as UTF-8 text.
        /// </summary>
        public string GetUTF8String()
        {
            string strValue = Encoding.UTF8.GetString(m_Buffer, m_nPos, Remain);
            m_nPos = m_nMaxDataPos;
            return strValue;
        }
    }
}
