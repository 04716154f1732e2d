// Stand-in for the MiniJSON script: jsonEncode writes dictionaries, lists, strings, numbers, booleans
// and null as JSON text, and answers null for a value it cannot write.
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Writes a value as JSON text, recursing through dictionaries (with each key written as its
/// ToString), lists, strings, chars and booleans. Any other IConvertible except DateTime is written
/// as a double in invariant round-trip form. Any other value makes the whole call return null.
/// </summary>
public class MiniJSON
{
	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		return SerializeValue(json, builder) ? builder.ToString() : null;
	}

	static bool SerializeValue(object value, StringBuilder builder)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string || value is char)
		{
			SerializeString(value.ToString(), builder);
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			IDictionary dict = (IDictionary)value;
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in dict)
			{
				if (!first) builder.Append(',');
				first = false;
				SerializeString(e.Key.ToString(), builder);
				builder.Append(':');
				if (!SerializeValue(e.Value, builder)) return false;
			}
			builder.Append('}');
		}
		else if (value is IList)
		{
			builder.Append('[');
			bool first = true;
			foreach (object o in (IList)value)
			{
				if (!first) builder.Append(',');
				first = false;
				if (!SerializeValue(o, builder)) return false;
			}
			builder.Append(']');
		}
		else if (value is System.IConvertible && !(value is System.DateTime))
		{
			builder.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			return false;
		}
		return true;
	}

	static void SerializeString(string s, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
					else builder.Append(c);
					break;
			}
		}
		builder.Append('"');
	}
}
