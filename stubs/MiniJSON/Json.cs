// Stand-in for MiniJSON's Json (the MiniJSON script, not available here), handing on to System.Text.Json:
// Deserialize gives Dictionary<string, object>, List<object>, string, long (integers), double (numbers with
// a fraction or exponent), bool or null, and null for malformed input; Serialize writes dictionaries, lists,
// strings, numbers, bools and null, and any other object as the string of its ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>
    /// Converts between JSON text and plain objects through System.Text.Json: Deserialize parses
    /// the text once and ToObject maps each element to dictionaries, lists, strings, long or
    /// double, bools and null, while Serialize streams a value through Write into UTF-8 bytes.
    /// </summary>
    public static class Json
    {
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { AllowTrailingCommas = true };

        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try {
                using (JsonDocument doc = JsonDocument.Parse(json, ReadOptions)) {
                    return ToObject(doc.RootElement);
                }
            } catch (JsonException) {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = ToObject(p.Value);
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(ToObject(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    long whole;
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out whole)) return whole;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream()) {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value) {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case char c:
                    w.WriteStringValue(c.ToString());
                    break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict) {
                        w.WritePropertyName(entry.Key.ToString());
                        Write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IList list:
                    w.WriteStartArray();
                    foreach (object item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                case int or uint or long or sbyte or byte or short or ushort:
                    w.WriteNumberValue(Convert.ToInt64(value));
                    break;
                case ulong ul:
                    w.WriteNumberValue(ul);
                    break;
                case float f:
                    if (float.IsFinite(f)) w.WriteNumberValue(f);
                    else w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
                    break;
                case double d:
                    if (double.IsFinite(d)) w.WriteNumberValue(d);
                    else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                    break;
                case decimal m:
                    w.WriteNumberValue(m);
                    break;
                default:
                    w.WriteStringValue(value.ToString());
                    break;
            }
        }
    }
}
