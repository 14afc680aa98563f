/*
 * Builds each scene's object tree in code. Register binds every Scenes name to a builder. A
 * builder creates the game objects, sets the components' fields by name through SetField, and
 * hooks button and slider events to component methods. The helpers parent each new object under
 * the one given, so a panel's SetActive(false) hides all its children until the panel is activated
 * again.
 */
using System.Collections.Generic;
using System.Reflection;
using BrireLio.EasyMonetizer;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene files' part: each builder makes a scene's objects, fills the components' serialized
/// fields and wires each button to the method the scene wires it to.
/// </summary>
public static class SceneBuilders
{
	public static void Register()
	{
		// Each scene is keyed by its enum name, the same string Program loads. The builders for
		// GamePlay and PlayerSelection add no objects.
		Engine.RegisterScene(Scenes.MainMenu.ToString(), BuildMainMenu);
		Engine.RegisterScene(Scenes.LevelSelection.ToString(), BuildLevelSelection);
		Engine.RegisterScene(Scenes.LoadingScreen.ToString(), BuildLoadingScreen);
		Engine.RegisterScene(Scenes.GamePlay.ToString(), () => { });
		Engine.RegisterScene(Scenes.PlayerSelection.ToString(), () => { });
	}

	#region MainMenu
	private static void BuildMainMenu()
	{
		new GameObject("GDK_Initializer").AddComponent<GDK_Initializer>();
		BuildSFXController();

		GDK_NotificationManager notifications = new GameObject("GDK_NotificationManager").AddComponent<GDK_NotificationManager>();
		notifications.TimeValue = 24;
		notifications.Title = Application.productName;
		notifications.Messages = new[] { "Your coins are waiting for you !", "New levels to beat today.", "Come back and beat your best score !" };

		new GameObject("GDK_InAppController").AddComponent<GDK_InAppController>();
		BuildCrossPromo();
		BuildStore();

		GameObject menuObject = new GameObject("GDK_MainMenu");
		GDK_MainMenu menu = menuObject.AddComponent<GDK_MainMenu>();
		SetField(menu, "NextScene", Scenes.LevelSelection);
		SetField(menu, "EnableSurvivalMode", true);
		SetField(menu, "SurvivalModeScene", Scenes.GamePlay);
		SetField(menu, "ShareMessage", "Can you beat my score ?");
		SetField(menu, "Coins", MakeText(menuObject, "Coins", "0"));
		// The free-coins button is wired to menu.ShowRewardedVideo, and the Freecoins field
		// receives its game object, not the Button.
		SetField(menu, "Freecoins", MakeButton(menuObject, "FreeCoins", menu.ShowRewardedVideo).gameObject);

		GameObject settingsScreen = MakeChild(menuObject, "SettingsScreen");
		GDK_GameSettings settings = settingsScreen.AddComponent<GDK_GameSettings>();
		// The slider's float is dropped, because both setters take no argument. The lambdas read
		// settings only when a value changes, which is after this line has assigned it.
		settings.MusicSlider = MakeSlider(settingsScreen, "MusicSlider", value => settings.SetMusicVolume());
		settings.SFXSlider = MakeSlider(settingsScreen, "SFXSlider", value => settings.SetSFXVolume());
		MakeButton(settingsScreen, "Apply", settings.SaveSettings);
		MakeButton(settingsScreen, "Discard", settings.DiscardSettings);
		MakeButton(settingsScreen, "CloseSettings", menu.CloseSettingsScreen);
		// Each screen is filled, then deactivated, then handed to the menu. Its buttons exist but
		// cannot be clicked until the screen is activated, because click only finds active
		// objects.
		settingsScreen.SetActive(false);
		SetField(menu, "SettingsScreen", settingsScreen);

		GameObject exitScreen = MakeChild(menuObject, "ExitScreen");
		MakeButton(exitScreen, "Yes", menu.ExitGame);
		MakeButton(exitScreen, "No", menu.CloseExitScreen);
		exitScreen.SetActive(false);
		SetField(menu, "ExitScreen", exitScreen);

		// These buttons sit directly under the menu object, and each one calls one GDK_MainMenu
		// method.
		MakeButton(menuObject, "Play", menu.PlayLevelsMode);
		MakeButton(menuObject, "Survival", menu.PlaySurvivalMode);
		MakeButton(menuObject, "Share", menu.ShareGame);
		MakeButton(menuObject, "Settings", menu.OpenSettingsScreen);
		MakeButton(menuObject, "Exit", menu.OpenExitScreen);
		MakeButton(menuObject, "Privacy", menu.PrivacyDialogue);
		MakeButton(menuObject, "MoreGames", menu.OpenMoreGames);
		MakeButton(menuObject, "RateUs", menu.RateGame);
		MakeButton(menuObject, "LikeUs", menu.LikeUs);
		MakeButton(menuObject, "RemoveAds", menu.RemoveAds);
		MakeButton(menuObject, "RestorePurchases", menu.RestorePurchases);
		MakeButton(menuObject, "ResetGame", menu.ResetGame);
		MakeButton(menuObject, "Players", menu.LoadPlayerScene);
		MakeButton(menuObject, "Store", menu.openstore);
	}

