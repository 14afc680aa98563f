using UnityEngine;
using UnityEngine.UI;
using BrireLio.EasyMonetizer;
public class GDK_MainMenu : MonoBehaviour {

	/// <summary>
	/// Reference to the Main scene for the play button event listener.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Scene Settings")]
	[Sirenix.OdinInspector.VerticalGroup ("MainMenu", PaddingTop = 5, PaddingBottom = 5)]
	[SerializeField]
	private Scenes NextScene;

	/// <summary>
	/// A boolean flag indication status of loading screen.
	/// If true a custom loading is presented when game loads gameplay level.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Scene Settings")]
	[SerializeField]
	private bool EnableLoadingScreen;

	/// <summary>
	/// A boolean flag indication status of survival mode.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Scene Settings")]
	[SerializeField]
	private bool EnableSurvivalMode;

	/// <summary>
	/// Reference to the survival mode scene for the play button event listener.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Scene Settings")]
	[SerializeField]
	[Sirenix.OdinInspector.ShowIf ("EnableSurvivalMode", true)]
	private Scenes SurvivalModeScene;

	/// <summary>
	/// Reference to the share message that the player share on facebook, twitter etc.
	/// </summary>
	[SerializeField]
	[Sirenix.OdinInspector.MultiLineProperty (3)]
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Share Settings")]
	private string ShareMessage;

	/// <summary>
	/// Reference to the get coins text UI on Start Screen.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup ("UI References")]
	[SerializeField]
	private Text Coins;

	/// <summary>
	/// Reference to the get coins button UI on Start Screen.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup ("UI References")]
	[SerializeField]
	private GameObject Freecoins;

	/// <summary>
	/// Refrence to Settings Dialogue Panel.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup ("UI References")]
	[SerializeField]
	private GameObject SettingsScreen;

	/// <summary>
	/// Refrence to the Exit Dialogue Panel.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup ("UI References")]
	[SerializeField]
	private GameObject ExitScreen;

	/// <summary>
	/// A boolean flag indication whether ad is enabled for current scene.
	/// </summary>
	private bool EnableAd;

	/// <summary>
	/// Stores the sequence index to display on ad.
	/// </summary>
	private int SequenceID;

	/// <summary>
	/// Constant that stores the duration of fader.
	/// </summary>
	private float FadeDuration = 0.5f;

	/// <summary>
	/// A boolean flag to determine if player is loading another scene to avoid multi touch on buttons
	/// </summary>
	private bool StartLoadNextScene;

	/// <summary>
	/// Store the identifer of Main menu.
	/// </summary>
	private Scenes CurrentScene;

	/// <summary>
	/// The ad type of Main menu.
	/// </summary>
	AdTypes AdType;

	#region Functions

