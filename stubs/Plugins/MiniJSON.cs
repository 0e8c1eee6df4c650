// Stand-in for Facebook's MiniJSON: Json.Deserialize/Serialize handed on to System.Text.Json (objects as Dictionary<string,object>, arrays as List<object>, whole numbers as long, other numbers as double).
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (null == json)
                return null;

            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return _ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike MiniJSON, which writes dictionaries, lists and primitives itself and writes any
        /// other object as the string from its ToString, this hands the object to System.Text.Json,
        /// which writes such objects as their public properties.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        private static object _ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        foreach (JsonProperty p in e.EnumerateObject())
                            dic[p.Name] = _ToObject(p.Value);
                        return dic;
                    }
                case JsonValueKind.Array:
                    {
                        List<object> list = new List<object>();
                        foreach (JsonElement item in e.EnumerateArray())
                            list.Add(_ToObject(item));
                        return list;
                    }
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    {
                        long l;
                        if (e.TryGetInt64(out l))
                            return l;
                        return e.GetDouble();
                    }
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
