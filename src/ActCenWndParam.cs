/// <summary>
/// What opens UI_ActivityCenter: the screen it was opened from and the event type to show first.
/// </summary>
public class ActCenWndParam
{
	public UIFlag m_UiId = UIFlag.UI_Activity;
	public byte m_ActType = 0;
}
