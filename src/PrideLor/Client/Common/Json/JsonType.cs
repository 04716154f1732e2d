using System;

namespace PrideLor.Client.Common.Json
{
    /// <summary>
    /// Represents the type of the Json Item.
    /// </summary>
    public enum JsonType
    {
        /// <summary>
        /// Represents a number Json item.
        /// </summary>
        Value_Number,

        /// <summary>
        /// Represents a string Json item.
        /// </summary>
        Value_String,

        /// <summary>
        /// Represents an array Json item.
        /// </summary>
        Array,

        /// <summary>
        /// Represents an object Json item which contains child Json items.
        /// </summary>
        Object
    }

}
