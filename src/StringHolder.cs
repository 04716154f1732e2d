/// <summary>
/// An asset that holds a list of names (the bone names a body part binds to).
/// </summary>
public class StringHolder : UnityEngine.Object
{
    public string[] content;
}
