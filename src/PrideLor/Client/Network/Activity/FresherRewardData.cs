namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// The fresher reward block of the all-activities reply: the common header only.
    /// </summary>
    public class FresherRewardData : CActivityCommonInfo
    {
        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_Fresher;
        }
    }
}
