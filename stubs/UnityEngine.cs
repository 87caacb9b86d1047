// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). It is not the engine:
// only the members that the game's scripts and the example call, with a frame loop for the host (Engine). Nothing
// is drawn or heard: sounds, addresses and the quit are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// This stub destroys at once, whereas Unity waits until the end of the current frame. A
		/// component passed here on its own is only marked destroyed and stays in its object's
		/// list.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
			{
				g.SetActive(false);
				foreach (Transform child in g.transform.children.ToArray())
				{
					Destroy(child.gameObject);
				}
				g.GetComponents<MonoBehaviour>().Where(m => m.awoken).ToList().ForEach(m => m.Send("OnDestroy"));
				g.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(g);
			}
			o.destroyed = true;
		}

		static bool Alive(Object o) => o is not null && !o.destroyed;

		// As in Unity, a destroyed object equals null and converts to false.
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { name = name, gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf != value)
			{
				activeSelf = value;
				Refresh();
			}
		}

		// Wakes and enables, or disables, each behaviour whose state no longer fits the hierarchy, children too.
		internal void Refresh()
		{
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
			{
				if (m.live != activeInHierarchy)
				{
					m.SetLive(activeInHierarchy);
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Refresh();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { name = name, gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy)
			{
				m.SetLive(true);
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			bool taken = false;
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
			{
				taken |= m.Send(methodName, value);
			}
			if (!taken)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public enum Space { World }

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			// This stub keeps the local position, rotation and scale unchanged, whereas Unity
			// adjusts them so that the world position stays.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				gameObject.Refresh();
			}
		}

		// Only the world space that the game uses.
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			localRotation = Quaternion.Euler(eulers) * localRotation;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class MonoBehaviour : Component
	{
		internal bool live, awoken, started;

		internal void SetLive(bool on)
		{
			live = on;
			if (!on)
			{
				StopAllCoroutines();
				Send("OnDisable");
				return;
			}
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (live)
			{
				Send("OnEnable");
			}
		}

		// Calls the message of that name, private or public, as Unity does; an exception is logged, as Unity does.
		internal bool Send(string message, object value = null)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				return false;
			}
			Engine.Try(() => method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
			return true;
		}

		/// <summary>
		/// This stub starts the coroutine even on an inactive behaviour, whereas Unity refuses and
		/// logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.done = true);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		Coroutine waitFor;
		float resumeAt;
		int frame;

		internal bool Ready => waitFor != null ? waitFor.done : Time.frameCount > frame && Time.time >= resumeAt - 0.0001f;

		internal void Step()
		{
			bool more = false;
			Engine.Try(() => more = routine.MoveNext());
			if (done |= !more)
			{
				return;
			}
			waitFor = routine.Current as Coroutine;
			resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
			frame = Time.frameCount;
		}
	}

	/// <summary>
	/// The host's side of the stand-in: runs frames, presses keys, and clears the scene for a fresh start.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static KeyCode? pressed, down;
		public static bool quit;

		/// <summary>
		/// Runs one frame: Start for new behaviours, Update for all, then the coroutines that are due.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			down = pressed;
			pressed = null;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(m => m.live).ToList();
			foreach (MonoBehaviour m in behaviours.Where(m => m.live && !m.started))
			{
				m.started = true;
				m.Send("Start");
			}
			foreach (MonoBehaviour m in behaviours.Where(m => m.live))
			{
				m.Send("Update");
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.Ready)
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			down = null;
		}

		/// <summary>
		/// The key counts as pressed down during the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) { pressed = key; }

		/// <summary>
		/// Drops every object and coroutine without messages, for a fresh scene.
		/// </summary>
		public static void Clear()
		{
			objects.ForEach(o => { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); });
			objects.Clear();
			coroutines.Clear();
			Time.frameCount = 0;
			pressed = down = null;
			quit = false;
		}

		internal static void Try(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// This stub uses a fixed 0.02 seconds per frame, whereas Unity measures each frame;
		/// Time.time here is frameCount times this value.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static int frameCount;
		public static float time => frameCount * deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.down == key;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.quit = true;
		}
	}

	/// <summary>
	/// Kept in a file in the working directory, so that the values last between starts as on a phone.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		/// <summary>
		/// This stub rewrites the whole file on every set, whereas Unity keeps changes in memory
		/// until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			values.Clear();
			File.Delete(file);
		}
	}

	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public record struct Vector3(float x, float y, float z = 0)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		// Degrees, turned about z, then x, then y, as Unity does.
		public static Quaternion Euler(Vector3 e)
		{
			Func<float, (float, float)> half = d => ((float)Math.Sin(d * Math.PI / 360), (float)Math.Cos(d * Math.PI / 360));
			var (sx, cx) = half(e.x);
			var (sy, cy) = half(e.y);
			var (sz, cz) = half(e.z);
			return new Quaternion(0, sy, 0, cy) * new Quaternion(sx, 0, 0, cx) * new Quaternion(0, 0, sz, cz);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public record struct Color(float r, float g, float b, float a = 1);

	public class Camera : Component
	{
		/// <summary>
		/// This stub takes the first active object carrying a Camera, whereas Unity looks for an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Canvas : Component
	{
		public Camera worldCamera;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Material(string name) { this.name = name; }
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	/// <summary>
	/// Art is not here: an animation plays nothing.
	/// </summary>
	public class Animator : Component
	{
		public void SetTrigger(string name) { }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// This stub does nothing here, whereas Unity's Play starts the system emitting.
		/// </summary>
		public void Play() { }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>
	/// Stands for the sound device: prints the clip's name.
	/// </summary>
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// There is one scene: it stays, and every behaviour is told that it loaded.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Console.WriteLine("scene " + sceneBuildIndex + " loaded");
			foreach (MonoBehaviour m in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
			{
				m.Send("OnLevelWasLoaded", sceneBuildIndex);
			}
		}
	}
}
