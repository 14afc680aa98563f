using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GDK_LoadingScreen : MonoBehaviour {

	/// <summary>
	/// Determines the delay time.
	/// </summary>
	[Sirenix.OdinInspector.BoxGroup ("MainMenu/Scene Settings")]
	[Sirenix.OdinInspector.VerticalGroup ("MainMenu", PaddingTop = 5, PaddingBottom = 5)]
	[SerializeField]
	private float DelayTime;

	/// <summary>
	/// Reference to the loading bar.
	/// </summary>
	[SerializeField]
	[Sirenix.OdinInspector.FoldoutGroup ("UI References")]
	private Image LoadingBar;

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
	/// Asynchronous load of next scene.
	/// </summary>
	AsyncOperation Async;

	/// <summary>
	/// A boolean flag indication status of level load.
	/// If true levels are ready to be activated
	/// </summary>
	bool LevelLoadComplete;

	/// <summary>
	/// Store the identifer of loading scene.
	/// </summary>
	Scenes CurrentScene;

	#region Functions

	/// <summary>
	/// Triggers on scene awake.
	/// </summary>
	void Awake() 
	{
		InitializeAds ();
	}
		
	/// <summary>
	/// Triggers on scene start
	/// </summary>
	void Start()
	{
		InitializeScene ();
		StartCoroutine (StartLevelLoad ());
	}

	/// <summary>
	/// Initializes the ads on scene load.
	/// </summary>
	void InitializeAds()
	{
		//Cache Current scene
		CurrentScene = Scenes.LoadingScreen;
		AdType = GDKSettings.GetCurrentSceneAdType (CurrentScene);
		SequenceID = GDKSettings.GetCurrentSceneSequenceID (CurrentScene);
		EnableAd = GDKSettings.GetCurrentSceneAdStatus (CurrentScene);
		AdsManager.ShowRavenNativeAd();
		AdsManager.ShowNativeAd (SequenceID);
	}

	/// <summary>
	/// Initialize Scene on start
	/// </summary>
	void InitializeScene()
	{
		//Stores stored fader duration in local variable.
		FadeDuration = GDKSettings.GetFadeDuration ();

		//Synchronize loading bar fill amount to 0%.
		LoadingBar.fillAmount = 0;

		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlayMusicLoop(SoundType.MenusMusic);
		}
	}		

	/// <summary>
	/// Synchronizes loading bar value with the async load status.
	/// </summary>
	void Update() 
	{
		//Load the scene in background based on loading bar value
		if (Async != null && !Async.isDone) 
		{
			// Below 80% the bar eases toward real progress. Async.progress stops at 0.9 while
			// activation is held, so after that the bar is eased to 1 instead.
			if (LoadingBar.fillAmount < 0.8f) 
			{
				LoadingBar.fillAmount = Mathf.Lerp (LoadingBar.fillAmount, Async.progress, Time.deltaTime);
			} 
			else if (LoadingBar.fillAmount >= 0.8f && LoadingBar.fillAmount != 1f)
			{
				LoadingBar.fillAmount = Mathf.Lerp (LoadingBar.fillAmount, 1, (Time.deltaTime*5));
				// Activation starts once, when the bar reaches 98% and the load reaches 0.9, which
				// is the held-activation ceiling. The flag stops repeat coroutines.
				if (LoadingBar.fillAmount >= 0.98f && Async.progress >= 0.9f && LevelLoadComplete == false) 
				{
					LevelLoadComplete = true;
					StartCoroutine (ActivateLevel ());
				}
			}	
		}
	}

	/// <summary>
	/// Loads next scene.
	/// </summary>
	IEnumerator StartLevelLoad()
	{
		yield return new WaitForSeconds (DelayTime);
		Async = SceneManager.LoadSceneAsync (GameManager.Instance.NextSceneToLoad.ToString());
		// Activation is held back so the fade and the bar can finish before the new scene appears.
		Async.allowSceneActivation = false;
		yield return Async;
	}

	/// <summary>
	/// Called when Load Scene Async is done StartActivity Async is called to get the new scene.
	/// </summary>
	IEnumerator  ActivateLevel()
	{
		if (GameManager.Instance.NextSceneToLoad.Equals (Scenes.GamePlay) && GameManager.Instance.IsSFXControllerAvailable()) {
			GDK_SFXController.Instance.CrossFadeMusicLoop (SoundType.GamePlayMusic);
		}
		Fader.Instance.FadeIn (FadeDuration);
		// The wait is 0.2 seconds longer than the fade, so the screen is fully covered before the
		// scene switches.
		yield return new WaitForSeconds (FadeDuration+0.2f);
		Async.allowSceneActivation = true;
		AdsManager.HideRavenNativeAd();
		Fader.Instance.FadeOut (FadeDuration);
	}

	#endregion
}
