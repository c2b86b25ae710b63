// Stand-in for the Adjust Unity SDK's AdjustUtils: the keys and JSON helpers the session success/failure classes use.
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

namespace com.adjust.sdk
{
    public static class AdjustUtils
    {
        public const string KeyAdid = "adid";
        public const string KeyMessage = "message";
        public const string KeyTimestamp = "timestamp";
        public const string KeyWillRetry = "willRetry";
        public const string KeyJsonResponse = "jsonResponse";

        public static string TryGetValue(Dictionary<string, string> dictionary, string key)
        {
            string value;
            return dictionary != null && key != null && dictionary.TryGetValue(key, out value) ? value : null;
        }

        public static string GetJsonString(JSONNode node, string key)
        {
            if (node == null) return null;
            JSONNode value = node[key];
            return value == null ? null : value.Value;
        }

        // Objects become nested dictionaries, arrays lists, everything else its text.
        public static void WriteJsonResponseDictionary(JSONClass jsonObject, Dictionary<string, object> output)
        {
            if (jsonObject == null) return;
            foreach (KeyValuePair<string, JSONNode> pair in jsonObject)
                output[pair.Key] = ToObject(pair.Value);
        }

        public static string GetJsonResponseCompact(Dictionary<string, object> dictionary)
        {
            if (dictionary == null) return "";
            var sb = new StringBuilder();
            Write(sb, dictionary);
            return sb.ToString();
        }

        static object ToObject(JSONNode node)
        {
            if (node == null) return null;
            if (node.AsObject != null)
            {
                var nested = new Dictionary<string, object>();
                WriteJsonResponseDictionary(node.AsObject, nested);
                return nested;
            }
            if (node.AsArray != null)
            {
                var list = new List<object>();
                foreach (JSONNode item in node.AsArray) list.Add(ToObject(item));
                return list;
            }
            return node.Value;
        }

        static void Write(StringBuilder sb, object value)
        {
            var dictionary = value as Dictionary<string, object>;
            var list = value as List<object>;
            if (dictionary != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (var pair in dictionary)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(new JSONData(pair.Key).ToString()).Append(':');
                    Write(sb, pair.Value);
                }
                sb.Append('}');
            }
            else if (list != null)
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    Write(sb, list[i]);
                }
                sb.Append(']');
            }
            else if (value == null) sb.Append("null");
            else sb.Append(new JSONData(value.ToString()).ToString());
        }
    }
}
