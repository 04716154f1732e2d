/*
 * Groups a ranking's byte type id, its title and column titles.
 */
using System.Collections.Generic;

public struct RankingParam
{
    public byte m_nTypeId;
    public string m_strTitle;
    public List<string> m_ColTitleNames;
}
