#region Header
/**
 * ExporterFunc.cs
 *   Delegate type for user-defined exporters. It takes an object of any type and
 *   renders its representation to the given JsonWriter.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// The writer is passed in, so an exporter writes its output rather than returning it.
    /// </summary>
    public delegate void ExporterFunc(object obj, JsonWriter writer);
}
