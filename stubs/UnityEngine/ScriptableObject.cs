// Stand-in for UnityEngine.ScriptableObject: a data object that gets Awake when created.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);

            so.name = string.Empty;
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");

            return so;
        }
    }
}
