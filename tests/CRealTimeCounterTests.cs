/*
 * Checks a countdown counter whose end time is stored under a key: each test builds it inactive
 * with a key and a duration, activates it, then advances play time, pauses or quits, and reads the
 * remaining time and the finished state.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace SolvoTix.Tests
{
	public class CRealTimeCounterTests : SceneTest
	{
		private static CRealTimeCounter Build(string pKey, int pTimeToCountdown)
		{
			var gameObject = Inactive("RealTimeCounter");
			var counter = Host.Add<CRealTimeCounter>(gameObject, ("key", pKey), ("timeToCountdown", pTimeToCountdown));
			gameObject.SetActive(true);
			return counter;
		}

		[Fact]
		public void CountsDownToTheEndAndLogsOnce()
		{
			var log = new StringWriter();
			Console.SetOut(log);
			var counter = Build(NewKey(), 1);
			Assert.False(counter.CountdownFinished());
			// A reset while the countdown runs replaces its tick loop, so the end is still logged once.
			counter.ResetTimer();
			Host.Play(2.2f);
			Assert.True(counter.CountdownFinished());
			Assert.Single(Regex.Matches(log.ToString(), "countdown finished"));
		}

		[Fact]
		public void StoredEndWinsAcrossPauseAndQuitAndResetStartsAnew()
		{
			var key = NewKey();
			Build(key, 60);
			Host.Pause(true);
			// A second counter on the same key picks up the end time stored by the first, so its
			// 1000-second duration is ignored and 59 to 60 seconds remain.
			Assert.InRange(Build(key, 1000).GetTimeRemaining().TotalSeconds, 59, 60);

			Application.Quit();
			var counter = Build(key, 1000);
			Assert.InRange(counter.GetTimeRemaining().TotalSeconds, 59, 60);

			counter.ResetTimer();
			Assert.InRange(counter.GetTimeRemaining().TotalSeconds, 999, 1000);

			// Overwriting the stored end to 30 seconds ahead shows that unpausing makes the
			// counter read the stored value again.
			CPlayerPrefsX.SetString(key, UnbiasedTime.Instance.Now().AddSeconds(30).ToBinary().ToString());
			Host.Pause(false);
			Assert.InRange(counter.GetTimeRemaining().TotalSeconds, 29, 30);
		}
	}
}
