using System;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// Turns the remembered account and password into a line that is not plain text on disk, and
    /// back: the charset bytes mixed with a running key, written as Base64.
    /// </summary>
    public class XQConvert
    {
        private const byte s_nKey = 0x5A;

        public static string Encrypt(string strSrc)
        {
            byte[] data = CommonFunc.GetCharsetEncoding().GetBytes(strSrc ?? string.Empty);
            Mix(data);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// A line that is not Base64 gives an empty string.
        /// </summary>
        public static string Decrypt(string strSrc)
        {
            byte[] data;
            try
            {
                data = Convert.FromBase64String(strSrc ?? string.Empty);
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            Mix(data);
            return CommonFunc.GetCharsetEncoding().GetString(data);
        }

        private static void Mix(byte[] data)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                data[i] ^= (byte)(s_nKey + i);
            }
        }
    }
}
