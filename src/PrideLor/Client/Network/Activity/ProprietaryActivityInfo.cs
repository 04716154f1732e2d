/*
 * Proprietary activity record with the same title-and-text layout as PlainTextActivityInfo. It
 * reads or writes the two strings only when m_ActivityType is the proprietary type.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// A platform-only event: a title and a text.
    /// </summary>
    public class ProprietaryActivityInfo : CActivityCommonInfo
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            if (CheckSelfActivityType())
            {
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_Proprietary;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            // Encoding skips both strings for other types, mirroring doDecode so the two sides
            // stay in step.
            if (CheckSelfActivityType())
            {
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
            }
        }
    }
}
