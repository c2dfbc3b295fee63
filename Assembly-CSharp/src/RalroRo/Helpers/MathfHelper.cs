using System;

namespace RalroRo.Helpers
{
    public static class MathfHelper
    {
        /// <summary>
        /// True when a and b are equal once rounded to the given number of decimals.
        /// </summary>
        public static bool ApproximatelyScale(float a, float b, int decimals)
        {
            return Math.Round(a, decimals) == Math.Round(b, decimals);
        }
    }
}
