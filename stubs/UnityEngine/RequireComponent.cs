// Stand-in for UnityEngine.RequireComponent: metadata only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is not kept.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
