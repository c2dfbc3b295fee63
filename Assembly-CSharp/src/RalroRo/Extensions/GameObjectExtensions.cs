using System;
using UnityEngine;

namespace RalroRo.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The number of ancestors in the hierarchy: 0 for a root.
        /// </summary>
        public static int Depth(this GameObject go)
        {
            var depth = 0;

            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                depth++;
            }

            return depth;
        }

        /// <summary>
        /// The nearest ancestor that has a component of the type, or null.
        /// </summary>
        public static GameObject FindParentOfType(this GameObject go, Type type)
        {
            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent(type) != null)
                {
                    return t.gameObject;
                }
            }

            return null;
        }
    }
}
