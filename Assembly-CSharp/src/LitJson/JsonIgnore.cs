/*
 * Marks a field or property that LitJson skips while serializing, deserializing or both, as Usage
 * says.
 */
using System;
namespace LitJson
{
    [AttributeUsage(AttributeTargets.Property |
                    AttributeTargets.Field)]
    public class JsonIgnore : Attribute
    {

        /// <summary>
        /// By default both flags are set, so a bare [JsonIgnore] applies in both directions.
        /// </summary>
        public JsonIgnore(
            JsonIgnoreWhen usage = JsonIgnoreWhen.Serializing
                                 | JsonIgnoreWhen.Deserializing)
        {
            Usage = usage;
        }

        public JsonIgnoreWhen Usage
        {
            get;
            private set;
        }

    }
}
