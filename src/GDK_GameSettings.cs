using UnityEngine;
using UnityEngine.UI;

public class GDK_GameSettings : MonoBehaviour {

	/// <summary>
	/// Reference to music slider component.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup("UI Panels")]
	public Slider MusicSlider;

	/// <summary>
	/// Reference to sfx slider component.
	/// </summary>
	[Sirenix.OdinInspector.FoldoutGroup("UI Panels")]
	public Slider SFXSlider;

	#region Functions

	/// <summary>
	/// Triggers when ever this panel is enabled
	/// The volume values are update with stored values.
	/// </summary>
	void OnEnable() {
		LoadStoredValues();
	}

	/// <summary>
	/// Loads the stored volumes.
	/// </summary>
	void LoadStoredValues()
	{
		// Sliders are set from the saved values, so the panel always opens on what was last
		// applied, not on unsaved edits.
		MusicSlider.value = SaveData.Instance.MusicVolume;
		SFXSlider.value = SaveData.Instance.SFXVolume;
	}

	/// <summary>
	/// Sets the music volume.
	/// </summary>
	public void SetMusicVolume()
	{
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.SetMusicVolume(MusicSlider.value);
		}
	}

	/// <summary>
	/// Sets the sfx volume.
	/// </summary>
	public void SetSFXVolume()
	{
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.SetSFXVolume(SFXSlider.value);
		}
	}

	/// <summary>
	/// Buttons event listeners for Apply button.
	/// </summary>
	public void SaveSettings()
	{
		// Only Apply writes slider values back to SaveData; live changes made through
		// SetMusicVolume and SetSFXVolume stay unsaved until this runs.
		SaveData.Instance.MusicVolume = MusicSlider.value;
		SaveData.Instance.SFXVolume = SFXSlider.value;
		GDK_SaveLoad.SaveProgress();

		gameObject.SetActive (false);
	}

	/// <summary>
	/// Buttons event listeners for Discard button.
	/// </summary>
	public void DiscardSettings()
	{
		// Discard resets the sliders and then asks the controller to reload its volumes, so the
		// audio drops any live preview too.
		LoadStoredValues();
		if(GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.LoadDefaultVolumes();
		}

		gameObject.SetActive (false);
	}

	#endregion Functions
}
