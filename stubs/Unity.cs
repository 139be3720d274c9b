// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events), not the engine itself:
// only what src/ calls, and what the example and the tests need to play the host's part. Nothing is drawn,
// there is no physics and no layout. Host, its own entry, plays frames in real time and sends the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>A copy of a GameObject, with copies of its components, under pParent.</summary>
		public static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object
		{
			// Only a GameObject can be copied here; any other Object gives null and then throws,
			// while Unity copies any Object.
			var original = pOriginal as GameObject;
			var copy = new GameObject(original.name + "(Clone)");
			copy.SetActive(false);
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.parent = pParent;
			foreach (var component in original.components)
			{
				// Each component is a shallow copy, so its references still point at the
				// original's objects; Unity points references within the copied hierarchy at the
				// copies.
				copy.Attach((Component)component.MemberwiseClone());
			}
			copy.SetActive(original.activeSelf);
			return copy as T;
		}

		/// <summary>
		/// Components on inactive objects are returned too, unlike Unity's FindObjectsOfType, which
		/// skips them.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			return Host.Run(this, pRoutine);
		}

		public void StopCoroutine(Coroutine pRoutine)
		{
			Host.routines.Remove(pRoutine);
		}
	}

	/// <summary>A running coroutine, as StartCoroutine hands it out.</summary>
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal float resumeAt;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string pName)
		{
			name = pName;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool pActive)
		{
			if (pActive == activeSelf)
			{
				return;
			}
			activeSelf = pActive;
			foreach (var component in components.ToArray())
			{
				if (pActive)
				{
					Enable(component);
				}
				else
				{
					Host.Send(component, "OnDisable");
				}
			}
			if (!pActive)
			{
				Host.routines.RemoveAll(r => r.owner.gameObject == this);
			}
		}

		internal Component Attach(Component pComponent)
		{
			pComponent.gameObject = this;
			pComponent.awoken = pComponent.started = false;
			components.Add(pComponent);
			// As Unity's serializer does, serialized strings and arrays start empty, never null.
			for (var type = pComponent.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(Host.Members | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(pComponent) == null)
					{
						if (field.FieldType == typeof(string))
						{
							field.SetValue(pComponent, "");
						}
						else if (field.FieldType.IsArray)
						{
							field.SetValue(pComponent, Array.CreateInstance(field.FieldType.GetElementType(), 0));
						}
					}
				}
			}
			if (activeSelf)
			{
				Enable(pComponent);
			}
			return pComponent;
		}

		private static void Enable(Component pComponent)
		{
			if (!pComponent.awoken)
			{
				pComponent.awoken = true;
				Host.Send(pComponent, "Awake");
			}
			Host.Send(pComponent, "OnEnable");
		}
	}

	/// <summary>The stand-in's own entry: the scene, its frames and its messages, as Unity runs them.</summary>
	public static class Host
	{
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Plays frames for pSeconds of real time: Start once, Update, then the coroutines that are due.</summary>
		public static void Play(float pSeconds)
		{
			var end = Time.time + pSeconds;
			// No frame is played between two calls: the first frame's deltaTime counts from here.
			Time.Tick();
			while (Time.time < end)
			{
				Thread.Sleep(10);
				Time.Tick();
				foreach (var component in Active())
				{
					if (!component.started)
					{
						component.started = true;
						Send(component, "Start");
					}
					Send(component, "Update");
				}
				foreach (var routine in routines.ToArray())
				{
					if (routines.Contains(routine) && routine.resumeAt <= Time.time)
					{
						Step(routine);
					}
				}
			}
		}

		/// <summary>Sends OnApplicationPause(pPaused), as when the player leaves or returns to the app.</summary>
		public static void Pause(bool pPaused)
		{
			foreach (var component in Active())
			{
				Send(component, "OnApplicationPause", pPaused);
			}
		}

		/// <summary>Adds a component and fills its serialized fields by name, as a scene's loader does.</summary>
		public static T Add<T>(GameObject pObject, params (string, object)[] pFields) where T : Component, new()
		{
			return Fill(pObject.AddComponent<T>(), pFields);
		}

		/// <summary>A serialized class nested in pOwner, private ones included, with its fields filled.</summary>
		public static object New(Type pOwner, string pNestedType, params (string, object)[] pFields)
		{
			return Fill(Activator.CreateInstance(pOwner.GetNestedType(pNestedType, BindingFlags.NonPublic), true), pFields);
		}

		private static T Fill<T>(T pTarget, (string, object)[] pFields)
		{
			foreach (var (name, value) in pFields)
			{
				FieldInfo field = null;
				for (var type = pTarget.GetType(); field == null; type = type.BaseType)
				{
					field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
				}
				var fieldValue = value;
				if (field.FieldType.IsEnum)
				{
					fieldValue = Enum.Parse(field.FieldType, value.ToString());
				}
				else if (value is object[] items)
				{
					var array = Array.CreateInstance(field.FieldType.GetElementType(), items.Length);
					Array.Copy(items, array, items.Length);
					fieldValue = array;
				}
				field.SetValue(pTarget, fieldValue);
			}
			return pTarget;
		}

		internal static Component[] Active()
		{
			// Only activeSelf counts here, and a parent is just a field, so components under an
			// inactive parent still get Update; in Unity they would not.
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToArray();
		}

		/// <summary>Calls the message pMessage, found by name on the class or its bases, the most derived one.</summary>
		internal static void Send(Component pTarget, string pMessage, params object[] pArguments)
		{
			var key = (pTarget.GetType(), pMessage);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var type = key.Item1; method == null && type != null; type = type.BaseType)
				{
					method = type.GetMethod(pMessage, Members | BindingFlags.DeclaredOnly);
				}
				messages[key] = method;
			}
			// An exception thrown by a message leaves the frame at once, unlike Unity, which logs
			// it and goes on with the other components.
			method?.Invoke(pTarget, BindingFlags.DoNotWrapExceptions, null, pArguments, null);
		}

		internal static Coroutine Run(MonoBehaviour pOwner, IEnumerator pBody)
		{
			var routine = new Coroutine { owner = pOwner, body = pBody };
			routines.Add(routine);
			Step(routine);
			return routine;
		}

		private static void Step(Coroutine pRoutine)
		{
			if (!pRoutine.body.MoveNext())
			{
				routines.Remove(pRoutine);
				return;
			}
			pRoutine.resumeAt = Time.time + (pRoutine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}

	public static class Application
	{
		/// <summary>Sends OnApplicationQuit, then destroys every object and saves PlayerPrefs, leaving an empty scene.</summary>
		public static void Quit()
		{
			foreach (var component in Host.Active())
			{
				Host.Send(component, "OnApplicationQuit");
			}
			foreach (var gameObject in Host.objects.ToArray())
			{
				gameObject.SetActive(false);
				foreach (var component in gameObject.components.Where(c => c.awoken))
				{
					Host.Send(component, "OnDestroy");
				}
			}
			Host.objects.Clear();
			PlayerPrefs.Save();
		}
	}

	/// <summary>Follows the real clock, as UnbiasedTime does; deltaTime is the time between played frames.</summary>
	public static class Time
	{
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static float lastFrame;

		/// <summary>
		/// This reads the clock on each call, so it moves on within a frame; Unity's Time.time
		/// holds still during a frame.
		/// </summary>
		public static float time => (float)clock.Elapsed.TotalSeconds;

		public static float deltaTime { get; private set; }

		internal static void Tick()
		{
			deltaTime = time - lastFrame;
			lastFrame += deltaTime;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float pSeconds)
		{
			seconds = pSeconds;
		}
	}

	/// <summary>Keeps its strings in PlayerPrefs.txt beside the running program: read at first use, written on Save.</summary>
	public static class PlayerPrefs
	{
		private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string pKey, string pDefault)
		{
			return Values.TryGetValue(pKey, out var value) ? value : pDefault;
		}

		public static void SetString(string pKey, string pValue)
		{
			Values[pKey] = pValue;
		}

		public static void Save()
		{
			File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object pMessage)
		{
			Console.WriteLine(pMessage);
		}

		public static void LogError(object pMessage)
		{
			Console.Error.WriteLine(pMessage);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float Range(float pMin, float pMax)
		{
			return pMin + (float)random.NextDouble() * (pMax - pMin);
		}
	}

	/// <summary>Nothing is drawn: Simulate and Pause record what they were told.</summary>
	public class ParticleSystem : Component
	{
		public float simulatedTime;
		public bool paused;

		/// <summary>
		/// Only the time is recorded; Unity's Simulate advances the particle system by it.
		/// </summary>
		public void Simulate(float pTime)
		{
			simulatedTime = pTime;
		}

		public void Pause()
		{
			paused = true;
		}
	}

	public static class QualitySettings
	{
		private static int level;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int pIndex)
		{
			level = pIndex;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float pX, float pY)
		{
			x = pX;
			y = pY;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);
		public float x, y, z;

		public Vector3(float pX, float pY, float pZ)
		{
			x = pX;
			y = pY;
			z = pZ;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion { w = 1 };
		public float x, y, z, w;
	}

	public class SerializeField : Attribute { }

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string pTooltip) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string pHeader) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float pHeight) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type pType) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component { }

	public class Button : Component
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();

		/// <summary>A player's click: only an interactable button invokes onClick.</summary>
		public void Click()
		{
			if (interactable)
			{
				onClick.Invoke();
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private UnityAction listeners;

		public void AddListener(UnityAction pListener)
		{
			listeners += pListener;
		}

		public void Invoke()
		{
			listeners?.Invoke();
		}
	}
}
