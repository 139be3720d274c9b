/*
 * Plays up to two optional effects on each CallParticleEffect: a ParticleSystem switched on and
 * advanced after a delay, and flying image copies drawn from per-type pools. The ParticleType at
 * index i owns pool listForEachParticleType[i], created empty in Awake and filled in Start when
 * tween particles are on. On each call every type waits its own delay, tops up its pool, then
 * launches idle copies with LeanTween from its start point to its end point. A copy stays marked
 * Tweening until its final move's completion callback frees it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
public class CUIEffects : CExtendedMonoBehaviour
{
	[Header("1. Particle system")]
	[Space(10)] [SerializeField, Tooltip("Nepovinne! Play particle system - if it is true it will be played - implicit false")]
	private bool playParticleSystem;

	[Tooltip("Nepovinne! Particle system reference")]
	[SerializeField] private ParticleSystem particleSystemEffect;

	[Space(10)] [SerializeField, Tooltip("Nepovinne! Play particle system - with delay")]
	private float delayParticleSystem;


	[Header("2. Tween Particles")]
	[SerializeField, Tooltip("Nepovinne! Play tween effect - if it is true it will be played - implicit false")]
	private bool playTweenParticles;

	/// <summary>
	/// The array index of each entry is also the index of its pool in listForEachParticleType.
	/// </summary>
	[SerializeField] private ParticleType[] particleTypes;
	private List<Particle>[] listForEachParticleType;

	


	[Tooltip("Nepovinne! Time of particle simulation")] [SerializeField]
	private float particleSimulationTime = 1f;


	/// <summary>
	/// none still builds the pool but launches nothing; tweenStraight flies copies directly to the
	/// target; tweenExplosionThanStraight first scatters and enlarges them, then sends them to the
	/// target.
	/// </summary>
	private enum Effect {none, tweenStraight, tweenExplosionThanStraight}

	[System.Serializable]
	private class ParticleType
	{
		[SerializeField, Tooltip("Povinné! One of objects to pool ")]
		private Image sourceImageToPool;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! Size of pool for this particle ")]
		private int localPoolSize;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! Beginning position ")]
		private Transform fromPosition;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! Beginning position offset")]
		private Vector3 beginningOffset = Vector3.zero;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! End position ")]
		private Transform toPosition;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! End position offset")]
		private Vector3 destinationOffset = Vector3.zero;

		[Space(10)]
		[SerializeField, Tooltip("Povinné! Holder")]
		private GameObject particlesHolder;

		
		[Space(10)][SerializeField, Tooltip("Povinné! - implicit -> Effect.none")]
		private Effect tweenEffect;

		[Space(10)][SerializeField, Tooltip("Povinné! Time of tween - implicit -> 1f")]
		private float tweenTime = 1f;

		[Tooltip("Nepovinne! Play tween particle type - with delay")]
		[Space(10)]
		[SerializeField] private float delayTweenParticleType;

		public Image GetSourceImageToPool => sourceImageToPool;

		public int GetLocalPoolSize => localPoolSize;

		public Transform GetFromPosition => fromPosition;

		public Vector3 GetBeginningOffset => beginningOffset;

		public Transform GetToPosition => toPosition;

		public Vector3 GetDestinationOffset => destinationOffset;

		public GameObject GetParticlesHolder => particlesHolder;

		public Effect GetTweenEffect => tweenEffect;

		public float GetTweenTime => tweenTime;

		public float GetDelayTweenParticleType => delayTweenParticleType;
	}

	/// <summary>
	/// One pooled copy of a source image with the endpoints and offsets of its type, captured when
	/// the copy is made.
	/// </summary>
	private class Particle
	{
		private readonly GameObject objectToPool;
		private readonly Transform fromPosition;
		private readonly Transform toPosition;
		private readonly Vector3 beginningOffset;
		private readonly Vector3 destinationOffset;

		private bool tweening;
		private Transform particleTransform;

		public Particle(GameObject objectToPool, Transform fromPosition, Vector3 beginningOffset,
			Transform toPosition, Vector3 destinationOffset)
		{
			this.objectToPool = objectToPool;
			this.fromPosition = fromPosition;
			this.toPosition = toPosition;
			this.beginningOffset = beginningOffset;
			this.destinationOffset = destinationOffset;
			particleTransform = this.objectToPool.transform;
		}

		public Transform ParticleTransform
		{
			get => particleTransform;
			set => particleTransform = value;
		}

		public bool Tweening
		{
			get => tweening;
			set => tweening = value;
		}

		public GameObject ObjectToPool => objectToPool;

		public Transform FromPosition => fromPosition;

		public Transform ToPosition => toPosition;

		public Vector3 BeginningOffset => beginningOffset;

		public Vector3 DestinationOffset => destinationOffset;
	}

	#region Life cycle

	private void Awake()
	{
		listForEachParticleType = new List<Particle>[particleTypes.Length];
		for (int i = 0; i < listForEachParticleType.Length; i++)
		{
			listForEachParticleType[i] = new List<Particle>();
		}
		if (playParticleSystem)
		{
			// The reference is asserted only when that effect is enabled; PlayParticleSimulation
			// still checks for null.
			CAssert.IsAssigned(particleSystemEffect);
		}
		
	}

	private void Start()
	{
		if (playTweenParticles)
		{
			Init();
		}
	}

	private void OnDisable()
	{
		// Hides the particle system with this component, so each delayed play switches it back on.
		if (particleSystemEffect != null)
		{
			particleSystemEffect.gameObject.SetActive(false);
		}
	}

	#endregion

	#region Box methods

	public void CallParticleEffect()
	{
		if (playParticleSystem)
		{
			PlayParticleSimulation();
		}
		if (playTweenParticles)
		{
			PlayTweenParticles();
		}
	}

	private void PlayTweenParticles()
	{
		for (var i = 0; i < particleTypes.Length; i++)
		{
			StartCoroutine(PlayTweenParticlesWithDelay(particleTypes[i].GetDelayTweenParticleType, i));
		}
	}

	private IEnumerator PlayTweenParticlesWithDelay(float time, int index)
	{
		yield return new WaitForSeconds(time);
		// Topping up first means a call made while earlier copies are still flying still finds
		// enough idle copies.
		IncreasePoolIfNeeded(index, particleTypes[index].GetLocalPoolSize);
		switch (particleTypes[index].GetTweenEffect)
		{
			case Effect.none:
				//do nothing
				break;
			case Effect.tweenStraight:
				Straight(false, index, particleTypes[index].GetTweenTime, particleTypes[index].GetLocalPoolSize);
				break;
			case Effect.tweenExplosionThanStraight:
				Straight(true, index, particleTypes[index].GetTweenTime, particleTypes[index].GetLocalPoolSize);
				break;
		}
	}


	private void IncreasePoolIfNeeded(int particleTypeIndex, int localPoolSize)
	{
		// Counts idle copies, stopping once localPoolSize are found. With size 5 and 3 of 5 copies
		// still in flight, 2 are idle, so 3 new copies are made and the pool grows to 8; it never
		// shrinks.
		int notTweeningCounter = 0;
		foreach (var particle in listForEachParticleType[particleTypeIndex])
		{
			if (particle.Tweening)
			{
				continue;
			}

			if (notTweeningCounter >= localPoolSize)
			{
				break;
			}

			notTweeningCounter++;
		}

		int needToInstantiate = localPoolSize - notTweeningCounter;
		if (needToInstantiate <= 0)
		{
			return;
		}

		if (needToInstantiate > 0)
		{
			InstantiateParticlesOfType(particleTypes[particleTypeIndex], needToInstantiate, particleTypeIndex);
		}
	}

	private void Init()
	{
		for (int i = 0; i < particleTypes.Length; i++)
		{
			var type = particleTypes[i];
			InstantiateParticlesOfType(type, type.GetLocalPoolSize, i);
		}
	}

	private void InstantiateParticlesOfType(ParticleType particleType, int poolSize, int particleTypeIndex)
	{
		for (int j = 0; j < poolSize; j++)
		{
			// Copies are parented under the type's holder and stay inactive until Straight
			// launches them.
			var objectToPool = Instantiate(particleType.GetSourceImageToPool.gameObject, particleType.GetParticlesHolder.transform);
			objectToPool.SetActive(false);
			var particle = new Particle(objectToPool, particleType.GetFromPosition, particleType.GetBeginningOffset,
				particleType.GetToPosition, particleType.GetDestinationOffset);
			listForEachParticleType[particleTypeIndex].Add(particle);
		}
	}

	private void Straight(bool explosion, int particleTypeIndex, float tweenTime, int localPoolSize)
	{
		int notTweeningCounter = 0;
		foreach (var pt in listForEachParticleType[particleTypeIndex])
		{
			if (pt.Tweening)
			{
				continue;
			}

			// Launches at most localPoolSize idle copies per call.
			if (notTweeningCounter >= localPoolSize)
			{
				break;
			}


			notTweeningCounter++;
			pt.Tweening = true;
			// The start position is kept so the completion callback can move the copy back there.
			pt.ParticleTransform.position = pt.FromPosition.position + pt.BeginningOffset;
			var startPosition = pt.ParticleTransform.position;
			if (explosion)
			{
				pt.ParticleTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			}
			else
			{
				pt.ParticleTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}

			pt.ObjectToPool.SetActive(true);
			// Flight time varies by up to a fifth of tweenTime either way; tweenTime 1 gives 0.8
			// to 1.2 seconds.
			float stayTime = tweenTime + GetRandom(-(tweenTime / 5f), (tweenTime / 5f));
			float stayTimeHalf = stayTime / 2f;
			if (explosion)
			{
				// Explosion phase: over half the flight time the copy grows from 0.1 to 0.7 scale
				// and drifts up to 100 units in x and y.
				LeanTween.scale(pt.ObjectToPool, new Vector3(0.7f, 0.7f, 0.7f), stayTimeHalf);
				LeanTween.move(pt.ObjectToPool,
					new Vector3(pt.ParticleTransform.position.x + GetRandom(-100, 100),
						pt.ParticleTransform.position.y + GetRandom(-100, 100), pt.ParticleTransform.position.z),
					stayTimeHalf).setEase(LeanTweenType.easeInOutQuad);
			}
			else
			{
				// Without the explosion there is no first phase, so the shrink and the move to the
				// target start at once from scale 0.7.
				stayTimeHalf = 0;
			}

			// Both final tweens wait 1.2 times the explosion phase; with stayTime 1 they start at
			// 0.6 s, the shrink ends at 1.6 s and the move at 1.7 s.
			LeanTween.scale(pt.ObjectToPool, new Vector3(0.1f, 0.1f, 0.1f), stayTime).setDelay(stayTimeHalf * 1.2f)
				.setEase(LeanTweenType.easeInCirc);
			LeanTween.move(pt.ObjectToPool, pt.ToPosition.position + pt.DestinationOffset, stayTime * 1.1f)
				.setEase(LeanTweenType.easeInOutQuad).setDelay(stayTimeHalf * 1.2f).setOnComplete(() =>
				{
					// Only the move's completion resets the copy: hidden, returned to its start
					// with no rotation and made idle for reuse.
					pt.ObjectToPool.SetActive(false);
					pt.ParticleTransform.position = startPosition;
					pt.ParticleTransform.rotation = Quaternion.identity;
					pt.Tweening = false;
				});
		}
	}


	#endregion

	#region Particle System

	private void PlayParticleSimulation()
	{
		if (particleSystemEffect != null)
		{
			StartCoroutine(PlayParticleSystemWithDelay(delayParticleSystem));
		}
	}

	private IEnumerator PlayParticleSystemWithDelay(float time)
	{
		yield return new WaitForSeconds(time);
		particleSystemEffect.gameObject.SetActive(true);
		// Simulate advances the system by particleSimulationTime seconds at once rather than
		// playing it in real time.
		particleSystemEffect.Simulate(particleSimulationTime);
	}

	private void PauseParticleSimulation()
	{
		if (particleSystemEffect != null)
		{
			particleSystemEffect.Pause();
		}
	}

	#endregion

	private float GetRandom(float leftInclusive, float rightInclusive)
	{
		// UnityEngine.Random.Range with floats can return either end of the range.
		return Random.Range(leftInclusive, rightInclusive);
	}
}
}
