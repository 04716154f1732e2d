using System;

namespace PrideLor.Client.Data.Tips
{
    /// <summary>
    /// Gives a tip's text with its arguments put in: {1}, {2}, … in the text take the arguments
    /// after the first, which callers leave empty so that the numbering starts at 1.
    /// </summary>
    public class SystemTips
    {
        public static string GetTipsContent(string strKey, params string[] args)
        {
            string strTip = SystemTipsMgr.GetSysTip(strKey);
            if (args == null || args.Length == 0)
            {
                return strTip;
            }
            try
            {
                return string.Format(strTip, args);
            }
            catch (FormatException)
            {
                return strTip;
            }
        }
    }
}
