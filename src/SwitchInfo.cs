/// <summary>
/// Holds the source and target UIFlag of a UI switch, set only in the constructor.
/// </summary>
public class SwitchInfo 
{
	private UIFlag m_SwitchFrom;
	private UIFlag m_SwitchTo;

	public SwitchInfo(UIFlag switchFrom, UIFlag switchTo)
	{
		m_SwitchFrom = switchFrom;
		m_SwitchTo = switchTo;
	}

	public UIFlag From
	{
		get
		{
			return m_SwitchFrom;
		}
	}

	public UIFlag To
	{
		get
		{
			return m_SwitchTo;
		}
	}
}
