using System;
using System.Text;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// Growing byte buffer a message encodes itself into. Numbers are little-endian; a string is a
    /// ushort byte count followed by its UTF-8 bytes; a byte block is an int count and the bytes.
    /// </summary>
    public class NetWriteBuffer
    {
        private byte[] m_Buffer;
        private int m_nLength = 0;

        public NetWriteBuffer()
            : this(256)
        {
        }

        public NetWriteBuffer(int nCapacity)
        {
            m_Buffer = new byte[Math.Max(nCapacity, 16)];
        }

        /// <summary>
        /// Bytes written so far.
        /// </summary>
        public int Length
        {
            get { return m_nLength; }
        }

        /// <summary>
        /// A copy of the bytes written so far.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] bytes = new byte[m_nLength];
            Buffer.BlockCopy(m_Buffer, 0, bytes, 0, m_nLength);
            return bytes;
        }

        private void Reserve(int nCount)
        {
            if (m_nLength + nCount > m_Buffer.Length)
            {
                byte[] newBuffer = new byte[Math.Max(m_Buffer.Length * 2, m_nLength + nCount)];
                Buffer.BlockCopy(m_Buffer, 0, newBuffer, 0, m_nLength);
                m_Buffer = newBuffer;
            }
        }

        private void PutNumber(ulong nValue, int nSize)
        {
            Reserve(nSize);
            for (int i = 0; i < nSize; ++i)
            {
                m_Buffer[m_nLength++] = (byte)(nValue >> (8 * i));
            }
        }

        public void PutByte(byte nValue)
        {
            PutNumber(nValue, 1);
        }

        public void PutBool(bool bValue)
        {
            PutNumber(bValue ? 1UL : 0UL, 1);
        }

        public void PutShort(short nValue)
        {
            PutNumber((ushort)nValue, 2);
        }

        public void PutUShort(ushort nValue)
        {
            PutNumber(nValue, 2);
        }

        public void PutInt(int nValue)
        {
            PutNumber((uint)nValue, 4);
        }

        public void PutUInt(uint nValue)
        {
            PutNumber(nValue, 4);
        }

        public void PutInt64(long nValue)
        {
            PutNumber((ulong)nValue, 8);
        }

        public void PutFloat(float fValue)
        {
            PutNumber((uint)BitConverter.SingleToInt32Bits(fValue), 4);
        }

        /// <summary>
        /// The string as read back by NetReadBuffer.GetPerfixString; null goes as empty.
        /// </summary>
        public void PutString(string strValue)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(strValue ?? string.Empty);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new ArgumentException("string too long for its ushort prefix");
            }
            PutUShort((ushort)bytes.Length);
            PutBytes(bytes);
        }

        /// <summary>
        /// A byte block as read back by NetReadBuffer.GetFixLenBytes; null goes as an empty block.
        /// </summary>
        public void PutFixLenBytes(byte[] bytes)
        {
            int nCount = bytes == null ? 0 : bytes.Length;
            PutInt(nCount);
            if (nCount > 0)
            {
                PutBytes(bytes);
            }
        }

        /// <summary>
        /// UTF-8 text with no prefix: it runs to the end of the message (NetReadBuffer.GetUTF8String).
        /// </summary>
        public void PutUTF8String(string strValue)
        {
            PutBytes(Encoding.UTF8.GetBytes(strValue ?? string.Empty));
        }

        private void PutBytes(byte[] bytes)
        {
            Reserve(bytes.Length);
            Buffer.BlockCopy(bytes, 0, m_Buffer, m_nLength, bytes.Length);
            m_nLength += bytes.Length;
        }
    }
}
