/*
 * Each method builds a new vector from the receiver's parts. Because vectors are structs, the
 * caller's value stays as it was unless the result is assigned back.
 */
using UnityEngine;

namespace RalroRo.Extensions
{
    /// <summary>
    /// Copies of a vector with one part replaced, added to, multiplied or divided.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector3 SetX(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }

        public static Vector3 SetY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector3 SetZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }

        public static Vector2 SetY(this Vector2 v, float y)
        {
            return new Vector2(v.x, y);
        }

        public static Vector3 AddX(this Vector3 v, float x)
        {
            return new Vector3(v.x + x, v.y, v.z);
        }

        public static Vector3 AddY(this Vector3 v, float y)
        {
            return new Vector3(v.x, v.y + y, v.z);
        }

        public static Vector2 AddX(this Vector2 v, float x)
        {
            return new Vector2(v.x + x, v.y);
        }

        /// <summary>
        /// Multiplies part by part, unlike Unity's dot or cross product: (1,2,3).Mul((2,2,2)) gives
        /// (2,4,6).
        /// </summary>
        public static Vector3 Mul(this Vector3 v, Vector3 by)
        {
            return new Vector3(v.x * by.x, v.y * by.y, v.z * by.z);
        }

        /// <summary>
        /// Divides part by part. A zero part of by gives infinity or NaN in that axis, since float
        /// division does not throw.
        /// </summary>
        public static Vector3 Div(this Vector3 v, Vector3 by)
        {
            return new Vector3(v.x / by.x, v.y / by.y, v.z / by.z);
        }

        /// <summary>
        /// Divides x and y; z is kept.
        /// </summary>
        public static Vector3 Div(this Vector3 v, Vector2 by)
        {
            // For example, (4,6,5).Div((2,3)) gives (2,2,5).
            return new Vector3(v.x / by.x, v.y / by.y, v.z);
        }

        /// <summary>
        /// Divides x only; a by of 0 gives infinity in x.
        /// </summary>
        public static Vector3 DivX(this Vector3 v, float by)
        {
            return new Vector3(v.x / by, v.y, v.z);
        }

        /// <summary>
        /// Scales y only; a by of -1, for example, flips it.
        /// </summary>
        public static Vector3 MulY(this Vector3 v, float by)
        {
            return new Vector3(v.x, v.y * by, v.z);
        }
    }
}
