using System;
using System.IO;
using UnityEngine;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// The binary reader and writer of the static data files: little-endian integers, a bool as one
    /// byte, strings as a ushort byte length followed by the charset bytes. A file is read whole
    /// when opened; a file opened to be overwritten is kept in memory until Save.
    /// </summary>
    public class XQFileStream
    {
        private byte[] m_Data = null;
        private int m_nPos = 0;
        private MemoryStream m_WriteStream = null;
        private string m_strPath = string.Empty;
        private bool m_bPastEnd = false;

        public bool Open(string strPath)
        {
            Close();
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
            {
                return false;
            }
            m_Data = File.ReadAllBytes(strPath);
            m_strPath = strPath;
            return true;
        }

        /// <summary>
        /// Reads from data already in memory, such as a table the server sends.
        /// </summary>
        public bool Open(byte[] data)
        {
            Close();
            if (data == null)
            {
                return false;
            }
            m_Data = data;
            m_strPath = "<memory>";
            return true;
        }

        public bool OpenOverWrite(string strPath)
        {
            Close();
            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }
            m_WriteStream = new MemoryStream();
            m_strPath = strPath;
            return true;
        }

        public bool IsOpen()
        {
            return m_Data != null || m_WriteStream != null;
        }

        /// <summary>
        /// Writes what was written since OpenOverWrite to the file, replacing it.
        /// </summary>
        public void Save()
        {
            if (m_WriteStream != null)
            {
                File.WriteAllBytes(m_strPath, m_WriteStream.ToArray());
            }
        }

        public void Close()
        {
            m_Data = null;
            m_nPos = 0;
            m_WriteStream = null;
            m_bPastEnd = false;
        }

        // Hands out the next n bytes; past the end it reports the file once and gives zeros.
        private bool Take(int n)
        {
            if (m_Data != null && m_nPos + n <= m_Data.Length)
            {
                m_nPos += n;
                return true;
            }
            if (!m_bPastEnd)
            {
                m_bPastEnd = true;
                Debug.LogError("XQFileStream read past the end of " + m_strPath);
            }
            return false;
        }

        public byte ReadByte()
        {
            return Take(1) ? m_Data[m_nPos - 1] : (byte)0;
        }

        public void ReadByte(ref byte value)
        {
            value = ReadByte();
        }

        public bool ReadBoolEx()
        {
            return ReadByte() != 0;
        }

        public void ReadBool(ref bool value)
        {
            value = ReadBoolEx();
        }

        public short ReadShort()
        {
            return Take(2) ? BitConverter.ToInt16(m_Data, m_nPos - 2) : (short)0;
        }

        public void ReadShort(ref short value)
        {
            value = ReadShort();
        }

        public ushort ReadUShort()
        {
            return Take(2) ? BitConverter.ToUInt16(m_Data, m_nPos - 2) : (ushort)0;
        }

        public void ReadUShort(ref ushort value)
        {
            value = ReadUShort();
        }

        public int ReadInt()
        {
            return Take(4) ? BitConverter.ToInt32(m_Data, m_nPos - 4) : 0;
        }

        public void ReadInt(ref int value)
        {
            value = ReadInt();
        }

        public uint ReadUInt()
        {
            return Take(4) ? BitConverter.ToUInt32(m_Data, m_nPos - 4) : 0u;
        }

        public void ReadUInt(ref uint value)
        {
            value = ReadUInt();
        }

        public float ReadFloat()
        {
            return Take(4) ? BitConverter.ToSingle(m_Data, m_nPos - 4) : 0f;
        }

        /// <summary>
        /// Reads nLen bytes as charset text; the caller has read the length itself.
        /// </summary>
        public void ReadString(ref string value, ushort nLen)
        {
            value = Take(nLen) ? CommonFunc.GetCharsetEncoding().GetString(m_Data, m_nPos - nLen, nLen).TrimEnd('\0') : string.Empty;
        }

        public void ReadString2(ref string value, ushort nLen)
        {
            ReadString(ref value, nLen);
        }

        /// <summary>
        /// Reads a ushort length and then that many bytes of text: what WriteString2 writes.
        /// </summary>
        public string ReadString()
        {
            string value = string.Empty;
            ReadString(ref value, ReadUShort());
            return value;
        }

        private void Write(byte[] bytes)
        {
            if (m_WriteStream != null)
            {
                m_WriteStream.Write(bytes, 0, bytes.Length);
            }
        }

        public void WriteByte(byte value)
        {
            Write(new byte[] { value });
        }

        public void WriteBool(bool value)
        {
            WriteByte(value ? (byte)1 : (byte)0);
        }

        public void WriteShort(short value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public void WriteUShort(ushort value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public void WriteInt(int value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public void WriteUInt(uint value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public void WriteString2(string value)
        {
            byte[] bytes = CommonFunc.GetCharsetEncoding().GetBytes(value ?? string.Empty);
            WriteUShort((ushort)bytes.Length);
            Write(bytes);
        }
    }
}
