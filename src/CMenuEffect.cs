/*
 * Static UI animation helpers. Most methods run a LeanTween value tween from pFrom to pTo over
 * pTime seconds with easeInOutQuad easing, bound to the target's GameObject, and write each step
 * into a sizeDelta or a Text. Overloads with pOnComplete add setOnComplete.
 */
using System.Collections;

namespace SolvoTix
{
	using UnityEngine;
	using UnityEngine.UI;
	
	public static class CMenuEffect
	{
		public static void AnimateSizeDelta(RectTransform pTrans, Vector2 pFrom, Vector2 pTo, float pTime)
		{
			LeanTween.value(pTrans.gameObject, f => { pTrans.sizeDelta = f; }, pFrom, pTo, pTime)
				.setEase(LeanTweenType.easeInOutQuad);
		}

		public static void AnimateSizeDelta(RectTransform pTrans, Vector2 pFrom, Vector2 pTo, float pTime, System.Action pOnComplete)
		{
			LeanTween.value(pTrans.gameObject, f => { pTrans.sizeDelta = f; }, pFrom, pTo, pTime)
				.setEase(LeanTweenType.easeInOutQuad).setOnComplete(pOnComplete);
		}

		public static void AnimateNumber(Text pText, int pFrom, int pTo, float pTime)
		{
			// The tweened float is cast to int, which truncates toward zero, so 41.9 shows as 41
			// before GetNumber formats it.
			LeanTween.value(pText.gameObject, f => { pText.text = GetNumber((int) f); }, pFrom, pTo, pTime)
				.setEase(LeanTweenType.easeInOutQuad);
		}

		public static void AnimateNumber(Text pText, int pFrom, int pTo, float pTime, System.Action pOnComplete)
		{
			LeanTween.value(pText.gameObject, f => { pText.text = GetNumber((int) f); }, pFrom, pTo, pTime)
				.setEase(LeanTweenType.easeInOutQuad).setOnComplete(pOnComplete);
		}

		public static void AnimateNumberInText(Text pText, string pLeftPart, string pRightPart, int pFrom, int pTo,
			float pTime)
		{
			LeanTween.value(pText.gameObject, f => { pText.text = pLeftPart + GetNumber((int) f) + pRightPart; }, pFrom, pTo,
					pTime)
				.setEase(LeanTweenType.easeInOutQuad);
		}

		public static void AnimateNumberInText(Text pText, string pLeftPart, string pRightPart, int pFrom, int pTo,
			float pTime, System.Action pOnComplete)
		{
			LeanTween.value(pText.gameObject, f => { pText.text = pLeftPart + GetNumber((int) f) + pRightPart; }, pFrom, pTo,
					pTime)
				.setEase(LeanTweenType.easeInOutQuad).setOnComplete(pOnComplete);
		}
		
		/// <summary>
		/// A coroutine the caller must start. It appends one character per step to the existing
		/// text without clearing it, waiting pTime divided by the length between steps: 10
		/// characters over 2 seconds wait 0.2 s each. An empty string ends at once.
		/// </summary>
		public static IEnumerator AnimateText(Text pText, string strComplete, float pTime)
		{
			int i = 0;
			while (i < strComplete.Length)
			{
				pText.text += strComplete[i++];
				yield return new WaitForSeconds(pTime / strComplete.Length);
			}
		}

		public static string GetNumber(int pNumber)
		{
			// The #,0 pattern inserts the current culture's group separator and keeps at least one
			// digit, so 1234567 becomes 1,234,567 with a comma separator.
			return string.Format("{0:#,0}", pNumber);
		}

		public static string GetPlusMinusNumberF(float pNumber)
		{
			// Only positive values get a plus; zero has no sign and negatives keep the minus from
			// ToString.
			if (pNumber > 0.0f)
			{
				return "+" + pNumber.ToString();
			}

			return pNumber.ToString();
		}

		public static string GetPlusMinusNumberI(int pNumber)
		{
			if (pNumber > 0)
			{
				return "+" + pNumber.ToString();
			}

			return pNumber.ToString();
		}
	}
}
