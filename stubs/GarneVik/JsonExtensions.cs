// Stand-in for GarneVik.Utils: DecodeJson<T> decodes a JSON string through Newtonsoft.Json.
using Newtonsoft.Json;

namespace GarneVik.Utils
{
    public static class JsonExtensions
    {
        public static T DecodeJson<T>(this string json) { return JsonConvert.DeserializeObject<T>(json); }
    }
}
