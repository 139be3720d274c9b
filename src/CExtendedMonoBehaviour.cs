using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Base of the SolvoTix components: a MonoBehaviour whose OnApplicationQuit a derived class can override.
	/// </summary>
	public class CExtendedMonoBehaviour : MonoBehaviour
	{
		protected virtual void OnApplicationQuit()
		{
		}
	}
}
