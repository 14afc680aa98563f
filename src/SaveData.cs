/// <summary>
/// The player's saved progress, written by GDK_SaveLoad.
/// </summary>
[System.Serializable]
public class SaveData
{
	public static SaveData Instance { get; set; }

	public int Coins;
	public int Level = 1;
	public float MusicVolume;
	public float SFXVolume;
}
