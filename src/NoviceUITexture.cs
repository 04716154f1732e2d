/// <summary>
/// A picture of the novice teaching scene: the texture file and the widget that shows it.
/// </summary>
[System.Serializable]
public class NoviceUITexture
{
    public string m_strTexName = string.Empty;
    public UITexture m_UITexture = null;
}
