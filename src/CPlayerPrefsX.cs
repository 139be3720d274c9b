using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// PlayerPrefs that are saved as soon as they are set.
	/// </summary>
	public static class CPlayerPrefsX
	{
		public static string GetString(string pKey, string pDefault)
		{
			return PlayerPrefs.GetString(pKey, pDefault);
		}

		public static void SetString(string pKey, string pValue)
		{
			PlayerPrefs.SetString(pKey, pValue);
			PlayerPrefs.Save();
		}
	}
}
