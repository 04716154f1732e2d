/// <summary>
/// Whether the extra experience activity is on.
/// </summary>
public class ExtraExpData
{
    public static bool m_ExtraExpOpen = false;
}
