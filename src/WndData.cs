/// <summary>
/// What UIMgr hands a window when it shows it: the caller's parameter as ExData.
/// </summary>
public class WndData
{
    public object ExData = null;

    public WndData(object exData)
    {
        ExData = exData;
    }
}
