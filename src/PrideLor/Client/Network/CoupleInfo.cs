namespace PrideLor.Client.Network
{
    /// <summary>
    /// The main player's partner and their couple's state.
    /// </summary>
    public class CoupleInfo
    {
        public uint m_CoupleRoleId;
        public string m_CoupleName = string.Empty;
        public uint m_CoupleDate;
        public uint m_Intimacy;
        public byte m_CoupleTitle;
        public bool m_HasMarried;
        public uint m_WeddingDate;
        public string m_LoveDeclaration = string.Empty;
        public uint m_nSmallRoleId;
    }
}
