/*
 * Plays the game's scenes through Session. Each test may seed the save file with Saved(coins,
 * level, music, sfx), then starts on the main menu. It then clicks buttons, slides sliders,
 * presses keys, answers dialogs or waits, and checks scene names, on-screen text, audio clips,
 * mixer values, opened URLs, the save file and the log. Engine.Run advances time directly, where a
 * test needs to look between steps of a fade or a loading bar.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BrireLio.EasyMonetizer;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// One test a player job, driven through the host's commands on its scenes.
/// </summary>
public class PlayerJobTests
{
	/// <summary>
	/// Needs an object of that name carrying a Text component; a missing object fails the test with
	/// an exception rather than an assertion.
	/// </summary>
	private static string TextOf(string name)
	{
		return Session.Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void MainMenuOpensOnSavedDataAndSkipsTheInterstitialOnlyOnTheFirstVisit()
	{
		using Session session = new Session().Saved(coins: 120).Start();
		Assert.Equal("120", TextOf("Coins"));
		Assert.Equal("MenusMusic", Session.Music.clip.name);
		Assert.True(Session.Music.isPlaying);
		Assert.NotNull(Session.Find("IconAd"));
		Assert.NotNull(Session.Find("FreeCoins"));
		Assert.Null(Session.Find("SettingsScreen"));
		Assert.Null(Session.Find("ExitScreen"));
		Assert.Contains("scene loaded MainMenu", session.Log.ToString());
		// The first main-menu visit shows no interstitial; the Play then Back round trip below
		// brings the menu back, and interstitial 0 from AdMob is logged only then.
		Assert.DoesNotContain("interstitial 0", session.Log.ToString());

		session.Run("click Play", "click Back");
		Assert.Equal("MainMenu", Engine.SceneName);
		Assert.Contains("interstitial 0 from AdMob", session.Log.ToString());
	}

	[Fact]
	public void PlayAndSurvivalLoadTheirScenesAfterTheFade()
	{
		using Session session = new Session().Start();
		// Invoking onClick directly runs no time, so the scene change can be watched. After 0.3 s
		// the fade is still on MainMenu, and after a further 1 s LevelSelection is loaded.
		Session.Find("Play").GetComponent<Button>().onClick.Invoke();
		Engine.Run(0.3f);
		Assert.Equal("MainMenu", Engine.SceneName);
		Engine.Run(1f);
		Assert.Equal("LevelSelection", Engine.SceneName);
		Assert.Equal(GameMode.LevelMode, GameManager.Instance.CurrentGameMode);

		// The click command ends with the next scene already loaded, so it must let the fade run
		// out, unlike the bare Invoke above.
		session.Run("click Back", "click Survival");
		Assert.Equal("GamePlay", Engine.SceneName);
		Assert.Equal(GameMode.SurvivalMode, GameManager.Instance.CurrentGameMode);
	}

	[Fact]
	public void SettingsPanelAppliesAndDiscardsVolumes()
	{
		using Session session = new Session().Saved(music: -10f, sfx: -5f).Start();
		session.Run("click Settings");
		Assert.Equal(-10f, Session.Find("MusicSlider").GetComponent<Slider>().value);
		// Sliding changes the mixer at once, before Apply; Apply then writes the value into the
		// save file and closes the panel.
		session.Run("slide MusicSlider -20");
		Assert.Equal(-20f, Session.Mixer("MusicVolume"));
		session.Run("click Apply");
		Assert.Null(Session.Find("SettingsScreen"));
		Assert.Contains("\"MusicVolume\":-20", File.ReadAllText(session.SavePath));

		// Discard puts SFX back to its saved -5, while Music keeps the -20 applied in the previous
		// round.
		session.Run("click Settings", "slide SFXSlider -30", "click Discard");
		Assert.Equal(-5f, Session.Mixer("SFXVolume"));
		Assert.Equal(-20f, Session.Mixer("MusicVolume"));
	}

	[Fact]
	public void ExitDialogOpensFromTheBackKeyClosesAndQuits()
	{
		using Session session = new Session().Start();
		// The Escape key opens the same exit dialog as the Exit button used below.
		session.Run("key Escape");
		Assert.NotNull(Session.Find("ExitScreen"));
		session.Run("click No");
		Assert.Null(Session.Find("ExitScreen"));
		session.Run("click Exit", "click Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void FreeCoinsGiveFiftyToOneHundred()
	{
		using Session session = new Session().Saved(coins: 10).Start();
		session.Run("click FreeCoins");
		// A gift of 50 to 100 coins on top of the seeded 10 gives the range 60 to 110, and the
		// on-screen counter must match the saved total.
		Assert.InRange(SaveData.Instance.Coins, 60, 110);
		Assert.Equal(SaveData.Instance.Coins.ToString(), TextOf("Coins"));
	}

	[Theory]
	[InlineData("COMPLETED", true)]
	[InlineData("CLOSED", false)]
	public void ShareSheetThanksUnlessClosed(string answer, bool thanked)
	{
		using Session session = new Session().Start();
		session.Run("click Share");
		Assert.Equal("Coin Dash - Google Play Store\nCan you beat my score ? market://details?id=com.oblerix.coindash", Session.Dialog.Message);
		session.Run("answer " + answer);
		// Dialog is read with ?. because a closed share may leave no dialog at all; the expected
		// title is spelt as the game shows it.
		Assert.Equal(thanked, Session.Dialog?.Title == "Share Successfull");
	}

	[Theory]
	[InlineData("Pixel 7", "market://search?q=pub:ObleRix", "market://details?id=com.oblerix.coindash")]
	[InlineData("Amazon Fire HD", "amzn://apps/android?s=com.oblerix&showAll=1", "amzn://apps/android?p=com.oblerix.coindash")]
	public void MoreGamesRateUsAndLikeUsOpenTheirURLs(string deviceModel, string moreGames, string rateUs)
	{
		using Session session = new Session().Start();
		SystemInfo.deviceModel = deviceModel;
		session.Run("click MoreGames", "click RateUs", "click LikeUs");
		// The device model picks the store: the Amazon device gets amzn links for More Games and
		// Rate Us, while the Facebook link is the same on both. The exact-list comparison needs
		// OpenedURLs to hold nothing from earlier tests when the session starts.
		Assert.Equal(new[] { moreGames, rateUs, "fb://page/oblerix" }, Application.OpenedURLs);
	}

	[Fact]
	public void PrivacyShowsTheConsentDialogue()
	{
		using Session session = new Session().Start();
		session.Run("click Privacy");
		Assert.Equal("Privacy", Session.Dialog.Title);
		session.Run("answer Accept");
		Assert.Contains("consent Accept", session.Log.ToString());
	}

	[Fact]
	public void RemoveAdsAndRestoreFailUnpaidAndAdsStayOn()
	{
		using Session session = new Session().Start();
		session.Run("click RemoveAds");
		Assert.Equal("Purchase Failed", Session.Dialog.Title);
		session.Run("answer Ok", "click RestorePurchases");
		Assert.Equal("Restore Failed", Session.Dialog.Title);
		// With the purchases failed, nothing turns advertisements off.
		Assert.True(GDKSettings.IsAdvertisementsEnabled());
	}

	[Fact]
	public void ResetGameDeletesProgress()
	{
		using Session session = new Session().Saved(coins: 300, level: 4).Start();
		session.Run("click ResetGame");
		// The save file is deleted and the in-memory data falls back to 0 coins and level 1, which
		// the menu counter shows.
		Assert.False(File.Exists(session.SavePath));
		Assert.Equal(0, SaveData.Instance.Coins);
		Assert.Equal(1, SaveData.Instance.Level);
		Assert.Equal("0", TextOf("Coins"));
	}

	[Fact]
	public void PlayersLoadsPlayerSelection()
	{
		using Session session = new Session().Start();
		session.Run("click Players");
		Assert.Equal("PlayerSelection", Engine.SceneName);
	}

	[Fact]
	public void StoreSellsForCoinsAndCloses()
	{
		using Session session = new Session().Saved(coins: 150).Start();
		session.Run("click Store");
		Assert.Equal("150", TextOf("StoreCoins"));
		session.Run("click onehundred_bullets");
		Assert.Equal("Confirm your purchase", Session.Dialog.Title);
		session.Run("answer Purchase");
		Assert.Equal("Item Purchased", Session.Dialog.Title);
		// Buying onehundred_bullets takes 150 down to 50, so it costs 100 coins; the new total is
		// also written to the save file.
		Assert.Equal(50, SaveData.Instance.Coins);
		Assert.Contains("\"Coins\":50", File.ReadAllText(session.SavePath));
		Assert.Equal("VirtualItemPurchase", Session.Get<AudioSource>(GDK_SFXController.Instance, "SFXAudioSource").clip.name);
		// Time is stopped by hand so the next step can show that closing the store sets timeScale
		// back to 1.
		Time.timeScale = 0f;
		session.Run("answer Ok", "click CloseStore");
		Assert.Null(Session.Find("StorePanel"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LevelSelectionSelectsTheSavedLevelAndMovesOn()
	{
		using Session session = new Session().Saved(level: 3).Start();
		session.Run("click Play");
		// GetComponentsInChildren walks depth first, so the twelve level buttons come back in
		// their order, named 1 to 12.
		Assert.Equal(Enumerable.Range(1, 12).Select(i => i.ToString()), Session.Find("LevelsPanel").GetComponentsInChildren<Button>().Select(b => b.name));
		Assert.Equal("1", Session.Find("1").GetComponentInChildren<Text>().text);
		Assert.Equal(3, GameManager.Instance.CurrentLevel);
		// The saved level 3 is selected on entry, shown by the Highlight object sitting under the
		// button named 3.
		Assert.Equal("3", Session.Find("Highlight").transform.parent.gameObject.name);
		Assert.Equal("Mind the spikes.", TextOf("InfoText"));

		session.Run("click 2");
		Assert.Equal(2, GameManager.Instance.CurrentLevel);
		Assert.Equal("Jump the gaps.", TextOf("InfoText"));
		session.Run("click Next");
		Assert.Equal("LoadingScreen", Engine.SceneName);
		// Next goes to the loading screen first; five seconds of waiting are enough for it to
		// reach GamePlay.
		session.Run("wait 5");
		Assert.Equal("GamePlay", Engine.SceneName);
	}

	[Fact]
	public void LoadingScreenFillsTheBarAndActivatesTheScene()
	{
		using Session session = new Session().Start();
		session.Run("click Play", "click Next");
		Image bar = Session.Find("LoadingBar").GetComponent<Image>();
		float fill = bar.fillAmount;
		// One second of loading raises the bar's fill; the native ad from FacebookAds is logged by
		// then, and 4 s more, 5 s in all, reach GamePlay.
		Engine.Run(1f);
		Assert.True(bar.fillAmount > fill);
		Assert.Contains("native ad 0 from FacebookAds", session.Log.ToString());
		Engine.Run(4f);
		Assert.Equal("GamePlay", Engine.SceneName);
		Assert.Equal("GamePlayMusic", Session.Music.clip.name);
	}

	[Fact]
	public void MusicAndSoundFollowTheGame()
	{
		using Session session = new Session().Saved(music: -12f, sfx: -3f).Start();
		// The saved volumes are on the mixer as soon as the session starts, before any settings
		// panel is opened.
		Assert.Equal(-12f, Session.Mixer("MusicVolume"));
		Assert.Equal(-3f, Session.Mixer("SFXVolume"));
		session.Run("click Settings");
		Assert.Equal("ButtonPress", Session.Get<AudioSource>(GDK_SFXController.Instance, "SFXAudioSource").clip.name);
		session.Run("click CloseSettings", "click Play");
		Assert.Equal("MenusMusic", Session.Music.clip.name);
		Assert.Equal(0.8f, Session.Music.volume);
	}

	[Fact]
	public void DailyReminderReplacesOldOnesAndLogsCallbacks()
	{
		using Session session = new Session();
		// Scheduled before Start, so the start-up can be seen replacing it: afterwards exactly one
		// notification remains, and it is the daily reminder.
		NPBinding.NotificationService.ScheduleLocalNotification(new CrossPlatformNotification { AlertBody = "old" });
		session.Start();
		CrossPlatformNotification reminder = NPBinding.NotificationService.Scheduled.Values.Single();
		Assert.Contains(reminder.AlertBody, Session.Find("GDK_NotificationManager").GetComponent<GDK_NotificationManager>().Messages);
		Assert.Equal(eNotificationRepeatInterval.DAY, reminder.RepeatInterval);
		// The fire date is taken a moment before this line runs, so it lies just under 24 hours
		// ahead; the window allows 0.1 hour for that.
		Assert.InRange(reminder.FireDate - DateTime.Now, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));
		Assert.Equal("Coin Dash", reminder.AndroidProperties.ContentTitle);

		session.Run("notify");
		// The received line comes from the notify command and the launch line from this Deliver
		// call.
		NPBinding.NotificationService.Deliver(true);
		Assert.Contains("Application received local notification.", session.Log.ToString());
		Assert.Contains("Application did launch with local notification.", session.Log.ToString());
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "Pixel 7", "market://details?id=com.sample.racer")]
	[InlineData(RuntimePlatform.Android, "amazon KFTT", "amzn://apps/android?p=com.sample.racer")]
	[InlineData(RuntimePlatform.IPhonePlayer, "iPhone14,2", "itms-apps://itunes.apple.com/app/id1000000001")]
	public void IconAdOpensThePromotedAppForTheDevice(RuntimePlatform platform, string deviceModel, string url)
	{
		using Session session = new Session().Start();
		Application.platform = platform;
		SystemInfo.deviceModel = deviceModel;
		session.Run("click IconAd");
		Assert.Equal(url, Application.OpenedURLs.Single());
		// The log names the product, the platform set above and promo 0, the first promoted app.
		Assert.Contains("icon clicked in Coin Dash on " + platform + ", promo 0", session.Log.ToString());
	}

	[Fact]
	public void CrossPromoInterstitialPausesUntilDismissed()
	{
		using Session session = new Session().Start();
		// Cross-promo is switched on and put in the LevelSelection sequence, so clicking Play
		// shows the cross-promo interstitial.
		GDKSettings.SetCrossPromoEnabled(true);
		GDKSettings.SetAdvertisementSequence("LevelSelection", true, AdTypes.CrossPromoAd);
		session.Run("click Play");
		// Audio pauses as soon as the ad starts, but the dismiss button only appears after 2 s of
		// waiting, with time all but stopped.
		Assert.True(AudioListener.pause);
		Assert.Null(Session.Find("DismissAd"));
		session.Run("wait 2");
		Assert.NotNull(Session.Find("DismissAd"));
		Assert.True(Time.timeScale < 0.001f);

		// ISS_Pos is the promo on show; clicking the ad must open that promo's store URL.
		int shown = RavenAdsHandler.Instance.ISS_Pos;
		session.Run("click InterstitialAd");
		Assert.Equal(EasyMonetizer.Instance.CrossPromoData[shown].PlayStoreRateUsURL, Application.OpenedURLs.Single());
		session.Run("click DismissAd");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.Null(Session.Find("CrossPromoInterstitial"));
		Assert.True(RavenAdsHandler.Instance.IsInterstitialReady);
		// Dismissing restores time and audio, removes the interstitial, readies the next one and
		// moves ISS_Pos on.
		Assert.NotEqual(shown, RavenAdsHandler.Instance.ISS_Pos);

		session.Run("click Back");
		GDKSettings.SetCrossPromoEnabled(true);
		session.Run("click Play", "wait 2", "click InterstitialAd");
		Assert.Equal(2, Regex.Matches(session.Log.ToString(), "cross-promo interstitial shown").Count);
		// The second showing opens the other promo: with two promos at positions 0 and 1, 1 -
		// shown is the one not shown first.
		Assert.Equal(EasyMonetizer.Instance.CrossPromoData[1 - shown].PlayStoreRateUsURL, Application.OpenedURLs.Last());
	}

	[Fact]
	public void NativeAdOnTheLoadingScreenOpensThePromotedApp()
	{
		using Session session = new Session().Start();
		GDKSettings.SetCrossPromoEnabled(true);
		session.Run("click Play", "click Next", "click NativeAd");
		// The loading-screen native ad opens the first promoted app's Play Store page and logs the
		// click with the product and platform.
		Assert.Equal("market://details?id=com.sample.racer", Application.OpenedURLs.Single());
		Assert.Contains("cross-promo clicked in Coin Dash on Android, promo 0", session.Log.ToString());
	}
}
