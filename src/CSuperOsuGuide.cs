/// <summary>
/// The hint a super osu note shows before its beat; it plays as the osu hints do.
/// </summary>
public class CSuperOsuGuide : COsuGuide
{
}
