// Stand-in for UnityEngine.Random: the int form excludes max, the float form includes it.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>
        /// Host hook: makes the sequence repeatable.
        /// </summary>
        internal static void Seed(int seed)
        {
            generator = new System.Random(seed);
        }
    }
}
