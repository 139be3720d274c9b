/*
 * Checks a UI effect that flies pooled copies of an image from one transform toward another and
 * can also play a particle system. Build sets up one particle type with a pool of two, a
 * 0.3-second tween and 0.1-second delays, activates the component, advances 0.05 seconds and
 * returns a live query over the images under the holder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SolvoTix.Tests
{
	public class CUIEffectsTests : SceneTest
	{
		/// <summary>
		/// Idle particles rest here: the source transform at (10,0,0) plus the beginning offset
		/// (0,5,0).
		/// </summary>
		private static readonly Vector3 Start = new Vector3(10, 5, 0);

		private static (CUIEffects, Func<Transform[]>) Build(string pEffect, ParticleSystem pSystem)
		{
			var from = new GameObject("From").transform;
			from.position = new Vector3(10, 0, 0);
			var to = new GameObject("To").transform;
			to.position = new Vector3(100, 0, 0);
			var holder = new GameObject("Holder").transform;
			var type = Host.New(typeof(CUIEffects), "ParticleType", ("sourceImageToPool", new GameObject("Coin").AddComponent<Image>()),
				("localPoolSize", 2), ("fromPosition", from), ("beginningOffset", new Vector3(0, 5, 0)), ("toPosition", to),
				("destinationOffset", new Vector3(0, 5, 0)), ("particlesHolder", holder.gameObject), ("tweenEffect", pEffect),
				("tweenTime", 0.3f), ("delayTweenParticleType", 0.1f));
			var gameObject = Inactive("UIEffects");
			var effects = Host.Add<CUIEffects>(gameObject, ("playParticleSystem", true), ("particleSystemEffect", pSystem),
				("delayParticleSystem", 0.1f), ("particleSimulationTime", 2f), ("playTweenParticles", true),
				("particleTypes", new[] { type }));
			gameObject.SetActive(true);
			Host.Play(0.05f);
			// Filtering on the holder as parent keeps the source image and any other Image in the
			// scene out of the count.
			return (effects, () => UnityEngine.Object.FindObjectsOfType<Image>()
				.Where(i => i.transform.parent == holder).Select(i => i.transform).ToArray());
		}

		[Fact]
		public void FliesPooledParticlesAndPlaysTheParticleSystem()
		{
			var system = new GameObject("ParticleSystem").AddComponent<ParticleSystem>();
			var (effects, particles) = Build("tweenStraight", system);
			Assert.Equal(2, particles().Length);
			Assert.All(particles(), p => Assert.False(p.gameObject.activeSelf));

			effects.CallParticleEffect();
			Host.Play(0.2f);
			Assert.All(particles(), p => Assert.True(p.gameObject.activeSelf && p.position.x > 10 && p.position.x < 100));
			Assert.All(particles(), p => Assert.InRange(p.localScale.x, 0.1f, 0.7f));
			Assert.True(system.gameObject.activeSelf);
			// The system is simulated ahead by the configured particleSimulationTime of 2 seconds.
			Assert.Equal(2f, system.simulatedTime);

			// About 0.7 seconds after the call, well past the 0.1-second delay plus the 0.3-second
			// tween, every particle is inactive again and back at the start.
			Host.Play(0.5f);
			Assert.All(particles(), p => Assert.False(p.gameObject.activeSelf));
			Assert.All(particles(), p => Assert.Equal(Start, p.position));

			effects.gameObject.SetActive(false);
			Assert.False(system.gameObject.activeSelf);
		}

		[Fact]
		public void UnassignedSystemIsReportedAndOverlappingExplosionsGrowThePool()
		{
			var errors = new StringWriter();
			Console.SetError(errors);
			var (effects, particles) = Build("tweenExplosionThanStraight", null);
			Assert.Contains("not assigned", errors.ToString());

			effects.CallParticleEffect();
			Host.Play(0.15f);
			Assert.All(particles(), p => Assert.True(p.gameObject.activeSelf && p.localScale.x < 0.5f));

			// A second call while the first two particles are still flying finds no free one, so
			// the pool grows from two to four.
			effects.CallParticleEffect();
			Host.Play(0.15f);
			Assert.Equal(4, particles().Length);
			Assert.All(particles(), p => Assert.True(p.gameObject.activeSelf));

			Host.Play(0.9f);
			Assert.All(particles(), p => Assert.False(p.gameObject.activeSelf));
			Assert.All(particles(), p => Assert.Equal(Start, p.position));
		}
	}
}
