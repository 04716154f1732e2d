using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;

/// <summary>
/// The role's couple: its partner, the pair's id, intimacy, title and wedding, as the login data
/// gives them and the couple messages change them.
/// </summary>
public class CoupleData
{
    public static bool m_HasCouple = false;
    public static uint m_pairId = 0;
    public static CoupleInfo m_MyCoupleInfo = new CoupleInfo();

    /// <summary>
    /// The login's "Couple" packet: a bool (has a couple), then pair id, partner id, partner name,
    /// couple date, intimacy, title, married, wedding date, love declaration and the smaller role
    /// id; then the divorce part, which DivorceData reads.
    /// </summary>
    public static void SerializeCoupleData(NetReadBuffer buffer)
    {
        ClearCoupleCache();
        if (buffer == null)
        {
            return;
        }
        if (buffer.GetBool())
        {
            SerializeCoupleInfo(buffer);
        }
        DivorceData.SerializeDivorceData(buffer);
    }

    private static void SerializeCoupleInfo(NetReadBuffer buffer)
    {
        CoupleInfo info = new CoupleInfo();
        uint pairId = buffer.GetUInt();
        info.m_CoupleRoleId = buffer.GetUInt();
        info.m_CoupleName = buffer.GetPerfixString();
        info.m_CoupleDate = buffer.GetUInt();
        info.m_Intimacy = buffer.GetUInt();
        info.m_CoupleTitle = buffer.GetByte();
        info.m_HasMarried = buffer.GetBool();
        info.m_WeddingDate = buffer.GetUInt();
        info.m_LoveDeclaration = buffer.GetPerfixString();
        info.m_nSmallRoleId = buffer.GetUInt();
        BeCouple(info, pairId);
    }

    public static void BeCouple(CoupleInfo info, uint pairId)
    {
        m_HasCouple = true;
        m_pairId = pairId;
        m_MyCoupleInfo = info;
    }

    public static void BeMarried(uint weddingDate)
    {
        m_MyCoupleInfo.m_HasMarried = true;
        m_MyCoupleInfo.m_WeddingDate = weddingDate;
    }

    public static void BeSeparate()
    {
        ClearCoupleCache();
    }

    public static void UpdateIntimacy(uint intimacy)
    {
        m_MyCoupleInfo.m_Intimacy = intimacy;
    }

    public static void UpdateCoupleTitle(byte title, uint intimacy)
    {
        m_MyCoupleInfo.m_CoupleTitle = title;
        m_MyCoupleInfo.m_Intimacy = intimacy;
    }

    public static void UpdateCoupleName(string name)
    {
        m_MyCoupleInfo.m_CoupleName = name;
    }

    /// <summary>
    /// The preset refusal reasons, numbered from 1.
    /// </summary>
    public static string GetRefuseReason(int index)
    {
        return SystemTips.GetTipsContent("Couple_RefuseReason" + index);
    }

    public static void ClearCoupleCache()
    {
        m_HasCouple = false;
        m_pairId = 0;
        m_MyCoupleInfo = new CoupleInfo();
    }
}
