// Part of the engine stand-in: finds Unity messages (Awake, Update, OnTriggerEnter, ...) by name on
// a script, with any visibility and inherited, and sends them as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// The most derived method of that name with the given parameter count, or null.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            string key = type.FullName + ":" + name + ":" + parameterCount;
            MethodInfo found;

            if (cache.TryGetValue(key, out found))
            {
                return found;
            }

            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;

                        break;
                    }
                }

                if (found != null)
                {
                    break;
                }
            }

            cache[key] = found;

            return found;
        }

        /// <summary>
        /// Sends the message with the given arguments, or with none when the script's method takes
        /// none. An IEnumerator result runs as a coroutine. Exceptions are logged, as Unity does.
        /// </summary>
        internal static bool Send(Object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);

            if (method == null && args.Length > 0)
            {
                method = Find(target.GetType(), name, 0);
                args = new object[0];
            }

            if (method == null)
            {
                return false;
            }

            try
            {
                IEnumerator routine = method.Invoke(target, args) as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;

                if (routine != null && mb != null)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }

            return true;
        }
    }
}
