using System;

namespace RalroRo.Attributes
{
    /// <summary>
    /// How a RalroRoSingleton is made: kept across scene loads, and/or instantiated from the
    /// Resources prefab named after its type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RalroRoSingletonAttribute : Attribute
    {
        public bool DontDestroyOnLoad { get; set; }

        public bool LoadFromPrefab { get; set; }
    }
}
