/// <summary>
/// Grades D 1 through SS 6 rise in order; Max equals 7.
/// </summary>
public enum RoomDanceGrade
{
    None = 0,
    D = 1,
    C = 2,
    B = 3,
    A = 4,
    S = 5,
    SS = 6,

    Max
}
