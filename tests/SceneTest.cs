using System;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoTix.Tests
{
	/// <summary>
	/// Each test builds its own scene; Application.Quit empties it afterwards.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		/// <summary>
		/// A PlayerPrefs key of the test's own, as PlayerPrefs keep what earlier runs stored.
		/// </summary>
		protected static string NewKey()
		{
			return Guid.NewGuid().ToString();
		}

		protected static GameObject Inactive(string pName)
		{
			var gameObject = new GameObject(pName);
			gameObject.SetActive(false);
			return gameObject;
		}

		public void Dispose()
		{
			Application.Quit();
		}
	}
}
