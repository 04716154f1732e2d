using System.Collections.Generic;

namespace PrideLor.Client.Common.Json
{
    /// <summary>
    /// A node of a parsed JSON text.
    /// </summary>
    public abstract class JsonNode
    {
        public abstract JsonType Type { get; }
    }

    /// <summary>
    /// A JSON object: its members by name, in the order they were read. A missing name gives null.
    /// </summary>
    public class JsonNode_Object : JsonNode
    {
        private Dictionary<string, JsonNode> m_Members = new Dictionary<string, JsonNode>();

        public override JsonType Type { get { return JsonType.Object; } }

        public JsonNode this[string key]
        {
            get
            {
                JsonNode node;
                m_Members.TryGetValue(key, out node);
                return node;
            }
            set { m_Members[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return m_Members.ContainsKey(key);
        }
    }

    public class JsonNode_Array : JsonNode
    {
        private List<JsonNode> m_Items = new List<JsonNode>();

        public override JsonType Type { get { return JsonType.Array; } }

        public int Count { get { return m_Items.Count; } }

        public JsonNode this[int index]
        {
            get { return m_Items[index]; }
        }

        public void Add(JsonNode node)
        {
            m_Items.Add(node);
        }
    }

    /// <summary>
    /// A JSON string, or a number, true, false or null kept as its text.
    /// </summary>
    public class JsonNode_ValueString : JsonNode
    {
        private string m_strValue;
        private JsonType m_Type;

        public JsonNode_ValueString(string value, JsonType type)
        {
            m_strValue = value;
            m_Type = type;
        }

        public override JsonType Type { get { return m_Type; } }

        /// <summary>
        /// Text that is not a whole number gives 0.
        /// </summary>
        public int AsInt()
        {
            int value;
            int.TryParse(m_strValue, out value);
            return value;
        }

        public static implicit operator string(JsonNode_ValueString node)
        {
            return node == null ? null : node.m_strValue;
        }

        public override string ToString()
        {
            return m_strValue;
        }
    }
}
