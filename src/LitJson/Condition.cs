#region Header
/**
 * Condition.cs
 *   States checked while writing JSON.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// Internal to LitJson, so it can change without affecting public callers.
    /// </summary>
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
