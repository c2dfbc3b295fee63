/*
 * Copies of a colour with its alpha replaced or raised.
 */
using UnityEngine;

namespace RalroRo.Extensions
{
    public static class ColorExtensions
    {
        public static Color SetAlpha(this Color c, float alpha)
        {
            return new Color(c.r, c.g, c.b, alpha);
        }

        public static Color AddAlpha(this Color c, float alpha)
        {
            // The sum is not clamped, so alpha can pass 1.
            return new Color(c.r, c.g, c.b, c.a + alpha);
        }
    }
}
