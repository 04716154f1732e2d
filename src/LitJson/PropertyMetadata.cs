#region Header
/**
 * PropertyMetadata.cs
 *   Stores information about a property or field.
 **/
#endregion

using System;
using System.Reflection;


namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        /// <summary>
        /// IsField tells whether Info is a field or a property, since MemberInfo covers both.
        /// </summary>
        public Boolean IsField;
        public Type Type;
    }
}
