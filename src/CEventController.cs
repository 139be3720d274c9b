using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// A countdown whose end is stored with CPlayerPrefsX, so that it goes on across restarts.
	/// </summary>
	public class CEventController : CExtendedMonoBehaviour
	{
		[Tooltip("Klíč, pod kterým se ukládá konec odpočtu")]
		[SerializeField] protected string eventTimeData;

		[Tooltip("Délka odpočtu (v sekundách)")]
		[SerializeField] private int countdownSeconds = 3600;

		/// <summary>
		/// Seconds to the stored end, negative once it has passed, 0 when nothing is stored.
		/// </summary>
		public double GetRemainingTime
		{
			get
			{
				var data = Convert.ToInt64(CPlayerPrefsX.GetString(eventTimeData, "0"));
				if (data == 0)
				{
					return 0;
				}
				return (DateTime.FromBinary(data) - UnbiasedTime.Instance.Now()).TotalSeconds;
			}
		}

		/// <summary>
		/// Starts a new countdown and stores its end, unless pKeepRunningCountdown is set and the stored
		/// one is still running; calls pOnFinished when the countdown ends.
		/// </summary>
		public void StartEventTimer(Action pOnFinished, bool pKeepRunningCountdown)
		{
			if (!pKeepRunningCountdown || GetRemainingTime <= 0)
			{
				var end = UnbiasedTime.Instance.Now().AddSeconds(countdownSeconds);
				CPlayerPrefsX.SetString(eventTimeData, end.ToBinary().ToString());
			}
			StartCoroutine(CallWhenFinished(pOnFinished));
		}

		private IEnumerator CallWhenFinished(Action pOnFinished)
		{
			while (GetRemainingTime > 0)
			{
				yield return new WaitForSeconds((float)GetRemainingTime);
			}
			pOnFinished();
		}
	}
}
