// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: only the members that the
// game's scripts, the example and the tests call, plus Player, a small player loop doing the
// engine's part (start-up methods, frames, MonoBehaviour.Update and coroutines).
namespace UnityEngine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Net.NetworkInformation;
	using System.Reflection;
	using System.Threading;

	public static class Debug
	{
#if DEBUG
		public static readonly bool isDebugBuild = true;
#else
		public static readonly bool isDebugBuild = false;
#endif

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		private static NetworkReachability? _internetReachability;
		internal static bool quitRequested;

		/// <summary>The machine's network state, unless a test has set one.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				if (_internetReachability != null) return _internetReachability.Value;
				return NetworkInterface.GetIsNetworkAvailable()
					? NetworkReachability.ReachableViaLocalAreaNetwork
					: NetworkReachability.NotReachable;
			}
			set { _internetReachability = value; }
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Object
	{
		/// <summary>There are no scenes here, so nothing is unloaded and this has nothing to do.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		public GameObject(string name)
		{
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			var component = new T();
			// Unity calls a component's Update, public or not, each frame: it is found once, here.
			var update = typeof(T).GetMethod("Update",
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (update != null) Player.updates.Add((Action)update.CreateDelegate(typeof(Action), component));
			return component;
		}
	}

	public class MonoBehaviour : Object
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Player.StartCoroutine(routine);
		}
	}

	/// <summary>A Java interface implemented in C#; Java's calls arrive here through Invoke.</summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		/// <summary>Calls the method of that name, public or not, as Unity does for a call from Java.</summary>
		public virtual object Invoke(string methodName, object[] args)
		{
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Invoke(this, args);
		}
	}

	/// <summary>A Java class: here the stand-in class of the same full name in this assembly.</summary>
	public class AndroidJavaClass
	{
		private readonly Type _type;

		public AndroidJavaClass(string className)
		{
			_type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			_type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
		}
	}

	/// <summary>Kept in a file per program outside the repository, so values outlive the process.</summary>
	public static class PlayerPrefs
	{
		private static readonly string _path = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d",
			Assembly.GetEntryAssembly().GetName().Name, "PlayerPrefs");
		private static Dictionary<string, int> _values;

		private static Dictionary<string, int> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, int>();
					if (File.Exists(_path))
					{
						foreach (var line in File.ReadAllLines(_path))
						{
							var parts = line.Split('=');
							_values[parts[0]] = int.Parse(parts[1]);
						}
					}
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			File.WriteAllLines(_path, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	/// <summary>
	/// The engine's part: Start runs the game's start-up methods, Update turns one frame of game
	/// time, Run turns frames in real time until Application.Quit.
	/// </summary>
	public static class Player
	{
		private class Routine
		{
			public IEnumerator body;
			public float resumeAt;
		}

		internal static readonly List<Action> updates = new List<Action>();
		private static readonly List<Routine> _routines = new List<Routine>();
		private static float _time;
		private static bool _started;

		/// <summary>Calls each static [RuntimeInitializeOnLoadMethod] method of the game once.</summary>
		public static void Start()
		{
			if (_started) return;
			_started = true;

			foreach (var type in Assembly.Load("Assembly-CSharp").GetTypes())
			{
				foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
					{
						method.Invoke(null, null);
					}
				}
			}
		}

		public static void Update(float deltaTime)
		{
			// Coroutines started during this frame are first resumed on the next one.
			var routines = _routines.ToArray();
			_time += deltaTime;

			foreach (var update in updates.ToArray())
			{
				update();
			}

			foreach (var routine in routines)
			{
				if (_time >= routine.resumeAt && !Step(routine)) _routines.Remove(routine);
			}
		}

		public static void Run()
		{
			var clock = Stopwatch.StartNew();
			var last = 0.0;
			while (!Application.quitRequested)
			{
				Thread.Sleep(16);
				var now = clock.Elapsed.TotalSeconds;
				Update((float)(now - last));
				last = now;
			}
		}

		internal static void StartCoroutine(IEnumerator body)
		{
			var routine = new Routine { body = body };
			if (Step(routine)) _routines.Add(routine);
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		private static bool Step(Routine routine)
		{
			if (!routine.body.MoveNext()) return false;

			var wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = wait != null ? _time + wait.seconds : _time;
			return true;
		}
	}
}