	/// <summary>
	/// Triggers when scene starts
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;
		GameManager.Instance.InitializeGame();
		InitializeAds ();
	}

	/// <summary>
	/// Subscribed in OnEnable and removed in OnDisable, so the handler is never left attached to a
	/// destroyed menu.
	/// </summary>
	private void OnEnable()
	{
		//Bind event listener for on closed state of video.
		EasyMonetizer.OnRewardedVideoCompleted += RewardedVideoCompleted;
	}

	private void OnDisable()
	{
		//Un-Bind event listener for on closed state of video.
		EasyMonetizer.OnRewardedVideoCompleted -= RewardedVideoCompleted;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so 101 gives a reward from 50 to 100
	/// inclusive.
	/// </summary>
	void RewardedVideoCompleted()
	{
		//Add one random number between 50 and 100
		SaveData.Instance.Coins +=  Random.Range (50, 101);
	}

	public void ShowRewardedVideo()
	{
		EasyMonetizer.Instance.ShowRewardedVideoAd (0);
	}

	/// <summary>
	/// Initialize Scene on start
	/// </summary>
	void Start()
	{
		// The free coins button is shown only if a rewarded video is ready when the scene starts;
		// it is not checked again later.
		if (EasyMonetizer.Instance.IsRewardedVideoAvailable (0)) {
			Freecoins.SetActive (true);
		} else {
			Freecoins.SetActive (false);
		}
		InitializeScene ();
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlayMusicLoop(SoundType.MenusMusic);
		}

		AdsManager.SceneLoadEvent (CurrentScene.ToString());
	}

	void Update()
	{
		//Listen to escape key to get exit screen
		if (Application.platform.Equals (RuntimePlatform.Android) && Input.GetKeyDown (KeyCode.Escape)) {
			OpenExitScreen ();
		}
	}

	/// <summary>
	/// Coins are refreshed every frame, so rewards added by the video callback show without a
	/// direct UI update.
	/// </summary>
	void LateUpdate()
	{
		//Assigns save data to text
		Coins.text = SaveData.Instance.Coins.ToString ();
	}

	/// <summary>
	/// Initializes the ads.
	/// </summary>
	void InitializeAds()
	{
		//Cache Current scene
		CurrentScene = Scenes.MainMenu;
		AdType = GDKSettings.GetCurrentSceneAdType (CurrentScene);
		SequenceID = GDKSettings.GetCurrentSceneSequenceID (CurrentScene);
		EnableAd = GDKSettings.GetCurrentSceneAdStatus (CurrentScene);

		if (GDKSettings.IsAdvertisementsEnabled () && EnableAd) 
		{
			AdsManager.ShowIcon ();
		}

		// The first main menu visit skips interstitial ads and clears the flag; later visits show
		// them.
		if(GameManager.Instance.FirstLaunch)
		{
			GameManager.Instance.FirstLaunch = false;
		}
		else
		{
			AdsManager.ShowAds (SequenceID, EnableAd, AdType, CurrentScene);
		}
	}

	/// <summary>
	/// Initialize Scene on start
	/// </summary>
	void InitializeScene()
	{
		//Stores stored fader duration in local variable.
		FadeDuration = GDKSettings.GetFadeDuration ();

		//Hide settings and exit dialogues on start
		SettingsScreen.SetActive (false);

		ExitScreen.SetActive (false);
	}

	/// <summary>
	/// Buttons event listener for level mode
	/// </summary>
	public void PlayLevelsMode ()
	{
		if (!StartLoadNextScene)
		{
			ButtonPressed ();
			StartLoadNextScene = true;
			GameManager.Instance.SessionStartScene = CurrentScene;
			GameManager.Instance.CurrentGameMode = GameMode.LevelMode;
			LoadNextScene();
		}
	}

	/// <summary>
	/// Buttons event listener for survival mode
	/// </summary>
	public void PlaySurvivalMode ()
	{
		if (!StartLoadNextScene)
		{
			ButtonPressed ();
			StartLoadNextScene = true;
			GameManager.Instance.SessionStartScene = CurrentScene;
			GameManager.Instance.CurrentGameMode = GameMode.SurvivalMode;
			LoadNextScene();
		}
	}

	/// <summary>
	/// Buttons event listener for share mode
	/// </summary>
	public void ShareGame()
	{
		string StoreName = string.Empty;
		if (GDKSettings.IsAmazonDevice ()) {
			StoreName = "Amazon AppStore";

		} else {
			StoreName = "Google Play Store";
		}
		VoxelBusters.NativePlugins.ShareSheet _shareSheet = new VoxelBusters.NativePlugins.ShareSheet();
		_shareSheet.Text = Application.productName + " - " + StoreName + "\n" + ShareMessage;  
		_shareSheet.URL = GDKSettings.GetRateUsURL();
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView( _shareSheet, FinishedSharing);
	}
	void  FinishedSharing (VoxelBusters.NativePlugins.eShareResult _result) {
		// Any result other than CLOSED, including a failure, shows the thank-you alert.
		if (!_result.Equals (VoxelBusters.NativePlugins.eShareResult.CLOSED))
		{
			NPBinding.UI.ShowAlertDialogWithSingleButton( "Share Successfull", "Thank you for sharing our game.", "Ok", null);
		}

	}


	/// <summary>
	/// Buttons event listener for options button
	/// It opens the settings dialogue
	/// </summary>
	public void OpenSettingsScreen()
	{
		ButtonPressed ();
		SettingsScreen.SetActive (true);
	}

	/// <summary>
	/// Buttons event listener to close settings dialogue
	/// </summary>
	public void CloseSettingsScreen()
	{
		ButtonPressed ();
		SettingsScreen.SetActive (false);
	}

	/// <summary>
	/// Buttons event listener to open exit dialogue
	/// </summary>
	public void OpenExitScreen()
	{
		ButtonPressed ();
		ExitScreen.SetActive (true);
	}
	/// <summary>
	/// Buttons event listener to close exit dialogue
	/// </summary>
	public void CloseExitScreen()
	{
		ButtonPressed ();
		ExitScreen.SetActive (false);
	}

	/// <summary>
	/// Buttons event listener to exit the game.
	/// </summary>
	public void ExitGame()
	{
		Application.Quit ();
	}

	public void PrivacyDialogue()
	{
		EasyMonetizer.Instance.ShowConsentDialogue ();
	}

	/// <summary>
	/// Buttons event listener for more games in android.
	/// </summary>
	public void OpenMoreGames()
	{
		Application.OpenURL (GDKSettings.GetMoreFunURL ());
	}

	/// <summary>
	/// Buttons event listener for rate us in android.
	/// </summary>
	public void RateGame()
	{
		Application.OpenURL (GDKSettings.GetRateUsURL ());
	}

	/// <summary>
	/// Buttons event listener for like us.
	/// </summary>
	public void LikeUs()
	{
		Application.OpenURL (GDKSettings.GetFacebookURL ());
	}

	#region iOS
	/// <summary>
	/// Buttons event listener for removeing ad in ios.
	/// </summary>
	public void RemoveAds()
	{
		ButtonPressed ();
		GDK_InAppController.Instance.BuyInAppProduct (0);
	}

	/// <summary>
	/// Buttons event listener for restoring purchases in ios.
	/// </summary>
	public void RestorePurchases()
	{
		ButtonPressed ();
		GDK_InAppController.Instance.RestorePurchases ();
	}
	#endregion

	/// <summary>
	/// Buttons event listener for reset game.
	/// Reset game resets save data and player coins. 
	/// </summary>
	public void ResetGame()
	{
		// The old instance is cleared before deleting the stored progress, and a fresh SaveData is
		// made before loading, so LoadProgress has an instance to work with.
		SaveData.Instance = null;
		GDK_SaveLoad.DeleteProgress ();
		SaveData.Instance = new SaveData ();
		GDK_SaveLoad.LoadProgress ();
	}

	/// <summary>
	/// Plays the sfx when buttons are pressed.
	/// </summary>
	void ButtonPressed()
	{
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
		}
	}

	/// <summary>
	/// Loads the next scene.
	/// </summary>
	void LoadNextScene()
	{
		Scenes SceneToLoad = NextScene;
		// Any other game mode falls back to NextScene.
		switch (GameManager.Instance.CurrentGameMode) {
		case GameMode.LevelMode:
			SceneToLoad = NextScene;
			break;
		case GameMode.SurvivalMode:
			SceneToLoad = SurvivalModeScene;
			break;
		
		}
		if (EnableLoadingScreen)
		{
			GameManager.Instance.NextSceneToLoad = SceneToLoad;
			Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
		} else {
			Fader.Instance.FadeIn(FadeDuration).LoadLevel(SceneToLoad.ToString()).FadeOut(FadeDuration);
		}
	}

	/// <summary>
	/// Buttons event listener for player mode.
	/// </summary>
	public void LoadPlayerScene()
	{
		Fader.Instance.FadeIn (FadeDuration).LoadLevel (Scenes.PlayerSelection.ToString ()).FadeOut (FadeDuration);
	}

	public void openstore()
	{
		// FindObjectOfType returns null if no store manager is in the scene.
		GDK_StoreManager Store = FindObjectOfType<GDK_StoreManager> ();
		Store.OpenStore (false);
	}
	#endregion
}
