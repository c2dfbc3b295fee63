// Stand-in for UnityEngine.Resources: assets under the output's Resources/ folder (see AssetLoader);
// a missing path gives null, as in Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return AssetLoader.Load(path);
        }

        /// <summary>
        /// With a component type, a prefab gives its root's component of that type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetLoader.OfType(AssetLoader.Load(path), systemTypeInstance);
        }

        public static Object[] LoadAll(string path)
        {
            return AssetLoader.LoadAll(path).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progressValue = 1 };
        }
    }
}
