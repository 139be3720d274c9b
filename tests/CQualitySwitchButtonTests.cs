/*
 * Checks CQualitySwitchButton: its starting text, switching with the buttons, translation on a
 * language change and wrapping past either end of the three quality names.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SolvoTix.Tests
{
	public class CQualitySwitchButtonTests : SceneTest
	{
		private static (Button, Button, Text) Build(int pQualityLevel)
		{
			QualitySettings.SetQualityLevel(pQualityLevel);
			var gameObject = Inactive("QualitySwitch");
			var previous = new GameObject("Previous").AddComponent<Button>();
			var next = new GameObject("Next").AddComponent<Button>();
			var text = new GameObject("Text").AddComponent<Text>();
			Host.Add<CQualitySwitchButton>(gameObject, ("previousButton", previous), ("nextButton", next),
				("currentComponentText", text), ("componentTextKeys", new[] { "qualityLow", "qualityMedium", "qualityHigh" }));
			gameObject.SetActive(true);
			// One short play lets Start run, which reads the current quality level and shows its
			// name.
			Host.Play(0.05f);
			return (previous, next, text);
		}

		[Fact]
		public void SwitchesTheQualityAndShowsItsTranslatedName()
		{
			CTranslation.Instance.SetLanguage("en");
			var (_, next, text) = Build(1);
			Assert.Equal("Medium", text.text);

			next.Click();
			Assert.Equal(("High", 2), (text.text, QualitySettings.GetQualityLevel()));

			CTranslation.Instance.SetLanguage("cs");
			Assert.Equal("Vysoká", text.text);

			// After Quit the switch is destroyed, so a later language change no longer rewrites
			// its text.
			Application.Quit();
			CTranslation.Instance.SetLanguage("en");
			Assert.Equal("Vysoká", text.text);
		}

		[Fact]
		public void WrapsRoundAtBothEnds()
		{
			var (previous, next, _) = Build(0);
			// From level 0, previous wraps round to 2, the last of the three keys; next from 2
			// then wraps back to 0.
			previous.Click();
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			next.Click();
			Assert.Equal(0, QualitySettings.GetQualityLevel());
		}
	}
}
