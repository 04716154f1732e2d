/// <summary>
/// The kind of a heart beat round (HeartBeatRoundInfo.m_RoundType): a drum (taigu) round or a
/// classic one.
/// </summary>
public class enCHeartBeatType
{
    public const byte enTaigu = 1;
    public const byte enTranditional = 2;
}
