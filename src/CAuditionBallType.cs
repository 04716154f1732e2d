/// <summary>
/// The digit of an audition round note: 1 up, 2 down, 3 left, 4 right, 5 the end of the arrows;
/// anything else is an empty slot.
/// </summary>
public class CAuditionBallType
{
    public static AuditionBallType GetBallType(int k)
    {
        if (k > (int)AuditionBallType.None && k <= (int)AuditionBallType.End)
        {
            return (AuditionBallType)k;
        }
        return AuditionBallType.None;
    }

    public static bool IsValid(AuditionBallType ball)
    {
        return ball > AuditionBallType.None && ball < AuditionBallType.End;
    }
}
