// Stand-in for the engine's runtime services that the scripts call: Application, SystemInfo,
// Debug, Mathf, Random, Vector2, Resources, WWW and WWWForm, audio, Animator, textures, sprites
// and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }

	/// <summary>
	/// Player settings come from ProjectSettings/PlayerSettings.json beside the build; platform,
	/// identifier and persistentDataPath may be set by the host.
	/// </summary>
	public static class Application
	{
		[Serializable]
		private class PlayerSettings
		{
			public string productName;
			public string bundleIdentifier;
			public string bundleVersion;
		}

		static Application()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "PlayerSettings.json");
			PlayerSettings settings = File.Exists(file) ? JsonUtility.FromJson<PlayerSettings>(File.ReadAllText(file)) : new PlayerSettings();
			productName = settings.productName;
			identifier = settings.bundleIdentifier;
			version = settings.bundleVersion;
			persistentDataPath = Path.Combine(Path.GetTempPath(), identifier ?? "player");
		}

		public static string productName { get; private set; }
		public static string identifier { get; set; }
		public static string version { get; private set; }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath { get; set; }

		/// <summary>
		/// Every URL opened this session, oldest first.
		/// </summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			OpenedURLs.Add(url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Generic Android Device";
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		private static readonly System.Random Generator = new System.Random();

		/// <summary>
		/// An int from min to max, max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return Generator.Next(min, max);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// Loads Resources/PATH.asset beside the build: a JSON file whose name is the class of the
	/// ScriptableObject it fills. Loaded assets are cached by path.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (Cache.TryGetValue(path, out Object cached) && cached != null)
			{
				return cached;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
			if (!File.Exists(file))
			{
				return null;
			}
			string typeName = Path.GetFileNameWithoutExtension(file);
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException) { return new Type[0]; } })
				.First(t => t.Name == typeName && typeof(ScriptableObject).IsAssignableFrom(t));
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
			asset.name = typeName;
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			Cache[path] = asset;
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}

		internal static void Clear()
		{
			Cache.Clear();
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>
	/// Posts the form over HTTP before the constructor returns, through the default proxy as it is
	/// set at that moment.
	/// </summary>
	public sealed class WWW : YieldInstruction
	{
		public string text { get; private set; } = string.Empty;
		public string error { get; private set; }

		/// <summary>
		/// Always true: the request ends before the constructor returns.
		/// </summary>
		public bool isDone
		{
			get { return true; }
		}

		public WWW(string url, WWWForm form)
		{
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
				{
					HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.Fields)).GetAwaiter().GetResult();
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	#region Assets
	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}
	#endregion

	#region Audio
	public class AudioSource : Behaviour
	{
		private bool Paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Paused = false;
		}

		public void Pause()
		{
			Paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= Paused;
			Paused = false;
		}

		public void Stop()
		{
			isPlaying = Paused = false;
		}
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}
	#endregion

	/// <summary>
	/// Records triggers; a trigger that the host maps to an animation event sends that method to
	/// the object, standing in for the controller's clip events.
	/// </summary>
	public class Animator : Behaviour
	{
		public readonly List<string> Triggers = new List<string>();
		public readonly Dictionary<string, string> Events = new Dictionary<string, string>();

		public void SetTrigger(string triggerName)
		{
			Triggers.Add(triggerName);
			if (Events.TryGetValue(triggerName, out string method))
			{
				gameObject.SendMessage(method);
			}
		}
	}

	#region Attributes
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	public sealed class MultilineAttribute : Attribute
	{
	}
	#endregion
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> Exposed = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			Exposed[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return Exposed.TryGetValue(name, out value);
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// Placeholder: GDK_NotificationManager imports this namespace and uses nothing from it.
	/// </summary>
	public static class Advertisement
	{
	}
}
