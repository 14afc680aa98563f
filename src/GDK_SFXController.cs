/*
 * Persistent singleton that owns two audio sources: one for the looping background track and one
 * for one-shot effects. It also owns a mixer whose exposed MusicVolume and SFXVolume parameters
 * are loaded from SaveData at start. Music is started, paused, stopped or cross-faded by
 * SoundType. The cross-fade is a coroutine that fades the current track to silence, swaps the
 * clip, then starts itself again to fade back up. The Initialized flag is shared by the play, stop
 * and cross-fade paths, so menu music is not restarted while it is already running.
 */
using UnityEngine.Audio;
using UnityEngine;
using System;
using System.Collections;
using Sirenix.OdinInspector;

public class GDK_SFXController : MonoBehaviour
{
	#region Singleton
	//Static reference of Audio Manager for Singleton behaviour
	public static GDK_SFXController Instance { get; private set; }
	#endregion
	#region Enums
	private enum FadeType { In, Out}
	#endregion
	#region Editor Variables

	//Audio Sources
	[FoldoutGroup("BGMusic/Background Music")]
	[SerializeField] [VerticalGroup("BGMusic", PaddingTop = 5)] AudioClip GameSplash;
	[SerializeField] [FoldoutGroup("BGMusic/Background Music")] AudioClip MenusMusic;
	[FoldoutGroup("BGMusic/Background Music")] [SerializeField] AudioClip GamePlayMusic;

	[BoxGroup("BGMusic/Background Music/Music Volumes", true, false, 0)] [Range(0,1)] [SerializeField] float MenusMusicVolume;
	[BoxGroup("BGMusic/Background Music/Music Volumes", true, false, 0)] [Range(0, 1)] [SerializeField] float GamePlayVolume;

	[SerializeField] [FoldoutGroup("GamePlay/GamePlay SFX")] [VerticalGroup("GamePlay", PaddingTop = 5)] AudioClip LevelComplete;
	[SerializeField] [FoldoutGroup("GamePlay/GamePlay SFX")] AudioClip LevelFailed;
	[SerializeField] [FoldoutGroup("GamePlay/GamePlay SFX")] AudioClip CountDown;
	
	[VerticalGroup("UI", PaddingTop = 5)]
	[SerializeField] [FoldoutGroup("UI/UI SFX")] AudioClip ButtonPress;
	[SerializeField] [FoldoutGroup("UI/UI SFX")] AudioClip VirtualItemPurchase;
	[FoldoutGroup("UI/UI SFX")] [SerializeField] AudioClip CurrencyItemPurchase;

	[VerticalGroup("AudioSources", PaddingTop = 5)]
	[SerializeField] [FoldoutGroup("AudioSources/Audio Sources")] AudioSource BGAudioSource;
	[SerializeField] [FoldoutGroup("AudioSources/Audio Sources")] AudioSource SFXAudioSource;

	[VerticalGroup("AudioMixer", PaddingTop = 5)]
	[FoldoutGroup("AudioMixer/Audio Mixers")] [SerializeField] AudioMixer SoundMixer;
	/// <summary>
	/// True once PlayMusicLoop has started menu music. StopMusicLoop and a cross-fade to gameplay
	/// music clear it, so the next menu request starts the track again.
	/// </summary>
	private bool Initialized = false;
	private float tempMusicVolume;
	private float tempSFXVolume;

	[SerializeField] [BoxGroup("SFXSettings/SFX Settings", true, false, 0)] [VerticalGroup("SFXSettings", PaddingTop = 5)] [Range(0, 2)] float SoundFadeDuration = 0.5f;
	#endregion

