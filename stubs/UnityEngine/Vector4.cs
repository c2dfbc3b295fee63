// Stand-in for UnityEngine.Vector4.
namespace UnityEngine
{
    /// <summary>
    /// This stub has fields only; Unity's Vector4 also has a four-value constructor and arithmetic.
    /// </summary>
    public struct Vector4
    {
        public float x;

        public float y;

        public float z;

        public float w;
    }
}