	private static void BuildSFXController()
	{
		GameObject audio = new GameObject("GDK_SFXController");
		GDK_SFXController sfx = audio.AddComponent<GDK_SFXController>();
		// The music and SFX sources each sit on their own child object, so Show lists them under
		// GDK_SFXController with their clip and volume.
		SetField(sfx, "BGAudioSource", MakeChild(audio, "Music").AddComponent<AudioSource>());
		SetField(sfx, "SFXAudioSource", MakeChild(audio, "SFX").AddComponent<AudioSource>());
		SetField(sfx, "SoundMixer", new AudioMixer { name = "SoundMixer" });
		// Each clip name is also the name of the controller field it fills, so a clip added here
		// needs a field with exactly that name.
		foreach (string clip in new[] { "GameSplash", "MenusMusic", "GamePlayMusic", "LevelComplete", "LevelFailed", "CountDown", "ButtonPress", "VirtualItemPurchase", "CurrencyItemPurchase" })
		{
			SetField(sfx, clip, new AudioClip { name = clip });
		}
		SetField(sfx, "MenusMusicVolume", 0.8f);
		SetField(sfx, "GamePlayVolume", 0.6f);
	}

	/// <summary>
	/// The cross-promo handler with its icon and native widgets, and the interstitial under a root
	/// of its own, whose animator's DismissAd trigger ends in DestroyAd.
	/// </summary>
	private static void BuildCrossPromo()
	{
		GameObject handlerObject = new GameObject("RavenAdsHandler");
		RavenAdsHandler handler = handlerObject.AddComponent<RavenAdsHandler>();

		Button icon = MakeButton(handlerObject, "IconAd", null);
		// The listener can only be added once the functionality component exists, so the button is
		// made without one and wired afterwards. It starts inactive.
		handler.IconAd = icon.gameObject.AddComponent<IconAdFunctionality>();
		icon.onClick.AddListener(handler.IconAd.OpenStoreLink);
		icon.gameObject.SetActive(false);

		Button native = MakeButton(handlerObject, "NativeAd", null);
		handler.NativeAd = native.gameObject.AddComponent<NativeAdFunctionality>();
		native.onClick.AddListener(handler.NativeAd.OpenStoreLink);
		native.gameObject.SetActive(false);

		// The interstitial gets a root object of its own instead of sitting under the handler, so
		// its active state does not follow the handler's. Its Image starts disabled.
		Button interstitial = MakeButton(new GameObject("CrossPromoInterstitial"), "InterstitialAd", null);
		interstitial.GetComponent<Image>().enabled = false;
		interstitial.GetComponent<Image>().sprite = new Sprite { name = "CrossPromoImage" };
		InterstitialAdFunctionality ad = interstitial.gameObject.AddComponent<InterstitialAdFunctionality>();
		interstitial.onClick.AddListener(ad.OpenStoreLink);
		Animator animator = interstitial.gameObject.AddComponent<Animator>();
		// The animator's Events table maps each trigger name to a method name on the same object.
		animator.Events["ShowAd"] = "ShowAdBackground";
		animator.Events["DismissAd"] = "DestroyAd";
		Button dismiss = MakeButton(interstitial.gameObject, "DismissAd", ad.DismissAd);
		// The dismiss button starts hidden and is wired to DismissAd. The dismissButton and
		// dismissButtonDelay fields hand it and its delay to the ad.
		dismiss.gameObject.SetActive(false);
		SetField(ad, "adAnim", animator);
		SetField(ad, "dismissButton", dismiss.gameObject);
		SetField(ad, "dismissButtonDelay", 2f);
		handler.InterstitialAd = ad;
	}

