/*
 * Runs AssertionComponent checks. Every CheckAssertions overload funnels into the array version,
 * which does nothing outside debug builds. Otherwise it counts each check, and when the action's
 * Compare fails it marks the component failed and calls the action's Fail.
 */
using System;
using UnityEngine;

namespace UnityTest
{
	public class AssertionException: Exception
	{
		/// <summary>
		/// The exception message comes from the failing component's action.
		/// </summary>
		public AssertionException(AssertionComponent assertion):base(assertion.Action.GetFailureMessage())
		{
		}
	}

	public static class Assertions
	{
		public static void CheckAssertions()
		{
			var allComponents = GameObject.FindObjectsOfType(typeof(AssertionComponent)) as AssertionComponent[];
			CheckAssertions(allComponents);
		}
		
		public static void CheckAssertions(AssertionComponent assertion)
		{
			CheckAssertions(new[]{assertion});
		}

		public static void CheckAssertions(GameObject gameObject)
		{
			CheckAssertions(gameObject.GetComponents<AssertionComponent>());
		}

		public static void CheckAssertions(AssertionComponent[] assertions)
		{
			if (!Debug.isDebugBuild) return;
			
			foreach (var assertion in assertions)
			{
				assertion.checksPerformed++;
				if (!assertion.Action.Compare())
				{
					assertion.hasFailed = true;
					assertion.Action.Fail(assertion);
				}
			}
		}
	}

	public abstract class ActionBaseGeneric<T> : ActionBase
	{
		protected abstract bool Compare(T objVal);

		protected ActionBaseGeneric()
		{
		}

		/// <summary>
		/// Casts the untyped value to T, which throws InvalidCastException when the value is not a
		/// T. The accepted and parameter types both report T.
		/// </summary>
		protected override bool Compare(object objVal)
		{
			return Compare((T)objVal);
		}

		public override Type[] GetAccepatbleTypesForA()
		{
			return new[] {typeof(T)};
		}

		public override Type GetParameterType()
		{
			return typeof(T);
		}

		protected override bool UseCache
		{
			get { return true; }
		}
	}
}
