using System.IO;
using UnityEngine;

/// <summary>
/// Keeps SaveData.Instance in one JSON file under Application.persistentDataPath.
/// </summary>
public static class GDK_SaveLoad
{
	private const string SaveFileName = "SaveData.json";

	private static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
	}

	public static void SaveProgress()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonUtility.ToJson(SaveData.Instance));
		GDKSettings.ShowMessage("Progress Saved.");
	}

	/// <summary>
	/// Fills the existing SaveData.Instance from the saved file, if there is one.
	/// </summary>
	public static void LoadProgress()
	{
		if (File.Exists(SavePath))
		{
			JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), SaveData.Instance);
			GDKSettings.ShowMessage("Progress Loaded.");
		}
	}

	public static void DeleteProgress()
	{
		File.Delete(SavePath);
		GDKSettings.ShowMessage("Progress Deleted.");
	}
}
