/*
 * Checks CMenuEffect. The first test starts a number, a size and a typed text animation together
 * and samples them halfway through and after the end. The second test checks the number formats
 * under a German and the invariant culture.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SolvoTix.Tests
{
	public class CMenuEffectTests : SceneTest
	{
		[Fact]
		public void AnimatesNumberSizeAndText()
		{
			// With the invariant culture the thousands separator is a comma, which gives
			// "[5,000]".
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			var number = new GameObject("Number").AddComponent<Text>();
			var panel = new GameObject("Panel").AddComponent<RectTransform>();
			var typed = new GameObject("Typed").AddComponent<Text>();
			var completed = 0;
			CMenuEffect.AnimateNumberInText(number, "[", "]", 0, 5000, 0.3f);
			CMenuEffect.AnimateSizeDelta(panel, new Vector2(0, 0), new Vector2(200, 100), 0.3f, () => completed++);
			typed.gameObject.AddComponent<MonoBehaviour>().StartCoroutine(CMenuEffect.AnimateText(typed, "abc", 0.3f));
			// StartCoroutine runs the body up to its first yield, so the first letter is shown
			// before any frame is played.
			Assert.Equal("a", typed.text);

			Host.Play(0.15f);
			// At about half of the 0.3 s the width lies strictly between its ends, and the
			// completion action has not run yet.
			Assert.InRange(panel.sizeDelta.x, 1, 199);
			Assert.Equal(0, completed);

			Host.Play(0.3f);
			Assert.Equal("[5,000]", number.text);
			Assert.Equal((200f, 100f, 1), (panel.sizeDelta.x, panel.sizeDelta.y, completed));
			Assert.Equal("abc", typed.text);
		}

		[Fact]
		public void FormatsNumbersWithSeparatorsAndPlusBeforePositivesOnly()
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal("1.234.567", CMenuEffect.GetNumber(1234567));
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Equal("-1,234", CMenuEffect.GetNumber(-1234));
			Assert.Equal(("+1.5", "0", "-2.5"), (CMenuEffect.GetPlusMinusNumberF(1.5f), CMenuEffect.GetPlusMinusNumberF(0),
				CMenuEffect.GetPlusMinusNumberF(-2.5f)));
			Assert.Equal(("+3", "0", "-3"), (CMenuEffect.GetPlusMinusNumberI(3), CMenuEffect.GetPlusMinusNumberI(0),
				CMenuEffect.GetPlusMinusNumberI(-3)));
		}
	}
}
