/*
 * Adds a title and a content string to the common activity fields for the CD-key reward activity.
 * Both strings are read or written only after the base part, and only when the base activity type
 * equals the CD-key value.
 */
namespace PrideLor.Client.Network.Activity
{
    public class CDKeyActivityInfo : CActivityCommonInfo
    {
        public string m_Title = string.Empty;
        public string m_Content = string.Empty;

        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // A mismatched type leaves m_Title and m_Content at their previous values, which start
            // as empty strings.
            if (CheckSelfActivityType())
            {
                this.m_Title = DataIn.GetPerfixString();
                this.m_Content = DataIn.GetPerfixString();
            }
        }

        public override bool CheckSelfActivityType()
        {
            return this.m_ActivityType == (byte)ECumulativeActivityType.ECumulativeActivityType_CDKeyReward;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutString(this.m_Title);
                DataOut.PutString(this.m_Content);
            }
        }
    }
}
