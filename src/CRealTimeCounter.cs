using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolvoTix
{
	/// <summary>
	/// Immune against time change. If there is needed to have save border between saved countdown finished action and UnbiasedTime.Now() 
	/// to anonymize accidentals start or end of time counting, use this class.
	/// </summary>
	public class CRealTimeCounter : CExtendedMonoBehaviour
	{
		private DateTime timerEndTimestamp;
		private Coroutine tickCoroutine;
		
		[SerializeField][Tooltip("Klíč, pod kterým se ukládá časová známka. Musí být pro každý objekt jiná!")]
		protected string key;

		[Tooltip("Čas (v sekundách), po kterém se zavolá metoda OnCountdownFinished.")]
		[SerializeField] private int timeToCountdown;

		protected virtual void Awake()
		{
			// A stored timestamp wins over the default, so a countdown carries on across restarts.
			// With nothing stored, it starts a fresh timeToCountdown from now.
			timerEndTimestamp = ReadTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
			tickCoroutine = StartCoroutine(OneSecondTick());
		}
		


		/// <summary>
		/// Returns true when the countdown has run out.
		/// </summary>
		public bool CountdownFinished()
		{
			// UnbiasedTime is used instead of DateTime.Now, so changing the device clock does not
			// shorten the countdown.
			return (timerEndTimestamp - UnbiasedTime.Instance.Now()).TotalSeconds < 0;
		}

		public void ResetTimer()
		{
			WriteTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
			// Reading back right after the write always returns the written value, because a
			// nonzero binary is stored.
			timerEndTimestamp = ReadTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
			// The earlier tick coroutine is stopped, so only one calls OnCountdownFinished.
			StopCoroutine(tickCoroutine);
			tickCoroutine = StartCoroutine(OneSecondTick());
		}

		public TimeSpan GetTimeRemaining()
		{
			return timerEndTimestamp - UnbiasedTime.Instance.Now();
		}

		protected virtual void OnCountdownFinished()
		{
			Debug.Log("countdown finished");
		}
		
		protected IEnumerator OneSecondTick()
		{
			while (!CountdownFinished())
			{
				yield return new WaitForSeconds(1);
			}

			OnCountdownFinished();
		}

		private void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				// Persisting on pause matters on mobile, where the app can be killed while paused
				// without OnApplicationQuit running.
				WriteTimestamp(key, timerEndTimestamp);
			}
			else
			{
				timerEndTimestamp = ReadTimestamp(key,  UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
			}
		}

		protected override void OnApplicationQuit()
		{
			WriteTimestamp(key, timerEndTimestamp);
			base.OnApplicationQuit();
		}

		private DateTime ReadTimestamp(string pKey, DateTime defaultData)
		{
			// A missing key reads as "0", which means "not stored". The value must parse as Int64,
			// or Convert throws.
			var data = Convert.ToInt64(CPlayerPrefsX.GetString(pKey, "0"));

			if (data == 0)
			{
				return defaultData;
			}

			return DateTime.FromBinary(data);
		}

		private void WriteTimestamp(string pKey, DateTime time)
		{
			// ToBinary keeps the DateTime Kind, so FromBinary restores the same instant.
			CPlayerPrefsX.SetString(pKey, time.ToBinary().ToString());
		}
	}
}
