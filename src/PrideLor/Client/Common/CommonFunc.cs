using System;
using System.Collections.Generic;
using System.Text;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// Text encoding and time helpers shared by the screens and the file readers.
    /// </summary>
    public class CommonFunc
    {
        // The charset every text file, string table and chat text of the game uses.
        private const string s_strCharset = "UTF-8";

        public static string GetCharsetType()
        {
            return s_strCharset;
        }

        public static Encoding GetCharsetEncoding()
        {
            return Encoding.GetEncoding(s_strCharset);
        }

        /// <summary>
        /// Splits the text into its characters and returns each one encoded, so a caller can count
        /// the bytes of every character (a surrogate pair stays one character).
        /// </summary>
        public static List<byte[]> GetString2Bytes(string strText, Encoding encoding)
        {
            List<byte[]> list = new List<byte[]>();
            if (string.IsNullOrEmpty(strText))
            {
                return list;
            }
            for (int i = 0; i < strText.Length; ++i)
            {
                int nLen = char.IsHighSurrogate(strText[i]) && i + 1 < strText.Length ? 2 : 1;
                list.Add(encoding.GetBytes(strText.Substring(i, nLen)));
                i += nLen - 1;
            }
            return list;
        }

        /// <summary>
        /// Seconds since 1970-01-01 as the game's local time, seven hours ahead: the same
        /// conversion as GlobalFunc's.
        /// </summary>
        public static DateTime GetDateTimeByInt32From1970(int nConvertTime)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0) + new TimeSpan(0, 0, nConvertTime) + new TimeSpan(7, 0, 0);
        }
    }
}
