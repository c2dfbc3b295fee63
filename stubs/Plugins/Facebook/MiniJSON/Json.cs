// Stand-in for the Facebook SDK's bundled MiniJSON: hands the parsing on to Newtonsoft.Json and
// returns MiniJSON's shapes (Dictionary<string, object>, List<object>, long, double, string, bool).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return Convert(JToken.Parse(json));
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array:
                    return token.Select(Convert).ToList();
                case JTokenType.Null:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
