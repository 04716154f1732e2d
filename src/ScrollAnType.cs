/// <summary>
/// None is -1, so Default at zero is the type's default value.
/// </summary>
public enum ScrollAnType
{
    None = -1,
    Default = 0,
    Admin = 1,
    Player = 2,
}
