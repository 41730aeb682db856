// Stand-in for Unity IAP (UnityEngine.Purchasing.MiniJson): decodes JSON into dictionaries, lists,
// strings, numbers and booleans, on System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        /// <summary>
        /// Null or malformed JSON throws here, where MiniJson returns null or a partial result.
        /// </summary>
        public static object JsonDecode(string json)
        {
            return Decode(JsonDocument.Parse(json).RootElement);
        }

        private static object Decode(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Decode(p.Value));
                case JsonValueKind.Array: return element.EnumerateArray().Select(Decode).ToList();
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt64(out long whole) ? whole : (object)element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