	#region Unity Methods
	void Awake()
	{
		//All scene will refer to this manager without making or finding multiple instances 
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
    {
		// The game is initialized first, then the saved volumes are pushed into the mixer.
		GameManager.Instance.InitializeGame();
		LoadDefaultVolumes();
    }

	#endregion
	#region Public Methods

	/// <summary>
	/// For Background Music
	/// </summary>
	/// <param name="audioType"></param>

	public void PlayMusicLoop(SoundType audioType)
	{
		switch (audioType)
		{
			case SoundType.MenusMusic:
				// Repeated menu requests are ignored while the flag is set, so the track keeps
				// playing instead of restarting.
				if (!Initialized)
				{
					Initialized = true;
					BGAudioSource.volume = MenusMusicVolume;
					BGAudioSource.clip = MenusMusic;
					BGAudioSource.Play();
				}
				break;
			
			case SoundType.GamePlayMusic:
				// Gameplay music has no such guard and restarts on every call; it keeps whatever
				// volume the source currently has.
				BGAudioSource.clip = GamePlayMusic;
				BGAudioSource.Play();
				break;
		}

	}

	public void PauseMusicLoop()
	{
		BGAudioSource.Pause();
	}

	public void ResumMusicLoop()
	{
		BGAudioSource.UnPause();
	}

	public void StopMusicLoop()
	{
		Initialized = false;
		BGAudioSource.Stop();
	}

	public void CrossFadeMusicLoop(SoundType audioType)
	{
		AudioClip tempAudioClip = null;
		switch (audioType)
		{
			case SoundType.MenusMusic:
				tempAudioClip = MenusMusic;
				break;

			case SoundType.GamePlayMusic:
				Initialized = false;
				tempAudioClip = GamePlayMusic;
				break;
		}
		// Only the fade-out is started here; the coroutine itself plays the new clip and launches
		// the fade-in.
		StartCoroutine(FadeSwitchAudio(SoundFadeDuration, FadeType.Out, tempAudioClip));
	}

	private IEnumerator FadeSwitchAudio(float timer, FadeType fadeType, AudioClip audio)
	{
		//Fade in AudioManager's audioSources
		float start = fadeType == FadeType.In ? 0f : BGAudioSource.volume;
		float i = 0.0f;
		// This is the progress rate per second. With SoundFadeDuration 0.5, step is 2, so at 60
		// frames per second i rises by about 0.033 per frame and each fade lasts about 30 frames.
		// A duration of 0 makes step infinite, and the fade finishes in one frame.
		float step = 1.0f / timer;

		// Lerp clamps its factor, so the last pass, where i has passed 1, sets exactly the target
		// volume before the loop exits.
		while (i <= 1.0f)
		{
			// Unscaled time keeps the fade running while Time.timeScale is 0, as when the store is
			// opened with time stopped.
			i += step * Time.unscaledDeltaTime;
			// The fade-out ends in silence; the fade-in ends at GamePlayVolume whichever clip is
			// being switched in.
			BGAudioSource.volume = Mathf.Lerp(start, fadeType == FadeType.In ? GamePlayVolume : 0f, i);
			yield return null;
		}

		//Fade out non reserved uiAudioSource when reserved source fades out before it plays the new clip (fade in)
		if (fadeType.Equals(FadeType.Out))
		{
			BGAudioSource.clip = audio;
			BGAudioSource.Play();
			// The fade-in runs as a new coroutine with FadeType.In, which skips this branch and so
			// ends the chain.
			StartCoroutine(FadeSwitchAudio(SoundFadeDuration, FadeType.In, audio));
		}
	}

	public void PlaySingleSFX(SoundType audioType)
	{
		// All effects share one source, so playing a new clip cuts off any effect still sounding.
		// A type with no case here replays the last assigned clip.
		switch (audioType)
		{
			case SoundType.GameSplash:
				SFXAudioSource.clip = GameSplash;
				break;

			case SoundType.LevelComplete:
				SFXAudioSource.clip = LevelComplete;
				break;

			case SoundType.LevelFailed:
				SFXAudioSource.clip = LevelFailed;
				break;

			case SoundType.ButtonPressed:
				SFXAudioSource.clip = ButtonPress;
				break;

			case SoundType.CountDown:
				SFXAudioSource.clip = CountDown;
				break;


			case SoundType.CurrencyItemPurchase:
				SFXAudioSource.clip = CurrencyItemPurchase;
				break;

			case SoundType.VirtualItemPurchased:
				SFXAudioSource.clip = VirtualItemPurchase;
				break;
		}
		SFXAudioSource.Play();
	}

	public void SetMusicVolume(float volume)
	{
		// The value goes straight to the exposed mixer parameter, so it must be in that
		// parameter's units. LoadDefaultVolumes writes the same two names from saved data.
		SoundMixer.SetFloat("MusicVolume", volume);
	}				

	public void SetSFXVolume(float volume)

	{
		SoundMixer.SetFloat("SFXVolume", volume);
	}

	public void LoadDefaultVolumes()
	{
		SoundMixer.SetFloat("MusicVolume", SaveData.Instance.MusicVolume);
		SoundMixer.SetFloat("SFXVolume", SaveData.Instance.SFXVolume);
	}

	#endregion
}
