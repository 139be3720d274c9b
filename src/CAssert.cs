using UnityEngine;

namespace SolvoTix
{
	public static class CAssert
	{
		/// <summary>
		/// Logs an error when the reference is not assigned, as Unity's assertions do.
		/// </summary>
		public static void IsAssigned(object pReference)
		{
			if (pReference == null)
			{
				Debug.LogError("Assertion failed: the reference is not assigned.");
			}
		}
	}
}