	private static void BuildStore()
	{
		GameObject storeObject = new GameObject("GDK_StoreManager");
		GDK_StoreManager store = storeObject.AddComponent<GDK_StoreManager>();
		GameObject panel = MakeChild(storeObject, "StorePanel");
		SetField(store, "StorePanel", panel);
		SetField(store, "Coins", MakeText(panel, "StoreCoins", "0"));
		MakeButton(panel, "CloseStore", store.CloseStore);

		// One coin-priced virtual item at 100. Its ItemButton comes from MakeItemButton, with
		// blank Name and Price texts and an Icon image.
		SetField(store, "VirtualItems", new List<GDK_StoreManager.VirtualItem>
		{
			new GDK_StoreManager.VirtualItem { Name = "100 Bullets", Description = "One hundred bullets.", Identifier = "onehundred_bullets", Currency = CurrencyTypes.Coins, Price = 100, Icon = new Sprite { name = "Bullets" }, ItemButton = MakeItemButton(panel, "onehundred_bullets") },
		});

		// The coin packs are billing products 1 and 2 of NPSettings.asset.
		SetField(store, "CurrencyItems", new List<GDK_StoreManager.CurrencyItem>
		{
			new GDK_StoreManager.CurrencyItem("Coin Pack", 1, "500 coins added to your wallet !", "com.oblerix.coindash.coins500") { Price = "$0.99", CurrencyType = CurrencyTypes.Coins, AmountToGive = 500, Icon = new Sprite { name = "CoinPack" }, ItemButton = MakeItemButton(panel, "coins500") },
			new GDK_StoreManager.CurrencyItem("Coin Chest", 2, "1500 coins added to your wallet !", "com.oblerix.coindash.coins1500") { Price = "$1.99", CurrencyType = CurrencyTypes.Coins, AmountToGive = 1500, Icon = new Sprite { name = "CoinChest" }, ItemButton = MakeItemButton(panel, "coins1500") },
		});
	}

	/// <summary>
	/// Store item buttons get no click listener here, only blank Name and Price texts and an Icon
	/// image as children.
	/// </summary>
	private static Button MakeItemButton(GameObject parent, string name)
	{
		Button button = MakeButton(parent, name, null);
		MakeText(button.gameObject, "Name", string.Empty);
		MakeText(button.gameObject, "Price", string.Empty);
		MakeChild(button.gameObject, "Icon").AddComponent<Image>();
		return button;
	}
	#endregion

	#region LevelSelection and LoadingScreen
	private static void BuildLevelSelection()
	{
		GameObject selectionObject = new GameObject("GDK_LevelSelection");
		GDK_LevelSelection selection = selectionObject.AddComponent<GDK_LevelSelection>();
		SetField(selection, "PreviousScene", Scenes.MainMenu);
		SetField(selection, "NextScene", Scenes.GamePlay);
		SetField(selection, "EnableLoadingScreen", true);
		SetField(selection, "EnableLevelInfo", true);
		SetField(selection, "EnableDynamicLabels", true);
		SetField(selection, "LevelInfo", new[] { "Learn to run.", "Jump the gaps.", "Mind the spikes.", "Collect every coin.", "Beat the clock." });

		GameObject levels = MakeChild(selectionObject, "LevelsPanel");
		// Makes twelve buttons, all named Level, each with an empty Label child. A click on Level
		// picks the first active, interactable one. LevelInfo holds five texts.
		for (int i = 0; i < 12; i++)
		{
			MakeText(MakeButton(levels, "Level", null).gameObject, "Label", string.Empty);
		}
		SetField(selection, "LevelsPanel", levels);
		SetField(selection, "HighlightState", MakeChild(selectionObject, "Highlight"));
		GameObject info = MakeChild(selectionObject, "InfoPanel");
		SetField(selection, "InfoPanel", info);
		SetField(selection, "InfoText", MakeText(info, "InfoText", string.Empty));

		MakeButton(selectionObject, "Next", selection.NextButton);
		MakeButton(selectionObject, "Back", selection.BackButton);
	}

	private static void BuildLoadingScreen()
	{
		GameObject screen = new GameObject("GDK_LoadingScreen");
		GDK_LoadingScreen loading = screen.AddComponent<GDK_LoadingScreen>();
		SetField(loading, "DelayTime", 0.5f);
		SetField(loading, "LoadingBar", MakeChild(screen, "LoadingBar").AddComponent<Image>());
	}
	#endregion

	#region Helpers
	/// <summary>
	/// Sets a serialized field, private ones included, as a scene file does.
	/// </summary>
	public static void SetField(object target, string field, object value)
	{
		// GetField returns null for a name the type does not declare, so a misspelt name throws
		// here instead of being ignored. The value must be assignable to the field's type.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static GameObject MakeChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting makes activeInHierarchy follow the parent, which Program's lookups and Show
		// rely on.
		child.transform.SetParent(parent.transform);
		return child;
	}

	private static Text MakeText(GameObject parent, string name, string text)
	{
		Text label = MakeChild(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	private static Button MakeButton(GameObject parent, string name, UnityAction onClick)
	{
		GameObject buttonObject = MakeChild(parent, name);
		// Every button gets an Image first, because click skips buttons whose Image is disabled. A
		// null onClick leaves the button with no listener.
		buttonObject.AddComponent<Image>();
		Button button = buttonObject.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	private static Slider MakeSlider(GameObject parent, string name, UnityAction<float> onValueChanged)
	{
		Slider slider = MakeChild(parent, name).AddComponent<Slider>();
		slider.onValueChanged.AddListener(onValueChanged);
		return slider;
	}
	#endregion
}
