// Stand-in for OpenIAB's JSON helper (OnePF.JSON); the parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace OnePF
{
    /// <summary>A JSON object: its fields hold numbers (double), strings, bools, JSON objects and lists.</summary>
    public class JSON
    {
        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public JSON() { }
        public JSON(string text) : this(JsonDocument.Parse(text).RootElement) { }

        JSON(JsonElement element)
        {
            foreach (JsonProperty p in element.EnumerateObject()) fields[p.Name] = Value(p.Value);
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return new JSON(e);
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public int ToInt(string key) { return (int)ToFloat(key); }
        public float ToFloat(string key) { return System.Convert.ToSingle(fields[key], CultureInfo.InvariantCulture); }
        public string ToString(string key) { return System.Convert.ToString(fields[key], CultureInfo.InvariantCulture); }

        /// <summary>The list under key, as ints or as JSON objects.</summary>
        public T[] ToArray<T>(string key)
        {
            List<object> list = (List<object>)fields[key];
            return list.Select(v => v is double ? (T)(object)System.Convert.ToInt32(v) : (T)v).ToArray();
        }
    }
}
