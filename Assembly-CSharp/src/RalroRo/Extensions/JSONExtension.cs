/*
 * Wraps Newtonsoft's JsonConvert with one shared settings object. Every ToJson, FromJsonString and
 * FromJsonStringReflection call goes through the resolver that reads the Usage flags of
 * JsonIgnore.
 */
using System;
using System.Reflection;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RalroRo.Extensions
{
    /// <summary>
    /// JSON as LitJson maps it (public fields and properties, lists replaced on reading), leaving out
    /// JsonIgnore members on writing and/or reading as each says.
    /// </summary>
    public static class JSONExtension
    {
        private class IgnoreResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                // The base class builds the property as Newtonsoft normally would; only the ignore
                // flags are changed on it.
                var property = base.CreateProperty(member, memberSerialization);
                var ignore = member.GetCustomAttribute<JsonIgnore>();

                if (ignore != null)
                {
                    // A ShouldSerialize that returns false drops the member from the output.
                    // Clearing Writable leaves it unset on reading. Usage Serializing |
                    // Deserializing does both, and Never changes nothing.
                    if ((ignore.Usage & JsonIgnoreWhen.Serializing) != 0) property.ShouldSerialize = o => false;
                    if ((ignore.Usage & JsonIgnoreWhen.Deserializing) != 0) property.Writable = false;
                }

                return property;
            }
        }

        /// <summary>
        /// Replace makes reading build new collections, rather than add to the ones a constructor
        /// already filled.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new IgnoreResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public static T FromJsonString<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>
        /// For a type known only at run time; the caller casts the object that comes back.
        /// </summary>
        public static object FromJsonStringReflection(Type type, string json)
        {
            return JsonConvert.DeserializeObject(json, type, Settings);
        }
    }
}
