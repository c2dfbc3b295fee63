/*
 * Compares two Bounds, passing when they intersect or, with DoesNotIntersect selected, when they
 * do not.
 */
using System;
using UnityEngine;

namespace UnityTest
{
	public class ColliderComparer : ComparerBaseGeneric<Bounds>
	{
		public enum CompareType
		{
			Intersects,
			DoesNotIntersect,
		}

		public CompareType compareType;

		protected override bool Compare(Bounds a, Bounds b)
		{
			switch (compareType)
			{
				case CompareType.Intersects:
					return a.Intersects(b);
				case CompareType.DoesNotIntersect:
					return ! a.Intersects(b);
				default:
					// Any value outside the two enum members throws.
					throw new Exception();
			}
		}
	}
}
