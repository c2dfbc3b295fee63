/*
 * Comparer that passes when both bool values are equal.
 */
using UnityEngine;

namespace UnityTest
{
	public class BoolComparer : ComparerBaseGeneric<bool>
	{
		protected override bool Compare(bool a, bool b)
		{
			return a == b;
		}
	}
}
