/*
 * Plain text activity record. After the common part it carries a title and a text, which are read
 * and written only when the type is plain text. Its layout matches ProprietaryActivityInfo; only
 * the type checked differs.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// An event that only tells: a title and a text.
    /// </summary>
    public class PlainTextActivityInfo : CActivityCommonInfo
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // For any other type, decoding stops after the base part and the strings keep their
            // earlier values.
            if (CheckSelfActivityType())
            {
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_PlainText;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
            }
        }
    }
}
