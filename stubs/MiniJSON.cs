// Stands in for MiniJSON: Json.Deserialize and Json.Serialize, handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Objects as Dictionary<string, object>, arrays as List<object>, strings, whole numbers as
        // long, other numbers as double, bools, null. Null for null or malformed text (or a key twice).
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (System.Exception e) when (e is JsonException || e is System.ArgumentException)
            {
                return null;
            }
        }

        public static string Serialize(object value) => JsonSerializer.Serialize(value, options);

        static object ToObject(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(ToObject).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long whole) ? (object)whole : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
