// Stand-in for UnityEngine.Mathf: float helpers; Lerp clamps t as in Unity.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0, 1);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float InverseLerp(float a, float b, float value)
        {
            return a != b ? Clamp01((value - a) / (b - a)) : 0;
        }

        /// <summary>
        /// 1 for zero and positive values, as Unity's Sign.
        /// </summary>
        public static float Sign(float f)
        {
            return f >= 0 ? 1 : -1;
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f, MidpointRounding.ToEven);
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f, MidpointRounding.ToEven);
        }

        public static float PingPong(float t, float length)
        {
            float l = length * 2;
            float m = t - (float)Math.Floor(t / l) * l;

            return length - Math.Abs(m - length);
        }
    }
}
