#region Header
/**
 * ImporterFunc.cs
 *   Delegate type for user-defined importers. It takes an input object and
 *   returns the converted value.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// Takes and returns object, so callers must cast the result to the target type.
    /// </summary>
    public delegate object ImporterFunc(object input);
}
