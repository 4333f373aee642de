// Stand-in for the Unity engine: only the members that the scripts, the start and the tests call,
// run on .NET. Game time is simulated; Engine.RunFrames is the one call that runs frames.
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
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		static Object Live(Object o) => o is null || o.destroyed ? null : o;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Destroy acts at once here, where Unity waits until the end of the frame; a Component
		/// passed in fails the cast, where Unity would remove just that component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var go = (GameObject)obj;
			if (!scene.Remove(go)) return;
			foreach (var c in go.components.ToArray())
			{
				if (c is Behaviour b && b.enabled) b.Send("OnDisable");
				c.destroyed = true;
			}
			go.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;

		public static Object FindObjectOfType(Type type) => scene.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		/// <summary>
		/// The name is dropped here, while Unity keeps it as the object's name.
		/// </summary>
		public GameObject(string name) => scene.Add(this);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			c.Send("Awake");
			if (!c.destroyed && c is Behaviour b && b.enabled) b.Send("OnEnable");
			return c;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray()) c.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		// Message methods are found by name, private ones too; a value is handed on where the method takes one.
		internal void Send(string name, params object[] args)
		{
			var m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
		}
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
				Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public abstract class PropertyAttribute : Attribute { }

	public static class Engine
	{
		public const float FrameTime = 0.1f;
		static float time;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// Each frame: Start once on each behaviour that has not started, Update on the enabled ones,
		// then the coroutines whose wait is over.
		public static void RunFrames(int count)
		{
			for (; count > 0; count--)
			{
				time += FrameTime;
				var live = Object.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				// Start reaches disabled behaviours too, while Unity calls it only once a script
				// is enabled.
				foreach (var b in live.Where(b => !b.started)) { b.started = true; b.Send("Start"); }
				foreach (var b in live.Where(b => b.enabled && !b.destroyed)) b.Send("Update");
				foreach (var r in routines.ToList().Where(r => r.wake <= time))
				{
					routines.Remove(r);
					if (!r.owner.destroyed) Resume(r.owner, r.routine);
				}
			}
		}
	}

	public static class Application
	{
		internal static string Device(string path) => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "device", path));

		public static string dataPath => Device("base.apk");
		public static string persistentDataPath => Device("external/files");
		public static string temporaryCachePath => Device("external/cache");
		public static string streamingAssetsPath => "jar:file://" + dataPath + "!/assets";
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name)
		{
			Console.WriteLine($"Application.LoadLevel({name})");
			// No objects of the named scene are built here; the load only destroys the objects
			// that are not kept.
			foreach (var g in Object.scene.ToArray()) if (!g.kept) Object.Destroy(g);
			loadedLevelName = name;
		}

		public static void LoadLevelAdditive(string name)
		{
			Console.WriteLine($"Application.LoadLevelAdditive({name})");
			loadedLevelName = name;
		}
	}

	// The bridge to Java: the stand-in class with the Java name, reached by reflection.
	public class AndroidJavaObject : IDisposable
	{
		readonly object target;
		readonly Type type;

		internal AndroidJavaObject(object target, Type type)
		{
			this.target = target;
			this.type = type;
		}

		static object Wrap(object o) => o is null || o is string ? o : new AndroidJavaObject(o, o.GetType());

		object Invoke(string methodName, object[] args) =>
			type.GetMethod(methodName).Invoke(target, args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray());

		public T GetStatic<T>(string fieldName) => (T)Wrap(type.GetField(fieldName).GetValue(null));
		public void Call(string methodName, params object[] args) => Invoke(methodName, args);
		public T Call<T>(string methodName, params object[] args) => (T)Wrap(Invoke(methodName, args));
		public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, typeof(AndroidJavaClass).Assembly.GetType(className)) { }
	}
}
