/*
 * Exercises the game's rules through the Session harness. Each test opens a fresh Session in a
 * using declaration, seeds a save file with Saved where needed, boots MainMenu with Start, and
 * then drives the game with Session.Run command strings or direct static calls. Results are read
 * back from static state: SaveData.Instance, the GDKSettings switches, the captured console log
 * and the last open dialog. Disposal restores console output and deletes the test's data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// The rules the jobs rest on: progress files, game start, the fader's queue, ad gates, billing
/// branches, level locking and store affordability.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ProgressIsSavedLoadedAndDeleted()
	{
		using Session session = new Session();
		// Replacing SaveData.Instance with an empty object before loading proves the values come
		// back from the file, not from the object still in memory.
		SaveData.Instance = new SaveData { Coins = 7, Level = 2, MusicVolume = -4f };
		GDK_SaveLoad.SaveProgress();
		SaveData.Instance = new SaveData();
		GDK_SaveLoad.LoadProgress();
		Assert.Equal((7, 2, -4f), (SaveData.Instance.Coins, SaveData.Instance.Level, SaveData.Instance.MusicVolume));

		// After deletion, loading falls back to the defaults of 0 coins and level 1.
		GDK_SaveLoad.DeleteProgress();
		SaveData.Instance = new SaveData();
		GDK_SaveLoad.LoadProgress();
		Assert.False(File.Exists(session.SavePath));
		Assert.Equal((0, 1), (SaveData.Instance.Coins, SaveData.Instance.Level));
	}

	[Fact]
	public void InitializeGameLoadsTheSavedProgressOnce()
	{
		using Session session = new Session().Saved(coins: 40);
		// The first call reads the 40 coins written by Saved.
		GameManager.Instance.InitializeGame();
		Assert.Equal(40, SaveData.Instance.Coins);
		SaveData.Instance.Coins = 45;
		// The second call keeps the in-memory 45 instead of reloading 40, so progress is loaded
		// once per game. Session's constructor clears GameManager's instance, which is what lets
		// each test load again.
		GameManager.Instance.InitializeGame();
		Assert.Equal(45, SaveData.Instance.Coins);
	}

	[Fact]
	public void FaderStepsRunInOrderEvenWithTimeStopped()
	{
		using Session session = new Session().Start();
		// With scaled time frozen, the fader can only advance if it counts unscaled time.
		Time.timeScale = 0f;
		Fader.Instance.FadeIn(0.5f).LoadLevel("GamePlay").FadeOut(0.5f);
		// 0.4 s is short of the 0.5 s fade-in, so the scene is unchanged. The next 0.2 s brings
		// the total to 0.6 s, past 0.5 s, so the queued LoadLevel runs.
		Engine.Run(0.4f);
		Assert.Equal("MainMenu", Engine.SceneName);
		Engine.Run(0.2f);
		Assert.Equal("GamePlay", Engine.SceneName);
	}

	/// <summary>
	/// Network ads need the global and scene switches but ignore the cross-promo switch (row
	/// three). Cross-promo ads also need the cross-promo switch (rows four and five).
	/// </summary>
	[Theory]
	[InlineData(false, true, false, AdTypes.NetworkAd, null)]
	[InlineData(true, false, false, AdTypes.NetworkAd, null)]
	[InlineData(true, true, false, AdTypes.NetworkAd, "interstitial 0 from AdMob")]
	[InlineData(true, true, false, AdTypes.CrossPromoAd, null)]
	[InlineData(true, true, true, AdTypes.CrossPromoAd, "cross-promo interstitial shown")]
	public void AdsManagerShowsAdsOnlyWhenEverySwitchIsOn(bool adsOn, bool sceneAdOn, bool crossPromoOn, AdTypes adType, string shown)
	{
		using Session session = new Session().Start();
		GDKSettings.SetAdvertisementsEnabled(adsOn);
		GDKSettings.SetCrossPromoEnabled(crossPromoOn);
		// Recording the log length first limits the check to output written by this ShowAds call.
		int logged = session.Log.ToString().Length;
		AdsManager.ShowAds(0, sceneAdOn, adType, Scenes.MainMenu);
		string log = session.Log.ToString().Substring(logged);
		// Any ad attempt writes an EasyMonetizer: line. When shown is null, the next assertion
		// matches the empty string and always passes, so this line alone decides those rows.
		Assert.Equal(shown != null, log.Contains("EasyMonetizer:"));
		Assert.Contains(shown ?? string.Empty, log);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RemoveAdsAndRestoreTurnAdsOffOnlyWhenPaid(bool paid)
	{
		using Session session = new Session().Start();
		NPBinding.Billing.PurchasesEnabled = paid;
		session.Run("click RemoveAds");
		Assert.Equal(!paid, GDKSettings.IsAdvertisementsEnabled());
		// Ads are switched back on and dialogs are cleared so that restore is judged on its own
		// effect and its own dialog.
		GDKSettings.SetAdvertisementsEnabled(true);
		NPBinding.UI.OpenDialogs.Clear();
		session.Run("click RestorePurchases");
		Assert.Equal(!paid, GDKSettings.IsAdvertisementsEnabled());
		// A paid restore opens no dialog at all.
		Assert.Equal(paid ? null : "Restore Failed", Session.Dialog?.Title);
	}

	/// <summary>
	/// Row one with locking selects saved level 3 and unlocks buttons 1 to 3. Row two caps saved
	/// level 12 at 10. Row three, without locking, selects level 1, yet the first 10 buttons are
	/// playable.
	/// </summary>
	[Theory]
	[InlineData(3, true, 3, 3)]
	[InlineData(12, true, 10, 10)]
	[InlineData(5, false, 1, 10)]
	public void LevelSelectionLocksAndCapsLevels(int savedLevel, bool lockLevels, int selected, int playable)
	{
		using Session session = new Session().Saved(level: savedLevel).Start();
		session.Run("set GDKSettings LockLevels " + lockLevels, "click Play");
		Assert.Equal(selected, GameManager.Instance.CurrentLevel);
		// The highlight is parented to the selected button, whose name is the level number.
		Assert.Equal(selected.ToString(), Session.Find("Highlight").transform.parent.gameObject.name);
		Button[] levels = Session.Find("LevelsPanel").GetComponentsInChildren<Button>();
		Assert.All(levels.Take(playable), b => Assert.True(b.interactable));
		Assert.All(levels.Skip(playable), b => Assert.False(b.interactable));
	}

	/// <summary>
	/// Row one spends all 100 coins, so the bullets cost 100. Cancelling at 150 keeps the coins and
	/// shows no dialog. At 99 no confirmation is asked and the purchase fails at once.
	/// </summary>
	[Theory]
	[InlineData(100, "Purchase", 0, "Item Purchased")]
	[InlineData(150, "Cancel", 150, null)]
	[InlineData(99, null, 99, "Purchase Failed")]
	public void StoreSellsOnlyWhatThePlayerAffordsAndConfirms(int coins, string answer, int left, string dialog)
	{
		using Session session = new Session().Saved(coins: coins).Start();
		session.Run("click Store", "click onehundred_bullets");
		if (answer != null)
		{
			session.Run("answer " + answer);
		}
		Assert.Equal(left, SaveData.Instance.Coins);
		Assert.Equal(dialog, Session.Dialog?.Title);
	}

	/// <summary>
	/// A paid pack adds 500 to the seeded 10, giving 510. An unpaid pack leaves 10.
	/// </summary>
	[Theory]
	[InlineData(false, 10, "Purchase Failed")]
	[InlineData(true, 510, "Item Purchased")]
	public void CoinPacksArePaidThroughBilling(bool paid, int coins, string dialog)
	{
		using Session session = new Session().Saved(coins: 10).Start();
		NPBinding.Billing.PurchasesEnabled = paid;
		session.Run("click Store", "click coins500");
		Assert.Equal(coins, SaveData.Instance.Coins);
		Assert.Equal(dialog, Session.Dialog.Title);
		// The store's coin label must show the new balance.
		Assert.Equal(coins.ToString(), Session.Find("StoreCoins").GetComponent<Text>().text);
	}
}
