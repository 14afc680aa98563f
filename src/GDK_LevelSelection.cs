using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class GDK_LevelSelection : MonoBehaviour {

	/// <summary>
	/// Reference to the Main scene for the previous button event listener.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("LevelSelection/Scene Settings")]
	[Sirenix.OdinInspector.VerticalGroup ("LevelSelection", PaddingTop = 5)]
	[SerializeField]
	private Scenes PreviousScene;

	/// <summary>
	/// Reference to the Main scene for the next button event listener.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("LevelSelection/Scene Settings")]
	[SerializeField]
	private Scenes NextScene;

	/// <summary>
	/// A boolean flag indication status of loading screen.
	/// If true a custom loading is presented when game loads gameplay level.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("LevelSelection/Scene Settings")]
	[SerializeField]
	private bool EnableLoadingScreen;

	/// <summary>
	/// A boolean flag indication status of level info panel.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("LevelSelection/Scene Settings")]
	[SerializeField]
	private bool EnableLevelInfo;

	/// <summary>
	/// A boolean flag indication status of Dynamic Labels.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("LevelSelection/Scene Settings")]
	[SerializeField]
	private bool EnableDynamicLabels;


	/// <summary>
	/// Reference to the set of buttons which acts as level select options.
	/// </summary>
	[Sirenix.OdinInspector.VerticalGroup ("UI", PaddingTop = 5)]
	[SerializeField]
	[Sirenix.OdinInspector.FoldoutGroup ("UI/UI References")]
	private GameObject LevelsPanel;

	/// <summary>
	/// Reference to the highlight level panel.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup ("UI/UI References")]
	[SerializeField]
	private GameObject HighlightState;

	/// <summary>
	/// Reference to the info box.
	/// </summary>
	[SerializeField]
	[Sirenix.OdinInspector.FoldoutGroup ("UI/UI References")]
	private GameObject InfoPanel;

	/// <summary>
	/// Reference to the info box text component.
	/// </summary>
	[SerializeField]
	[Sirenix.OdinInspector.FoldoutGroup ("UI/UI References")]
	private Text InfoText;

	/// <summary>
	/// Stores the list of Info Strings corresponding to each level.
	/// </summary>
	[Sirenix.OdinInspector.ListDrawerSettings (Expanded = false, ShowIndexLabels = true, DraggableItems = false, ShowPaging = true, NumberOfItemsPerPage = 10)]
	[SerializeField]
	[Sirenix.OdinInspector.ShowIf ("EnableLevelInfo", true)]
	[Multiline]
	[Sirenix.OdinInspector.VerticalGroup ("LevelInfo", PaddingTop = 5)]
	private string[] LevelInfo;

	/// <summary>
	/// A boolean flag indication whether ad is enabled for current scene.
	/// </summary>
	private bool EnableAd;

	/// <summary>
	/// Stores the adType in which ad is displayed.
	/// </summary>
	private AdTypes AdType;

	/// <summary>
	/// Stores the sequence index to display on ad.
	/// </summary>
	private int SequenceID;

	/// <summary>
	/// Constant that stores the duration of fader.
	/// </summary>
	private float FadeDuration = 0.5f;

	/// <summary>
	/// Determines playable levels in the selection screen.
	/// </summary>
	private int PlayableLevels = 10;

	/// <summary>
	/// A boolean flag indication the status of level lock.
	/// </summary>
	private bool LockLevels;

	/// <summary>
	/// Store the current scene identifier.
	/// </summary>
	private Scenes CurrentScene;

	/// <summary>
	/// A boolean flag to determine if player is loading another scene to avoid multi touch on buttons
	/// </summary>
	private bool StartLoadNextScene;

	/// <summary>
	/// List that consists of Level Buttons.
	/// </summary>
	List<Button> LevelButtons = new List<Button>();


	#region Functions

	/// <summary>
	/// Triggers when scene loads
	/// </summary>
	void Awake()
	{
		// Game state must be initialized before InitializeAds reads the per-scene settings.
		GameManager.Instance.InitializeGame ();
		AdsManager.DestroyIcon ();
		InitializeAds ();
	}

	/// <summary>
	/// Initialize Scene on start
	/// </summary>
	void Start()
	{
		InitializeScene ();
		InitializeLevels ();

		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlayMusicLoop(SoundType.MenusMusic);
		}

		AdsManager.SceneLoadEvent (CurrentScene.ToString());
	}

	/// <summary>
	/// Initializes the ads on scene load.
	/// </summary>
	void InitializeAds()
	{
		//Cache Current scene
		CurrentScene = Scenes.LevelSelection;
		AdType = GDKSettings.GetCurrentSceneAdType (CurrentScene);
		SequenceID = GDKSettings.GetCurrentSceneSequenceID (CurrentScene);
		EnableAd = GDKSettings.GetCurrentSceneAdStatus (CurrentScene);
		AdsManager.ShowAds (SequenceID, EnableAd, AdType, CurrentScene);
	}

	/// <summary>
	/// Initializes the scene on start.
	/// </summary>
	void InitializeScene()
	{
		//Stores the number of playable levels in local variable.
		PlayableLevels = GDKSettings.GetPlayableLevels ();

		LockLevels = GDKSettings.GetLevelLockStatus ();

		//Stores stored fader duration in local variable.
		FadeDuration = GDKSettings.GetFadeDuration ();

		//Make highlight panel to be inactive on start.
		HighlightState.SetActive(false);

		//Create infobox state based on settings
		if (EnableLevelInfo) {
			InfoPanel.SetActive (true);
		} else {
			InfoPanel.SetActive (false);
		}

	}

	/// <summary>
	/// Generate levels options based on conditions.
	/// </summary>
	void InitializeLevels()
	{
		// Buttons are renamed 1..n in hierarchy order, so the following sort by parsed name keeps
		// that same order.
		Button[] levels = LevelsPanel.transform.GetComponentsInChildren<Button> ();
		for (int i = 0; i < levels.Length; i++) {
			levels [i].gameObject.name = (i + 1).ToString ();
			LevelButtons.Add (levels [i]);
		}

		LevelButtons = LevelButtons.OrderBy (x => int.Parse(x.gameObject.name)).ToList();
		for (int i = 0; i < LevelButtons.Count; i++) {
			
			//Set Level Label
			int Level = i + 1;

			if (EnableDynamicLabels) {
				LevelButtons [i].GetComponentInChildren<Text> ().text = Level.ToString ();
				LevelButtons [i].GetComponentInChildren<Text> ().enabled = true;
			} else {
				LevelButtons [i].GetComponentInChildren<Text> ().enabled = false;
			}

			//Add button listener
			LevelButtons [i].onClick.AddListener (() => {
				SelectLevel (Level);
			});
			if(GameManager.Instance.IsSFXControllerAvailable())
			{
				LevelButtons[i].onClick.AddListener(()=>{
					GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
				});
			}
			//Intially select level determines on state
			SelectLevel (Level);
		}
		// With locking on, the saved level is capped at PlayableLevels. For example, a saved level
		// of 12 with 10 playable levels selects level 10.
		if (LockLevels) {
			if (SaveData.Instance.Level > PlayableLevels) {
				SelectLevel (PlayableLevels);
			} else {
				SelectLevel (SaveData.Instance.Level);
			}
		} else {
			SelectLevel (1);
		}
	}

	/// <summary>
	/// Function stores the current level value.
	/// </summary>
	/// <param name="Level">Level.</param>
	void SelectLevel(int Level)
	{
		GameManager.Instance.CurrentLevel = Level;
		// Info text changes only when the level has an entry; out-of-range levels keep the
		// previous text.
		if (LevelInfo != null && Level > 0 && Level <= LevelInfo.Length) {
			InfoText.text = LevelInfo [Level-1];
		}
		SwitchLevelState (Level);
	}

	/// <summary>
	/// Switchs the state of the level buttons.
	/// The panel is highlighted for current level
	/// </summary>
	/// <param name="Level">Level.</param>
	void SwitchLevelState(int Level)
	{
		for (int i = 0; i < LevelButtons.Count; i++) {
			//Select all level and highlight current level
			if (!LockLevels) {
				// Unlocked buttons below PlayableLevels are enabled, and the rest are disabled
				// with their label hidden. The highlighted button is not touched here and keeps
				// its previous interactable state.
				if (i < PlayableLevels) {
					if (i == (Level - 1)) {
						HighlightState.SetActive (true);
						// The highlight is reparented onto the selected button, and zero offsets
						// stretch it to fill that button's rect.
						HighlightState.transform.SetParent (LevelButtons [i].gameObject.transform);
						HighlightState.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
						HighlightState.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
					} else {
						LevelButtons [i].interactable = true;
					}
				} else {
					LevelButtons [i].interactable = false;
					LevelButtons [i].GetComponentInChildren<Text> ().enabled = false;
				}
			} else if (LockLevels) {
				//Select level till Save Data level and highlight current level
				if (i < SaveData.Instance.Level && i < PlayableLevels) {
					if (i == (Level - 1)) {
						HighlightState.SetActive (true);
						HighlightState.transform.SetParent (LevelButtons [i].gameObject.transform);
						HighlightState.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
						HighlightState.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
					} else {
						LevelButtons [i].interactable = true;
					}
				} else {
					LevelButtons [i].interactable = false;
					LevelButtons [i].GetComponentInChildren<Text> ().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Plays sfx when buttons are pressed.
	/// </summary>
	void ButtonPressed()
	{
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
		}
	}

	/// <summary>
	/// Play button pressed sfx, triggers load of next scene based on conditions on click of next button.
	/// </summary>
	public void NextButton()
	{
		// The flag is never reset; the scene change creates a fresh instance, so this blocks
		// repeated taps until then.
		if(!StartLoadNextScene)
		{
			StartLoadNextScene = true;
			GameManager.Instance.SessionStartScene = CurrentScene;
			ButtonPressed();
			if (EnableLoadingScreen)
			{	
				// The loading screen reads NextSceneToLoad, so it must be set before LoadingScreen
				// loads.
				GameManager.Instance.NextSceneToLoad = NextScene;
				Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
			} else {
				Fader.Instance.FadeIn(FadeDuration).LoadLevel(NextScene.ToString()).FadeOut(FadeDuration);
			}
		}
	}

	/// <summary>
	/// Plays sfx on click of back button and awakes to load previous scene.
	/// </summary>
	public void BackButton()
	{
		if(!StartLoadNextScene)
		{
			ButtonPressed();
			StartLoadNextScene = true;
			LoadPreviousScene ();
		}
	}

	/// <summary>
	/// Loads the previous level.
	/// </summary>
	void LoadPreviousScene()
	{
		Fader.Instance.FadeIn(FadeDuration).LoadLevel(PreviousScene.ToString()).FadeOut(FadeDuration);
	}

	#endregion 
}
