// Stand-in for the Unity Test Tools' ActionBase: reads the value at thisPropertyPath on go and
// compares it. A path is a chain of public fields and properties, each step after a GameObject may
// also name one of its components by type ("BoxCollider.bounds"); an empty path is go itself.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityTest
{
    public abstract class ActionBase : ScriptableObject
    {
        public GameObject go;

        public string thisPropertyPath = string.Empty;

        private object lastValue;

        public bool Compare()
        {
            lastValue = GetValue(go, thisPropertyPath);

            return Compare(lastValue);
        }

        protected abstract bool Compare(object objVal);

        public virtual Type[] GetAccepatbleTypesForA()
        {
            return null;
        }

        public virtual Type GetParameterType()
        {
            return typeof(object);
        }

        /// <summary>
        /// Whether the path's members may be looked up once; this stand-in looks them up each time.
        /// </summary>
        protected virtual bool UseCache
        {
            get { return false; }
        }

        public virtual void Fail(AssertionComponent assertion)
        {
            Debug.LogError(GetFailureMessage());
        }

        public virtual string GetFailureMessage()
        {
            return GetType().Name + " assertion failed: " + go.name + "." + thisPropertyPath + " was " + lastValue + ".";
        }

        protected static object GetValue(GameObject target, string path)
        {
            object value = target;

            foreach (string name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject owner = value as GameObject;
                Component component = owner != null ? owner.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == name) : null;
                PropertyInfo property = value.GetType().GetProperty(name);

                value = component != null ? component : property != null ? property.GetValue(value, null) : value.GetType().GetField(name).GetValue(value);
            }

            return value;
        }
    }
}
