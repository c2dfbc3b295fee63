// Stand-in for the Unity Test Tools' ComparerBaseGeneric<T1,T2>: compares the value on go with the
// one at otherPropertyPath on other, or with constantValueGeneric when there is no other object.
using UnityEngine;

namespace UnityTest
{
    public abstract class ComparerBaseGeneric<T1, T2> : ActionBase
    {
        public GameObject other;

        public string otherPropertyPath = string.Empty;

        public T2 constantValueGeneric;

        protected abstract bool Compare(T1 a, T2 b);

        protected override bool Compare(object a)
        {
            return Compare((T1)a, other != null ? (T2)GetValue(other, otherPropertyPath) : constantValueGeneric);
        }
    }
}
