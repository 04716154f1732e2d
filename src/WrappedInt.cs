/// <summary>
/// An int kept masked in memory, so the marks of a match cannot be found and changed by
/// scanning memory for their plain value.
/// </summary>
public class WrappedInt
{
    private static System.Random s_Random = new System.Random();
    private int m_nMask;
    private int m_nStore;

    public WrappedInt()
    {
        m_nMask = s_Random.Next();
        m_nStore = m_nMask;
    }

    public int Value
    {
        get { return m_nStore ^ m_nMask; }
        set { m_nStore = value ^ m_nMask; }
    }

    public WrappedInt Clone()
    {
        WrappedInt copy = new WrappedInt();
        copy.Value = Value;
        return copy;
    }
}
