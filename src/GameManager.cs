/// <summary>
/// Plain singleton holding the session's game state across scenes.
/// </summary>
public class GameManager
{
	#region Singleton
	private static GameManager instance;

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameManager();
			}
			return instance;
		}
	}
	#endregion

	#region Variables
	public int CurrentLevel { get; set; }
	public Scenes SessionStartScene { get; set; }
	public Scenes NextSceneToLoad { get; set; }
	public GameMode CurrentGameMode { get; set; }

	/// <summary>
	/// True until the main menu is shown for the first time.
	/// </summary>
	public bool FirstLaunch { get; set; } = true;

	private bool GameInitialized;
	#endregion

	#region Functions
	/// <summary>
	/// Makes the save data and loads the saved progress; only the first call does anything.
	/// </summary>
	public void InitializeGame()
	{
		if (GameInitialized)
		{
			return;
		}
		GameInitialized = true;
		SaveData.Instance = new SaveData();
		GDK_SaveLoad.LoadProgress();
	}

	public bool IsSFXControllerAvailable()
	{
		return GDK_SFXController.Instance != null;
	}
	#endregion
}
