// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts call,
// and Engine, the player loop that the host program (example/) drives one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Only null is false here; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
	}

	public class GameObject : Object
	{
		public string name, tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// A name that no component has does nothing here, where Unity's default logs an error for
		/// a message without a receiver.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var c in components.ToList())
				Engine.Call(c, method, value);
		}
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public static void print(object message) => Debug.Log(message);
		public void Invoke(string method, float time) => Engine.Invokes.Add((this, method, Engine.Now + time));
		/// <summary>
		/// Yielded values are ignored and each coroutine resumes once per frame, so a
		/// WaitForSeconds gives no delay, unlike Unity.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.Coroutines.Add(routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 angles;
		Transform up;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles
		{
			get => angles;
			set => angles = new Vector3(Turn(value.x), Turn(value.y), Turn(value.z));
		}
		public Transform parent
		{
			get => up;
			// Position stays one world value with no parent offset, so a child doesn't move with
			// its parent as in Unity.
			set
			{
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
		static float Turn(float a) => a - 360 * MathF.Floor(a / 360);
	}

	public class Collider : Component { }
	public class AudioSource : Behaviour { }
	public class Sprite : Object { }
	public class AsyncOperation
	{
		public bool allowSceneActivation;
	}
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	public enum KeyCode { Escape }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		float x, y, z;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z };
		// Unity turns about z, then x, then y, in degrees; y is up and z forward (left-handed).
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double c = Math.Cos(q.z * Math.PI / 180), s = Math.Sin(q.z * Math.PI / 180);
			v = new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
			c = Math.Cos(q.x * Math.PI / 180);
			s = Math.Sin(q.x * Math.PI / 180);
			v = new Vector3(v.x, (float)(v.y * c - v.z * s), (float)(v.y * s + v.z * c));
			c = Math.Cos(q.y * Math.PI / 180);
			s = Math.Sin(q.y * Math.PI / 180);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		// The short way round: the difference is first brought into -180..180.
		public static float LerpAngle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0, 1);
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.Key == key;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static bool HasQuit;
		public static string LastURL;
		public static void Quit()
		{
			HasQuit = true;
			Debug.Log("[quit]");
		}
		public static void OpenURL(string url)
		{
			LastURL = url;
			Debug.Log("[open] " + url);
		}
	}

	// Kept in a file beside the program, as a phone keeps them between starts.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key) => Values.GetValueOrDefault(key);
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll()
		{
			values = new Dictionary<string, int>();
			File.Delete(file);
		}
	}

	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, double due)> Invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<IEnumerator> Coroutines = new List<IEnumerator>();
		internal static double Now;
		internal static string[] Names;
		internal static int Scene, Pending = -1;
		static Action<int> fill;
		public static KeyCode? Key;
		// Set when the last frame loaded a scene, whose scripts start on the next frame.
		public static bool Loaded;

		// names: the scenes by build index; fill: builds a scene's objects when it loads.
		public static void Start(string[] names, Action<int> fill)
		{
			Names = names;
			Engine.fill = fill;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.HasQuit = false;
			Application.LastURL = null;
			Advertisement.Shown = 0;
			AdmobAds.Ads = new AdmobAds();
			Store.Paid = false;
			Now = 0;
			Key = null;
			Load(0);
		}

		public static void Frame(float seconds)
		{
			Loaded = false;
			Wake();
			Time.deltaTime = seconds * Time.timeScale;
			Now += Time.deltaTime;
			foreach (var i in Invokes.Where(i => i.due <= Now + 1e-6).OrderBy(i => i.due).ToList())
			{
				Invokes.Remove(i);
				Call(i.target, i.method);
			}
			foreach (var m in Scripts().Where(m => m.started && m.enabled))
				Call(m, "Update");
			foreach (var m in Scripts().Where(m => m.started && m.enabled))
				Call(m, "LateUpdate");
			foreach (var c in Coroutines.ToList())
				if (!c.MoveNext())
					Coroutines.Remove(c);
			Key = null;
			if (Pending >= 0)
				Load(Pending);
		}

		// Every Awake before any Start, as Unity does; an object shown by an Awake wakes too.
		static void Wake()
		{
			while (true)
			{
				var awake = Scripts().Where(m => !m.awoken).ToList();
				foreach (var m in awake)
				{
					m.awoken = true;
					Call(m, "Awake");
				}
				if (awake.Count > 0)
					continue;
				var start = Scripts().Where(m => !m.started && m.enabled).ToList();
				if (start.Count == 0)
					return;
				foreach (var m in start)
				{
					m.started = true;
					Call(m, "Start");
				}
			}
		}

		static List<MonoBehaviour> Scripts() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Load(int index)
		{
			Objects.Clear();
			Invokes.Clear();
			Coroutines.Clear();
			Scene = index;
			Pending = -1;
			Loaded = true;
			fill(index);
		}

		// Calls a script's method by name, private ones and those of its base classes too, as Unity does.
		internal static void Call(object target, string method, object value = null)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
				{
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
					return;
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(int index) => Engine.Pending = index;
		public static void LoadScene(string name) => LoadScene(Array.IndexOf(Engine.Names, name));
		/// <summary>
		/// allowSceneActivation is ignored: the scene loads at the end of the frame, where Unity
		/// waits while it is false.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int index)
		{
			LoadScene(index);
			return new AsyncOperation();
		}
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.Scene, name = Engine.Names[Engine.Scene] };
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Text : Component
	{
		public string text = "";
	}
}
