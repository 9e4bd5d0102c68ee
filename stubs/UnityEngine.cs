// Stand-in for the Unity engine: only the members the game calls. Engine.Frame, which a host calls, plays Unity's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		/// <summary>
		/// Destroys the object at once and never calls OnDestroy, unlike Unity, which destroys at
		/// the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go && !go.destroyed)
			{
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray()) Destroy(c);
				go.transform.parent?.children.Remove(go.transform);
				GameObject.all.Remove(go);
			}
			else if (o is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy) b.Call("OnDisable");
			if (o is Component component) component.gameObject.components.Remove(component);
			if (o != null) o.destroyed = true;
		}

		/// <summary>
		/// Clones only GameObjects, and any other Object throws an InvalidCastException, unlike
		/// Unity's Instantiate, which takes any Object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = original.name + "(Clone)";
			if (copy.activeSelf) copy.Activated(true);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				// This is a shallow copy: list and array fields stay shared with the original,
				// unlike Unity, which copies serialized fields.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
				{
					b.awoken = b.started = false;
					b.routines = new List<Routine>();
					b.invokes = new List<KeyValuePair<string, double>>();
				}
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform);
			return copy;
		}

		public static Object FindObjectOfType(Type type) =>
			GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(transform = new Transform { gameObject = this });
			all.Add(this);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Activated(value);
		}

		// Awake once, then OnEnable or OnDisable, down the hierarchy.
		internal void Activated(bool on)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (on && !b.awoken) { b.awoken = true; b.Call("Awake"); }
				if (b.enabled && !b.destroyed) b.Call(on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Activated(on);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) { b.awoken = true; b.Call("Awake"); b.Call("OnEnable"); }
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.Select(t => t.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		/// <summary>
		/// Matches the name only, so a path with slashes finds nothing, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

		/// <summary>
		/// Objects without the method are skipped silently, whereas Unity logs an error for a
		/// message that has no receiver.
		/// </summary>
		public void SendMessage(string method)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(method);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();
		internal List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

		// Calls a message method, private ones too; a coroutine it returns is started.
		internal bool Call(string method)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine) StartCoroutine(routine);
				return true;
			}
			return false;
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { body = routine };
			if (r.Step()) routines.Add(r);
		}

		public void StartCoroutine(string method) => Call(method);
		public void Invoke(string method, float time) => invokes.Add(new KeyValuePair<string, double>(method, Time.now + time));
	}

	class Routine
	{
		internal IEnumerator body;
		double wake;
		int frame = -1;
		WWW web;

		// Runs to the next yield once what it waits for is done; false when it has ended.
		internal bool Step()
		{
			// A pending WWW blocks the frame for up to deltaTime of real time, unlike Unity, which
			// never blocks.
			if (frame == Time.frameCount || Time.now < wake || web != null && !web.task.Wait(TimeSpan.FromSeconds(Time.deltaTime))) return true;
			frame = Time.frameCount;
			if (!body.MoveNext()) return false;
			web = body.Current as WWW;
			// Any other yielded value, a nested coroutine included, waits one frame, whereas Unity
			// runs a yielded coroutine to its end first.
			wake = body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
			return true;
		}
	}

	// Stand-in only: Unity's player loop, which the host runs.
	public static class Engine
	{
		// One frame of dt seconds with these keys down: Start once, Update, coroutines, due Invokes.
		public static void Frame(float dt, params KeyCode[] keys)
		{
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.now += dt;
			Input.keys = keys;
			foreach (MonoBehaviour b in Running()) if (!b.started && Runs(b)) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in Running()) if (Runs(b)) b.Call("Update");
			foreach (MonoBehaviour b in Running())
			{
				foreach (Routine r in b.routines.ToArray()) if (Runs(b) && !r.Step()) b.routines.Remove(r);
				foreach (var due in b.invokes.Where(i => i.Value <= Time.now).ToArray()) if (Runs(b) && b.invokes.Remove(due)) b.Call(due.Key);
			}
			Input.keys = new KeyCode[0];
		}

		// Unloads the scene: every object is destroyed.
		public static void Clear()
		{
			foreach (GameObject go in GameObject.all.Where(go => go.transform.parent == null).ToArray()) Object.Destroy(go);
		}

		static MonoBehaviour[] Running() => GameObject.all.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Keeps the world position.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (value == parentTransform) return;
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public Vector3 position
		{
			// Ignores the parents' rotation and scale, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// A root transform throws here, whereas Unity gives its place among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() => parent.children.IndexOf(this);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Vector4
	{
		public float x, y, z, w;
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { public Texture mainTexture; }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset;
	}

	// A device: each call writes what it did.
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public void Play() => Debug.Log(name + " plays " + clip.name + " at volume " + volume);
		public void Stop() => Debug.Log(name + " stops");
		public void PlayOneShot(AudioClip shot, float volumeScale) => Debug.Log(name + " plays " + shot.name + " once at volume " + volumeScale);
	}

	public static class Resources
	{
		// Missing art: a blank placeholder of that type, named after the path's last part.
		public static Object Load(string path, Type type)
		{
			// A missing asset gives a blank object instead of the null that Unity returns.
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			if (asset is GameObject go) GameObject.all.Remove(go);
			return asset;
		}
	}

	// Kept in a file in the working folder.
	public static class PlayerPrefs
	{
		const string Path = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> prefs = File.Exists(Path)
			? File.ReadAllLines(Path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		static string Get(string key) => prefs.GetValueOrDefault(key);
		static void Set(string key, IConvertible value)
		{
			prefs[key] = value.ToString(CultureInfo.InvariantCulture);
			// The file is written on every Set, whereas Unity writes on Save or on quit.
			File.WriteAllLines(Path, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key), out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue) =>
			float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static void DeleteAll()
		{
			prefs.Clear();
			File.Delete(Path);
		}
	}

	public enum KeyCode { Escape, Q }

	public static class Input
	{
		internal static KeyCode[] keys = new KeyCode[0];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		// Set by Quit: the host's loop ends.
		public static bool quit;
		public static void OpenURL(string url) => Debug.Log("Application opens " + url);
		public static void Quit() => quit = true;
	}

	public static class Time
	{
		internal static double now;
		public static int frameCount { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET.
	public class WWW
	{
		internal readonly Task task;
		public string error, text;

		/// <summary>
		/// postData is ignored and every request is a GET, unlike Unity's WWW, which posts when
		/// data is given.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { task = Get(url, headers); }

		async Task Get(string url, Dictionary<string, string> headers)
		{
			try
			{
				using HttpClient client = new HttpClient();
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
				foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage response = await client.SendAsync(request);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : Attribute { }
}
