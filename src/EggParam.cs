/*
 * Carries a role ID, an inviter flag, and the m_CoupleSex and m_CoupleName values.
 */
using PrideLor.Client.Common;

public class EggParam
{
    public uint m_nRoleID;
    public bool m_bIsInviter;
    public Sex_Type m_CoupleSex;
    public string m_CoupleName = string.Empty;
}
