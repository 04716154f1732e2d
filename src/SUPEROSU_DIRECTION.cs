/// <summary>
/// Eight directions clockwise from UP at 0 to LEFTUP at 7.
/// </summary>
public enum SUPEROSU_DIRECTION
{
    UP = 0,
    RIGHTUP = 1,
    RIGHT = 2,
    RIGHTDOWN = 3,
    DOWN = 4,
    DOWNLEFT = 5,
    LEFT = 6,
    LEFTUP = 7,
}
