namespace PrideLor.Client.Data
{
    /// <summary>
    /// One medal as MedalData describes it: id, the slot type it is worn in, name and icon.
    /// </summary>
    public class MedalInfo
    {
        public int m_nMedalID;
        public byte m_nType;
        public string m_strName = string.Empty;
        public string m_strIcon = string.Empty;
    }
}
