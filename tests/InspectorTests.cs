/*
 * Drives the editor-side checks of the settings assets and managers through the session's text
 * commands: set a field, inspect an object, press an inspector button. Each test starts its own
 * Session, disposes it on return, and asserts on the log text those commands append or on the
 * objects they change. Some tests set the static Application.identifier directly before
 * inspecting, so the checks read the identifier the test chose.
 */
using System.Collections.Generic;
using System.Linq;
using BrireLio.EasyMonetizer;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor jobs through the host's inspect, set and press commands.
/// </summary>
public class InspectorTests
{
	/// <summary>
	/// Notes the log's length before running, so the returned text holds only what these commands
	/// wrote, not start-up output or earlier commands; this relies on the log only ever growing.
	/// </summary>
	private static string Commands(Session session, params string[] commands)
	{
		int from = session.Log.ToString().Length;
		session.Run(commands);
		return session.Log.ToString().Substring(from);
	}

	/// <summary>
	/// The signature rows pin both edges of the accepted length: after the prefix, 26 and 48
	/// characters are refused, while 27 and 47 pass. An empty value gets its own message. The
	/// InterstitialAds value is a comma-separated list, so "a,,b" has an empty entry at index 1 and
	/// "a,b,a" repeats index 0 at index 2.
	/// </summary>
	[Theory]
	[InlineData("UserSignature", "oblerix-0123456789abcdef0123456789", "UserSignature: INVALID, Please provide a valid user signature !")]
	[InlineData("UserSignature", "oblerix-0123456789abcdef0123456789a", "UserSignature: valid")]
	[InlineData("UserSignature", "oblerix-0123456789abcdef0123456789abcdef0123456789abcde", "UserSignature: valid")]
	[InlineData("UserSignature", "oblerix-0123456789abcdef0123456789abcdef0123456789abcdef", "UserSignature: INVALID, Please provide a valid user signature !")]
	[InlineData("UserSignature", "", "UserSignature: INVALID, Please provide your user signature !")]
	[InlineData("InterstitialAds", "", "InterstitialAds: INVALID, You must add at least 1 interstitial image !")]
	[InlineData("InterstitialAds", "a,,b", "InterstitialAds: INVALID, Please assign an interstitial image at index: 1")]
	[InlineData("InterstitialAds", "a,b,a", "InterstitialAds: INVALID, You have assigned same interstitial images at index: 0 and 2")]
	[InlineData("InterstitialAds", "a", "InterstitialAds: valid")]
	[InlineData("Icon", "", "Icon: INVALID, Please assign an icon !")]
	[InlineData("Icon", "icon", "Icon: valid")]
	[InlineData("AppleID", "", "AppleID: INVALID, Please enter an Apple ID")]
	public void GDKSettingsValidatorsJudgeTheirFields(string field, string value, string verdict)
	{
		using Session session = new Session().Start();
		// Contains rather than Equal, because inspect reports every field of the object and only
		// this field's verdict is checked.
		Assert.Contains(verdict, Commands(session, "set GDKSettings " + field + " " + value, "inspect GDKSettings"));
	}

	/// <summary>
	/// In these rows each brand accepts identifiers with two different tokens, and the false row
	/// shows that IxdaVo refuses a QuavoTix identifier.
	/// </summary>
	[Theory]
	[InlineData("ObleRix", "com.oblerix.game", true)]
	[InlineData("ObleRix", "com.soltavex.game", true)]
	[InlineData("QuavoTix", "com.quavotix.game", true)]
	[InlineData("QuavoTix", "com.galvotor.game", true)]
	[InlineData("IxdaVo", "com.ixdavo.game", true)]
	[InlineData("IxdaVo", "com.pribevia.game", true)]
	[InlineData("IxdaVo", "com.quavotix.game", false)]
	public void BundleIdentifierHoldsTheBrandsToken(string brand, string identifier, bool valid)
	{
		using Session session = new Session().Start();
		// Set before the commands run, so the Brand check inside inspect compares against this
		// identifier.
		Application.identifier = identifier;
		string log = Commands(session, "set GDKSettings Brand " + brand, "inspect GDKSettings");
		Assert.Contains(valid ? "Brand: valid" : "Brand: INVALID, Please enter a valid bundle identifier in PlayerSettings !", log);
	}

