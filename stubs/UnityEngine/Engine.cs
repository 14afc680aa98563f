// Stand-in for the engine's player loop, coroutines, time, input and scene loading. Engine is the
// host's handle (not an engine API): it registers scene builders, steps simulated frames of a
// fixed length, presses keys for a frame and resets the session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine stand-in.
	/// </summary>
	public static class Engine
	{
		#region Variables
		public const float FrameLength = 0.02f;
		public static string SceneName { get; private set; }
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<Object> PendingDestroy = new List<Object>();
		internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		internal static string PendingScene;
		internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();

		private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
		private static List<GameObject> Built;
		#endregion

		#region Host
		public static void RegisterScene(string sceneName, Action builder)
		{
			Builders[sceneName] = builder;
		}

		/// <summary>
		/// Destroys every object, clears the asset cache and time: an empty session.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Object.All.OfType<GameObject>().Where(g => g.transform.parent == null).ToList())
			{
				DestroyNow(go);
			}
			foreach (Object o in Object.All)
			{
				o.Destroyed = true;
			}
			Object.All.Clear();
			PendingDestroy.Clear();
			Coroutines.Clear();
			Loads.Clear();
			Keys.Clear();
			Resources.Clear();
			PendingScene = null;
			SceneName = null;
			QuitRequested = false;
			FrameCount = 0;
			Time.Reset();
			AudioListener.pause = false;
			Application.OpenedURLs.Clear();
		}

		/// <summary>
		/// Runs one frame: Start, Update, coroutines, LateUpdate, then destroys and scene loads.
		/// </summary>
		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameLength);
			foreach (MonoBehaviour b in Live())
			{
				if (b.On && !b.Started)
				{
					b.Started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live())
			{
				if (b.On && b.Started)
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine c in Coroutines.ToArray())
			{
				if (!c.Done && c.Ready())
				{
					Advance(c);
				}
			}
			Coroutines.RemoveAll(c => c.Done);
			foreach (MonoBehaviour b in Live())
			{
				if (b.On && b.Started)
				{
					Call(b, "LateUpdate");
				}
			}
			foreach (Object o in PendingDestroy.ToArray())
			{
				DestroyNow(o);
			}
			PendingDestroy.Clear();
			foreach (AsyncOperation load in Loads.ToArray())
			{
				load.Tick();
			}
			if (PendingScene != null)
			{
				string scene = PendingScene;
				PendingScene = null;
				LoadScene(scene);
			}
		}

		/// <summary>
		/// Runs frames for the given simulated seconds, stopping early when the game quits.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Ceiling(seconds / FrameLength) && !QuitRequested; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// Holds a key down for one frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			Keys.Add(key);
			Step();
			Keys.Clear();
		}

		/// <summary>
		/// Replaces the loaded scene at once: objects not kept are destroyed, the registered builder
		/// runs, then the new objects are awoken.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in Object.All.OfType<GameObject>().Where(g => !g.Kept && g.transform.parent == null).ToList())
			{
				DestroyNow(go);
			}
			if (!Builders.TryGetValue(sceneName, out Action builder))
			{
				Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
				return;
			}
			SceneName = sceneName;
			Built = new List<GameObject>();
			List<GameObject> created = Built;
			try
			{
				builder();
			}
			finally
			{
				Built = null;
			}
			foreach (GameObject go in created.Where(g => g.transform.parent == null))
			{
				Refresh(go);
			}
		}

		/// <summary>
		/// Every live, non-destroyed game object, in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Objects()
		{
			return Object.All.OfType<GameObject>().ToList();
		}
		#endregion

		#region Life cycle
		internal static void Created(GameObject go)
		{
			Built?.Add(go);
		}

		private static List<MonoBehaviour> Live()
		{
			return Object.All.OfType<MonoBehaviour>().Where(b => !b.Destroyed).ToList();
		}

		/// <summary>
		/// Brings the behaviours of an object and its children in line with their active state:
		/// Awake once when first active, OnEnable and OnDisable on each change.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			if (Built != null || go.Destroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour b in go.Components.OfType<MonoBehaviour>().ToArray())
			{
				if (active && !b.Awoken)
				{
					b.Awoken = true;
					Call(b, "Awake");
					if (go.Destroyed || b.Destroyed)
					{
						return;
					}
				}
				bool on = active && b.enabled;
				if (on && !b.On)
				{
					b.On = true;
					Call(b, "OnEnable");
				}
				else if (!on && b.On)
				{
					b.On = false;
					Call(b, "OnDisable");
				}
				if (!active)
				{
					Coroutines.RemoveAll(c => c.Owner == b);
				}
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.Components.ToArray())
				{
					DestroyNow(c);
				}
				go.transform.parent?.Children.Remove(go.transform);
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b)
				{
					if (b.On)
					{
						b.On = false;
						Call(b, "OnDisable");
					}
					Coroutines.RemoveAll(c => c.Owner == b);
				}
			}
			obj.Destroyed = true;
			Object.All.Remove(obj);
		}

		/// <summary>
		/// Calls a parameterless method by name, private ones included; an exception is logged and
		/// the frame goes on, as in the engine.
		/// </summary>
		internal static void Call(MonoBehaviour behaviour, string methodName)
		{
			Type type = behaviour.GetType();
			if (!Methods.TryGetValue((type, methodName), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				Methods[(type, methodName)] = method;
			}
			try
			{
				method?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + type.Name + "." + methodName + ": " + e.InnerException);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { Owner = owner, Routine = routine };
			Coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine c)
		{
			try
			{
				c.Done = !c.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log("Exception in coroutine of " + c.Owner.GetType().Name + ": " + e);
				c.Done = true;
			}
			c.Wait = c.Done ? null : c.Routine.Current;
			c.Frame = FrameCount;
		}
		#endregion
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal object Wait;
		internal int Frame;
		internal bool Done;

		/// <summary>
		/// A yield resumes one frame later at the soonest, once what it waits on is over.
		/// </summary>
		internal bool Ready()
		{
			if (Engine.FrameCount <= Frame)
			{
				return false;
			}
			switch (Wait)
			{
				case WaitForSeconds w:
					return Time.time >= w.Until;
				case AsyncOperation a:
					return a.isDone;
				case Coroutine c:
					return c.Done;
				default:
					return true;
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Until;

		public WaitForSeconds(float seconds)
		{
			Until = Time.time + seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame;
			deltaTime = frame * timeScale;
			unscaledTime += frame;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.Keys.Contains(key);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string Scene;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		/// <summary>
		/// Loading rises to 0.9 over a simulated second; the scene then replaces the old one once
		/// activation is allowed.
		/// </summary>
		internal void Tick()
		{
			progress = Math.Min(0.9f, progress + 0.9f * Engine.FrameLength);
			if (progress >= 0.9f && allowSceneActivation)
			{
				Engine.Loads.Remove(this);
				Engine.LoadScene(Scene);
				progress = 1f;
				isDone = true;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.PendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation load = new AsyncOperation { Scene = sceneName };
			Engine.Loads.Add(load);
			return load;
		}
	}
}
