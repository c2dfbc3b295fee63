// Stand-in for UnityEngine.LayerMask: Unity's built-in layers and the project's "GUI" layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "GUI", 8 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;

            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
