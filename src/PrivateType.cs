/// <summary>
/// Two owners: Other at zero is the default, Me is 1.
/// </summary>
public enum PrivateType
{
    Other = 0,
    Me = 1,
}
