/*
 * Turns JSON text into a tree of JsonNode objects by recursive descent over one shared position.
 * The position is passed by ref, and each helper advances it past what it consumes. ParseValue
 * chooses object, array, string or bare word from the first non-space character and recurses for
 * nested values. ParseString reads quoted text and unescapes it. Any failure returns null, and
 * that null passes up to Parse, which also rejects text left over after the root value.
 */
using System.Globalization;
using System.Text;

namespace PrideLor.Client.Common.Json
{
    /// <summary>
    /// Parses JSON text into JsonNode objects.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Returns the root node, or null when the text is not well-formed JSON.
        /// </summary>
        public static JsonNode Parse(string text)
        {
            if (text == null)
            {
                return null;
            }
            int pos = 0;
            JsonNode node = ParseValue(text, ref pos);
            SkipSpace(text, ref pos);
            // Anything other than whitespace after the root value makes the whole text fail. For
            // "[1] x", pos stops at 4 of 5, so the result is null.
            return pos == text.Length ? node : null;
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
        }

        private static JsonNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            // Empty or all-space input reaches this point and gives null.
            if (pos >= s.Length)
            {
                return null;
            }
            char c = s[pos];
            if (c == '{')
            {
                JsonNode_Object obj = new JsonNode_Object();
                pos++;
                SkipSpace(s, ref pos);
                // An empty object is handled before the loop, because the loop expects a key
                // first.
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                while (true)
                {
                    SkipSpace(s, ref pos);
                    string key = ParseString(s, ref pos);
                    SkipSpace(s, ref pos);
                    // Keys must be quoted strings. A bare key or a missing colon fails the whole
                    // object.
                    if (key == null || pos >= s.Length || s[pos] != ':')
                    {
                        return null;
                    }
                    pos++;
                    JsonNode value = ParseValue(s, ref pos);
                    if (value == null)
                    {
                        return null;
                    }
                    // A repeated key overwrites the earlier value, so the last one wins.
                    obj[key] = value;
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    if (pos < s.Length && s[pos] == '}')
                    {
                        pos++;
                        return obj;
                    }
                    // Anything other than a comma or a closing brace fails, including the end of
                    // the text. A trailing comma fails too, because the next pass finds no key.
                    return null;
                }
            }
            if (c == '[')
            {
                JsonNode_Array arr = new JsonNode_Array();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                while (true)
                {
                    // A trailing comma as in "[1,]" fails here, because ']' does not start a value
                    // and yields an empty word.
                    JsonNode value = ParseValue(s, ref pos);
                    if (value == null)
                    {
                        return null;
                    }
                    arr.Add(value);
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    if (pos < s.Length && s[pos] == ']')
                    {
                        pos++;
                        return arr;
                    }
                    return null;
                }
            }
            if (c == '"')
            {
                string str = ParseString(s, ref pos);
                return str == null ? null : new JsonNode_ValueString(str, JsonType.Value_String);
            }
            // Anything else is read as a bare word made of letters, digits, signs and dots, such
            // as "-1.5e3", up to the next comma, bracket or space.
            int start = pos;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
            {
                pos++;
            }
            string word = s.Substring(start, pos - start);
            double number;
            // The word is kept as its own text, not converted. true, false and null are accepted,
            // along with anything double.TryParse reads under the invariant culture, where '.' is
            // always the decimal point.
            if (word == "true" || word == "false" || word == "null"
                || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return new JsonNode_ValueString(word, JsonType.Value_Number);
            }
            // An empty word, which comes from an unexpected character, fails here.
            return null;
        }

        private static string ParseString(string s, ref int pos)
        {
            if (pos >= s.Length || s[pos] != '"')
            {
                return null;
            }
            // The opening quote is consumed here and the closing one on return, which leaves pos
            // just past the string.
            pos++;
            StringBuilder sb = new StringBuilder();
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                // A backslash as the last character leaves the string unfinished.
                if (pos >= s.Length)
                {
                    return null;
                }
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length)
                        {
                            return null;
                        }
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    // Any other escaped character is kept as itself, which covers \", \\ and \/.
                    default: sb.Append(e); break;
                }
            }
            // Text that ends before the closing quote fails.
            return null;
        }
    }
}
