using System;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Makes the object's scale grow and shrink around its size, again and again, until stopped.
	/// </summary>
	public class CScaleAnimationComponent : CExtendedMonoBehaviour
	{
		private const float PulseAmount = 0.1f;
		private const float PulseTime = 1f;

		private bool pulsing;
		private Vector3 size;
		private float pulseStart;

		public void StartPulse()
		{
			if (!pulsing)
			{
				size = transform.localScale;
				pulseStart = Time.time;
				pulsing = true;
			}
		}

		public void StopPulse()
		{
			if (pulsing)
			{
				pulsing = false;
				transform.localScale = size;
			}
		}

		private void Update()
		{
			if (pulsing)
			{
				float phase = (float)Math.Sin(2 * Math.PI * (Time.time - pulseStart) / PulseTime);
				transform.localScale = size * (1 + PulseAmount * phase);
			}
		}
	}
}
