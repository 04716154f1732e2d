/*
 * Studio share activity record. After the common activity fields it carries an open flag and a
 * CStudioShareActivity, but only when the activity type is studio share; for any other type
 * nothing past the base part is read or written.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// The studio share activity: whether it is open, and its texts and tiers.
    /// </summary>
    public class CStudioShareActivityInfo : CActivityCommonInfo
    {
        public bool m_ActivityOpen = false;
        public CStudioShareActivity m_StudioShareInfo = new CStudioShareActivity();

        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // Checked after base.doDecode, so the test sees whatever type the base part left in
            // m_ActivityType.
            if (CheckSelfActivityType())
            {
                m_ActivityOpen = DataIn.GetBool();
                m_StudioShareInfo.doDecode(DataIn);
            }
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutBool(m_ActivityOpen);
                m_StudioShareInfo.doEncode(DataOut);
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_StudioShare;
        }
    }
}
