#region Header
/**
 * WrapperFactory.cs
 *   Delegate to create IJsonWrapper instances.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// Takes no arguments, so the factory alone decides which IJsonWrapper to return.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
