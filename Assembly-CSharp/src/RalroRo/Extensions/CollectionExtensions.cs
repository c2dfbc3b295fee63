/*
 * Picks a random element, or the last element, of a list.
 */
using System.Collections.Generic;

namespace RalroRo.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// An element picked uniformly.
        /// </summary>
        public static T Random<T>(this IList<T> list)
        {
            // The integer Range leaves out its upper bound, so the index runs from 0 to Count - 1.
            // An empty list fails on the index.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static T Last<T>(this List<T> list)
        {
            // An empty list fails on index -1.
            return list[list.Count - 1];
        }
    }
}
