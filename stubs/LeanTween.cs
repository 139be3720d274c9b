// Stand-in for LeanTween, not the library: a small working replacement written from its callers in src/.
// A tween waits its delay, takes its start value when it begins, advances with the engine stand-in's frames
// (through a hidden object's Update), ends exactly on its target and then calls its on-complete action.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeInCirc }

public class LTDescr
{
	internal float time, delay, elapsed;
	internal LeanTweenType ease;
	internal Func<Action<float>> begin;
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType pEase)
	{
		ease = pEase;
		return this;
	}

	public LTDescr setDelay(float pDelay)
	{
		delay = pDelay;
		return this;
	}

	public LTDescr setOnComplete(Action pOnComplete)
	{
		onComplete = pOnComplete;
		return this;
	}

	/// <summary>Moves on by a frame; true once the tween stands on its target.</summary>
	internal bool Advance(float pDeltaTime)
	{
		elapsed += pDeltaTime;
		if (elapsed < delay)
		{
			return false;
		}
		apply ??= begin();
		var t = time > 0 ? Math.Min(1f, (elapsed - delay) / time) : 1f;
		apply(t >= 1 ? 1 : Ease(t));
		return t >= 1;
	}

	private float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
			case LeanTweenType.easeInCirc:
				return 1 - (float)Math.Sqrt(1 - t * t);
			default:
				return t;
		}
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();
	private static GameObject runner;

	public static LTDescr value(GameObject pObject, Action<float> pSetter, float pFrom, float pTo, float pTime)
	{
		return Add(pTime, () => r => pSetter(r < 1 ? pFrom + (pTo - pFrom) * r : pTo));
	}

	public static LTDescr value(GameObject pObject, Action<Vector2> pSetter, Vector2 pFrom, Vector2 pTo, float pTime)
	{
		return Add(pTime, () => r => pSetter(r < 1 ? pFrom + (pTo - pFrom) * r : pTo));
	}

	public static LTDescr scale(GameObject pObject, Vector3 pTo, float pTime)
	{
		var transform = pObject.transform;
		return Add(pTime, () =>
		{
			var from = transform.localScale;
			return r => transform.localScale = r < 1 ? from + (pTo - from) * r : pTo;
		});
	}

	public static LTDescr move(GameObject pObject, Vector3 pTo, float pTime)
	{
		var transform = pObject.transform;
		return Add(pTime, () =>
		{
			var from = transform.position;
			return r => transform.position = r < 1 ? from + (pTo - from) * r : pTo;
		});
	}

	private static LTDescr Add(float pTime, Func<Action<float>> pBegin)
	{
		if (runner == null)
		{
			runner = new GameObject("LeanTween");
			runner.AddComponent<Runner>();
		}
		var tween = new LTDescr { time = pTime, begin = pBegin };
		tweens.Add(tween);
		return tween;
	}

	private class Runner : MonoBehaviour
	{
		private void Update()
		{
			foreach (var tween in tweens.ToArray())
			{
				if (tween.Advance(Time.deltaTime))
				{
					tweens.Remove(tween);
					tween.onComplete?.Invoke();
				}
			}
		}

		private void OnDestroy()
		{
			tweens.Clear();
			runner = null;
		}
	}
}