	[Fact]
	public void EMSettingsInspectorGatesButtonsRenumbersAndFillsIDs()
	{
		using Session session = new Session().Start();
		// Resources.Load caches by path, so this is the instance the inspect command works on, as
		// the later assertions on its Index and BundleIdentifier show.
		EMSettings settings = (EMSettings)Resources.Load("BrireLio/EasyMonetizer/EMSettings");
		// A deliberately wrong index: after inspect it reads 1, so inspecting renumbers the
		// sequences by position.
		settings.InterstitialAdSequences[1].Index = 7;
		// Inspect copies the current Application.identifier into settings.BundleIdentifier,
		// checked two lines below.
		Application.identifier = "com.oblerix.other";
		Assert.Contains("(GetAdNetworkIDs): usable", Commands(session, "inspect EMSettings"));
		Assert.Equal(1, settings.InterstitialAdSequences[1].Index);
		Assert.Equal("com.oblerix.other", settings.BundleIdentifier);

		// Switching a network on makes GetAdNetworkIDs unusable and SaveButton2 usable, so the
		// change must be saved before IDs can be fetched.
		string log = Commands(session, "set EMSettings AdMob True", "inspect EMSettings");
		Assert.Contains("(GetAdNetworkIDs): not usable", log);
		Assert.Contains("(SaveButton2): usable", log);
		// Save first, then fetch. The expected AdMob IDs for both stores are then readable, and
		// ResetEM clears them again.
		session.Run("press EMSettings SaveButton2", "press EMSettings GetAdNetworkIDs");
		Assert.Equal("gp-admob-app", EMSettings.FetchAdMobIDs().AppID);
		Assert.Equal("ios-admob-native", settings.AdMobAppleStore.NativeExpressID);
		session.Run("press EMSettings ResetEM");
		Assert.Null(EMSettings.FetchAdMobIDs());

		// A short signature makes the button refuse the press with a log line instead of fetching,
		// so FetchAdMobIDs stays null.
		log = Commands(session, "set EMSettings UserSignature short", "press EMSettings GetAdNetworkIDs", "inspect EMSettings");
		Assert.Contains("Button GetAdNetworkIDs is not usable.", log);
		Assert.Contains("(SyncNetworkData): not usable", log);
		Assert.Null(EMSettings.FetchAdMobIDs());
		// Collects all nine network switches, so one assertion can show that EnablePlugin turns
		// every one off and back on.
		bool[] Switches() => new[] { settings.AdMob, settings.AdColony, settings.AppLovin, settings.FacebookAds, settings.Heyzap, settings.Leadbolt, settings.RavenAds, settings.UnityAds, settings.Vungle };
		session.Run("set EMSettings EnablePlugin False");
		Assert.All(Switches(), Assert.False);
		session.Run("set EMSettings EnablePlugin True");
		Assert.All(Switches(), Assert.True);
	}

	[Fact]
	public void StoreManagerTakesConsumablesFromNPSettingsWithTheirBillingIndex()
	{
		using Session session = new Session().Start();
		session.Run("press GDK_StoreManager GetIdentifiers");
		// Session.Get reads the member named CurrencyItems from the manager instance, so the test
		// can check it directly.
		List<GDK_StoreManager.CurrencyItem> items = Session.Get<List<GDK_StoreManager.CurrencyItem>>(GDK_StoreManager.Instance, "CurrencyItems");
		// Only the consumables are expected, numbered from 1 in their order.
		Assert.Equal(new[] { (1, "com.oblerix.coindash.coins500"), (2, "com.oblerix.coindash.coins1500") }, items.Select(i => (i.Index, i.Identifier)));
	}

	[Fact]
	public void NotificationTitleShowsTheProductName()
	{
		using Session session = new Session().Start();
		// The Title set here does not survive inspect, which puts the product name from the player
		// settings back.
		session.Run("set GDK_NotificationManager Title Other", "inspect GDK_NotificationManager");
		Assert.Equal("Coin Dash", GDK_NotificationManager.Instance.Title);
	}
}
