/*
 * Drives CHourBonusButton through the host's frames. Each test builds the button inactive, fills
 * its fields, wires its click to ResetClickAction and activates it. It then reads the button's
 * interactable flag, the text the button writes and its scale. The key given as eventTimeData
 * decides which stored countdown end the button picks up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SolvoTix.Tests
{
	public class CHourBonusButtonTests : SceneTest
	{
		private static (Button, Text) Build(int pCountdownSeconds, params (string, object)[] pFields)
		{
			var gameObject = Inactive("HourBonusButton");
			var button = gameObject.AddComponent<Button>();
			var text = new GameObject("Text").AddComponent<Text>();
			gameObject.AddComponent<CScaleAnimationComponent>();
			var bonus = Host.Add<CHourBonusButton>(gameObject, pFields.Concat(new (string, object)[] { ("thisButton", button),
				("timeText", text), ("finalTextId", "hourBonusReady"), ("countdownSeconds", pCountdownSeconds) }).ToArray());
			button.onClick.AddListener(bonus.ResetClickAction);
			gameObject.SetActive(true);
			return (button, text);
		}

		[Fact]
		public void CountsDownUnlocksPulsesAndStartsAnewOnClick()
		{
			CTranslation.Instance.SetLanguage("en");
			var (button, text) = Build(2, ("eventTimeData", NewKey()));
			Assert.False(button.interactable);
			// With 2 seconds set, the remaining time is already a little under 2 at the first
			// reading, so the whole seconds shown are 01.
			Assert.Equal("00:00:01", text.text);

			Host.Play(2.3f);
			Assert.True(button.interactable);
			Assert.Equal("Bonus ready!", text.text);
			// Once the countdown is ready the button pulses, and its scale moves away from one.
			Assert.NotEqual(Vector3.one, button.transform.localScale);

			button.Click();
			Assert.False(button.interactable);
			Assert.Equal("00:00:01", text.text);
			// The click stops the pulse and puts the scale back exactly on one.
			Assert.Equal(Vector3.one, button.transform.localScale);
		}

		[Theory]
		[InlineData(true, true, true, "01:02:04")]
		[InlineData(true, true, false, "01:02")]
		[InlineData(false, true, true, "02:04")]
		[InlineData(false, false, true, "04")]
		public void ShowsTheChosenPartsOfTheTimeLeft(bool pHours, bool pMinutes, bool pSeconds, string pExpected)
		{
			// 3725 s is 1 h 2 min 5 s. Just after the start a little less remains, so the full
			// form shows 01:02:04 and each flag drops its part.
			var (_, text) = Build(3725, ("eventTimeData", NewKey()), ("showHours", pHours), ("showMinutes", pMinutes),
				("showSeconds", pSeconds));
			Assert.Equal(pExpected, text.text);
		}

		[Fact]
		public void StoredCountdownGoesOnAndAnEndedOneFinishesAtOnceAndFollowsTheLanguage()
		{
			CTranslation.Instance.SetLanguage("en");
			var key = NewKey();
			Build(60, ("eventTimeData", key));
			// Quit saves PlayerPrefs and clears the scene. The new button with a 5-second setting
			// still reads the stored 60-second end through the same key and shows 00:00:59.
			Application.Quit();
			var (running, runningText) = Build(5, ("eventTimeData", key));
			Assert.False(running.interactable);
			Assert.Equal("00:00:59", runningText.text);

			var endedKey = NewKey();
			// A stored end one second in the past makes the button ready as soon as it is
			// activated.
			CPlayerPrefsX.SetString(endedKey, UnbiasedTime.Instance.Now().AddSeconds(-1).ToBinary().ToString());
			var (ended, endedText) = Build(5, ("eventTimeData", endedKey));
			Assert.True(ended.interactable);
			Assert.Equal("Bonus ready!", endedText.text);
			CTranslation.Instance.SetLanguage("cs");
			Host.Play(1.1f);
			Assert.Equal("Bonus připraven!", endedText.text);
		}
	}
}
