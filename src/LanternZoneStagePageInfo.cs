using System.Collections.Generic;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// One page of a lantern zone's stage map: the stages shown on it, in order
/// (LanternData.GetLanternStagePageList fills it, LanternZone_StagePageItem shows it).
/// </summary>
public class LanternZoneStagePageInfo
{
	public List<LanternZoneStageBriefInfo> m_PageStageList = new List<LanternZoneStageBriefInfo>();
}
