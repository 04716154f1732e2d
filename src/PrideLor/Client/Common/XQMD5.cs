/*
 * Computes MD5 digests of text, bytes or a file's contents and formats them as lowercase hex. Text
 * is encoded with the charset from CommonFunc, so the same string gives a different digest under
 * another encoding.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// MD5 digests as 32 lowercase hex characters.
    /// </summary>
    public class XQMD5
    {
        public static string getMd5Hash(string strInput)
        {
            // A null input hashes the same as an empty string.
            return GetByteMd5String(CommonFunc.GetCharsetEncoding().GetBytes(strInput ?? string.Empty));
        }

        public static string GetByteMd5String(byte[] data)
        {
            return ToHex(MD5.HashData(data ?? new byte[0]));
        }

        /// <summary>
        /// Returns an empty string when the file cannot be read.
        /// </summary>
        public static string GetFileMd5String(string strFilePath)
        {
            if (!File.Exists(strFilePath))
            {
                return string.Empty;
            }
            using (FileStream fs = File.OpenRead(strFilePath))
            {
                return ToHex(MD5.HashData(fs));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; ++i)
            {
                // "x2" keeps leading zeros, so 16 bytes always give 32 characters.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
