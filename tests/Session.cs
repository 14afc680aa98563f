/*
 * Gives each test an isolated game run. The constructor resets the engine, the GameManager
 * singleton, save data, dialogs, notifications and billing. It then points persistentDataPath at a
 * new folder, fixes the identifier, platform and device model, routes HTTP through a proxy and
 * redirects Console into Log. Saved writes a file for Start to load, and Run feeds commands.
 * Dispose restores the console and deletes the folder. Parallel tests are disabled because all of
 * this state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine session with its own persistentDataPath, started as the host starts the game:
/// MainMenu loaded through the host's scene builders. Web requests go to a closed loopback port
/// unless a proxy is given. The log is captured.
/// </summary>
public sealed class Session : IDisposable
{
	/// <summary>
	/// The identifier is captured once at type load, so every session restores the same identifier
	/// whatever a test changes.
	/// </summary>
	private static readonly string Identifier = Application.identifier;
	/// <summary>
	/// This is the real console writer, kept so Dispose can restore it.
	/// </summary>
	private static readonly TextWriter Out = Console.Out;
	public readonly StringWriter Log = new StringWriter();

	public Session(string proxy = null)
	{
		Engine.Reset();
		// Reflection clears the private static instance so the next access builds a new
		// GameManager.
		typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SaveData.Instance = null;
		NPBinding.UI.OpenDialogs.Clear();
		NPBinding.NotificationService.CancelAllLocalNotification();
		NPBinding.Billing.Reset();
		// The GUID gives each session its own folder, so save files never carry over between
		// tests.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gdk-tests", Guid.NewGuid().ToString("N"));
		Application.identifier = Identifier;
		Application.platform = RuntimePlatform.Android;
		SystemInfo.deviceModel = "Generic Android Device";
		// Without a proxy, requests go to a port FreePort has just released. Nothing listens
		// there, so fetches fail as network errors.
		HttpClient.DefaultProxy = new WebProxy(proxy ?? "http://127.0.0.1:" + FreePort());
		Console.SetOut(Log);
	}

	public static int FreePort()
	{
		// Port 0 lets the OS pick a free port, which Stop releases again for the caller to reuse.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); }
	}

	/// <summary>
	/// Saved progress for the game to load.
	/// </summary>
	public Session Saved(int coins = 0, int level = 1, float music = 0f, float sfx = 0f)
	{
		// The GUID folder does not exist yet, so it must be created before writing.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonUtility.ToJson(new SaveData { Coins = coins, Level = level, MusicVolume = music, SFXVolume = sfx }));
		return this;
	}

	public Session Start()
	{
		Program.Start();
		return this;
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	public static GameObject Find(string name)
	{
		// Only active objects match, and a miss returns null, which tests use to assert that an
		// object is gone.
		return Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static AudioSource Music
	{
		get { return Get<AudioSource>(GDK_SFXController.Instance, "BGAudioSource"); }
	}

	public static float Mixer(string name)
	{
		Get<AudioMixer>(GDK_SFXController.Instance, "SoundMixer").GetFloat(name, out float value);
		return value;
	}

	public static Dialog Dialog
	{
		// This is the most recently opened dialog, or null when none is open.
		get { return NPBinding.UI.OpenDialogs.LastOrDefault(); }
	}

	public void Dispose()
	{
		Console.SetOut(Out);
		// A test may never create the folder, so the delete is guarded.
		if (Directory.Exists(Application.persistentDataPath))
		{
			Directory.Delete(Application.persistentDataPath, true);
		}
	}
}
