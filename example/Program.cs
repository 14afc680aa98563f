/*
 * Plays the game from standard input. Main reads option pairs, sets the default HTTP proxy and
 * starts the first scene. It then feeds each input line to Execute until Execute returns false,
 * input ends or the engine asks to quit. Execute maps a command word to a button click, slider
 * move, key press, dialog answer, notification, Inspector command or Show report. Commands that
 * act step one second of time, and wait steps its own amount. Failed click, slide and answer
 * lookups, reports and exceptions step nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// The host, doing the player's part: loads MainMenu, then runs typed commands, one a line,
/// stepping simulated frames after each.
/// </summary>
public static class Program
{
	/// <summary>
	/// Simulated time run after each command that a player makes.
	/// </summary>
	private const float SecondsPerCommand = 1f;

	public static int Main(string[] args)
	{
		string proxy = "http://127.0.0.1:5080";
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		// Options come as name-value pairs. A trailing name without a value is ignored, and an
		// unknown name ends the program with exit code 2 before anything starts.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--proxy":
					proxy = args[i + 1];
					break;
				case "--device-model":
					SystemInfo.deviceModel = args[i + 1];
					break;
				case "--platform":
					Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
					break;
				default:
					Console.WriteLine("Unknown option " + args[i]);
					return 2;
			}
		}
		HttpClient.DefaultProxy = new WebProxy(proxy);
		Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
		{
		}
		return 0;
	}

	/// <summary>
	/// Registers the scenes and loads the first one.
	/// </summary>
	public static void Start()
	{
		SceneBuilders.Register();
		// Registration comes first, so the scene name loaded here has a builder to find.
		Engine.LoadScene(Scenes.MainMenu.ToString());
		Engine.Run(SecondsPerCommand);
	}

	/// <summary>
	/// Runs one command; false when the game is to end.
	/// </summary>
	public static bool Execute(string line)
	{
		// Splits into at most three words (command, then one or two arguments), with runs of
		// spaces dropped. argument rejoins the rest, so "slide MusicSlider 0.3" gives "MusicSlider
		// 0.3".
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string argument = words.Length > 1 ? string.Join(" ", words.Skip(1)) : string.Empty;
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (words[0])
			{
				case "click":
					// Of the active buttons with that name, the first interactable one whose Image
					// is not disabled is clicked. A button without an Image counts, because null
					// compares unequal to false.
					Button button = Active<Button>(argument).FirstOrDefault(b => b.interactable && b.GetComponent<Image>()?.enabled != false);
					if (button == null)
					{
						Console.WriteLine("No button to click named " + argument + ".");
						return true;
					}
					button.onClick.Invoke();
					break;
				case "slide":
					// A slider needs both a name and a value, so a two-word slide command reports
					// that no slider exists.
					Slider slider = words.Length == 3 ? Active<Slider>(words[1]).FirstOrDefault() : null;
					if (slider == null)
					{
						Console.WriteLine("No slider named " + argument + ".");
						return true;
					}
					slider.value = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
					break;
				case "key":
					Engine.PressKey(Enum.Parse<KeyCode>(argument));
					break;
				case "answer":
					if (!NPBinding.UI.Answer(argument))
					{
						Console.WriteLine("No open dialog with a button " + argument + ".");
						return true;
					}
					break;
				case "notify":
					if (!NPBinding.NotificationService.Deliver(false))
					{
						Console.WriteLine("No notification scheduled.");
					}
					break;
				case "wait":
					// wait steps the given number of seconds instead of the one-second default,
					// and it skips the shared step below.
					Engine.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
					return !Engine.QuitRequested;
				case "show":
					Console.Write(Show());
					return true;
				case "inspect":
				case "set":
				case "press":
					Inspector.Execute(words);
					return true;
				case "quit":
					return false;
				default:
					Console.WriteLine("Unknown command " + words[0] + ".");
					return true;
			}
		}
		catch (Exception e)
		{
			// A script's exception is logged and the game goes on, as in the engine.
			Console.WriteLine("Exception: " + e.GetBaseException());
			// No time is stepped after an exception, so the scene stays as the failing command
			// left it.
			return true;
		}
		// Reached by click, slide, key, answer and notify; notify steps time even when it
		// delivered nothing.
		Engine.Run(SecondsPerCommand);
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Components of type T on active objects of that name.
	/// </summary>
	private static T[] Active<T>(string name)
	{
		return Engine.Objects().Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>
	/// What a player sees: the scene, time scale, audio, the open dialog and every active object
	/// with its texts and values.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("Scene: " + Engine.SceneName + " | time scale " + Time.timeScale + " | audio paused " + AudioListener.pause);
		if (GDK_SFXController.Instance != null)
		{
			AudioMixer mixer = (AudioMixer)typeof(GDK_SFXController).GetField("SoundMixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GDK_SFXController.Instance);
			mixer.GetFloat("MusicVolume", out float music);
			mixer.GetFloat("SFXVolume", out float sfx);
			text.AppendLine("Mixer: MusicVolume " + music + " | SFXVolume " + sfx);
		}
		Dialog dialog = NPBinding.UI.OpenDialogs.LastOrDefault();
		if (dialog != null)
		{
			text.AppendLine("Dialog: " + dialog.Title + " | " + dialog.Message + " [" + string.Join("] [", dialog.Buttons) + "]");
		}
		foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy))
		{
			string path = go.name;
			// The path climbs through the parents, so a child prints as, for example,
			// "GDK_MainMenu/SettingsScreen/Apply".
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				path = t.gameObject.name + "/" + path;
			}
			text.AppendLine("  " + path + Describe(go));
		}
		return text.ToString();
	}

	private static string Describe(GameObject go)
	{
		StringBuilder text = new StringBuilder();
		Text label = go.GetComponent<Text>();
		if (label != null && label.enabled)
		{
			text.Append(" text \"" + label.text + "\"");
		}
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			text.Append(button.interactable ? " [button]" : " [button, disabled]");
		}
		Image image = go.GetComponent<Image>();
		// An image is listed only when it is hidden or partly filled, for example " fill 0.50" at
		// half. A full, visible image adds nothing.
		if (image != null && (!image.enabled || image.fillAmount < 1f))
		{
			text.Append(image.enabled ? " fill " + image.fillAmount.ToString("0.00") : " (hidden)");
		}
		Slider slider = go.GetComponent<Slider>();
		if (slider != null)
		{
			text.Append(" value " + slider.value);
		}
		AudioSource source = go.GetComponent<AudioSource>();
		if (source != null)
		{
			text.Append(" clip " + source.clip?.name + " volume " + source.volume.ToString("0.00") + (source.isPlaying ? " playing" : " stopped"));
		}
		return text.ToString();
	}
}
