/*
 * Formats numbers with thousands grouped by spaces.
 */
using System.Globalization;

namespace RalroRo.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Only the group separator is set; the other format parts keep the invariant defaults.
        /// </summary>
        private static readonly NumberFormatInfo Grouping = new NumberFormatInfo { NumberGroupSeparator = " " };

        /// <summary>
        /// Whole number with thousands grouped by spaces: 75000 gives "75 000".
        /// </summary>
        public static string ToFormattedString(this int value)
        {
            return value.ToString("#,0", Grouping);
        }

        public static string ToFormattedString(this float value)
        {
            // The cast drops the fraction toward zero: 1234.9 gives "1 234".
            return ((int)value).ToFormattedString();
        }
    }
}
