/*
 * Runs the start-up fetch chain against an in-process HTTP server. Serve writes the reply data to
 * a temp file, starts AdConfigServer on a free loopback port, and hands back that URL for Session
 * to use as its proxy, so every game request reaches the server. Tests check the logged chain
 * messages, the settings read through EMSettings and GDKSettings, and whether GDK_Initializer is
 * still active afterward.
 */
using System.IO;
using System.Text.RegularExpressions;
using BrireLio.EasyMonetizer;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

/// <summary>
/// The start-up fetch chain against the ad configuration server stand-in, in-process on a free
/// loopback port that the game reaches as its proxy.
/// </summary>
public class StartupChainTests
{
	/// <summary>
	/// The JSON object is left open so each row can append a scenes array, or only the closing
	/// brace, before the array is closed.
	/// </summary>
	private const string Record = "{\"signature\":\"oblerix-7f3c9a21-d4e8-4b6a-9c0f-52e1b7a8d3f6\",\"bundleId\":\"com.oblerix.coindash\",\"platform\":\"Android\",\"status\":{\"showAds\":1,\"showCrossPromoAds\":0,\"testAds\":0}";

	/// <summary>
	/// Returning the server lets the caller's using declaration shut it down.
	/// </summary>
	private static WebApplication Serve(string data, out string proxy)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, data);
		proxy = "http://127.0.0.1:" + Session.FreePort();
		return AdConfigServer.Start(proxy, file);
	}

	[Fact]
	public void ChainAppliesTheServersSettings()
	{
		using WebApplication server = Serve(File.ReadAllText("projects.json"), out string proxy);
		using Session session = new Session(proxy).Start();
		// Three Fetched From Server messages mean every step of the chain succeeded.
		Assert.Equal(3, Regex.Matches(session.Log.ToString(), "Fetched From Server").Count);
		Assert.True(GDKSettings.IsCrossPromoEnabled());
		Assert.True(EMSettings.IsTestModeEnabled());
		Assert.Equal(2, EMSettings.GetInterstitialSequencesLength());
		Assert.Equal("Vungle", EMSettings.GetPrimaryInterstitialAdSequenceName(0));
		Assert.True(EMSettings.GetInterstitialSequenceInvertStatus(0));
		// After a successful chain the initializer object is no longer active.
		Assert.Null(Session.Find("GDK_Initializer"));

		session.Run("click Play");
		Assert.Contains("cross-promo interstitial shown", session.Log.ToString());
	}

	/// <summary>
	/// With no server, the network failure is logged twice within the waited time, so it is
	/// retried. Every data error is logged once and never retried. In all rows the defaults remain:
	/// AdMob primary and two sequences.
	/// </summary>
	[Theory]
	[InlineData(null, "Fetch Failed! Check internet Connection", 2)]
	[InlineData("[]", "Project Record Not Found", 1)]
	[InlineData("[" + Record + "}]", "Scene Record Not Found", 1)]
	[InlineData("[" + Record + ",\"scenes\":[]}]", "Inconsistent Data Returned.", 1)]
	[InlineData("[" + Record + ",\"scenes\":[{\"useIt\":0,\"sceneName\":\"MainMenu\",\"adType\":0}]}]", "Ad Sequence Record Not Found", 1)]
	public void ChainStopsOnErrorsAndRetriesOnlyNetworkErrors(string data, string error, int times)
	{
		// A null proxy makes Session fall back to its closed port.
		string proxy = null;
		using WebApplication server = data == null ? null : Serve(data, out proxy);
		using Session session = new Session(proxy).Start();
		// Sixty-one seconds of game time leave room for a network retry.
		session.Run("wait 61");
		Assert.Equal(times, Regex.Matches(session.Log.ToString(), Regex.Escape(error)).Count);
		Assert.NotNull(Session.Find("GDK_Initializer"));
		Assert.Equal("AdMob", EMSettings.GetPrimaryInterstitialAdSequenceName(0));
		Assert.Equal(2, EMSettings.GetInterstitialSequencesLength());
	}

	/// <summary>
	/// A valid signature is synced, so the next start fetches UnityAds. The other signature is
	/// rejected, so the next start still finds no sequence and keeps AdMob.
	/// </summary>
	[Theory]
	[InlineData("oblerix-7f3c9a21-d4e8-4b6a-9c0f-52e1b7a8d3f6", "Ad Sequence Record Synced To Server.", "Ad Sequence Record Fetched From Server.", "UnityAds")]
	[InlineData("oblerix-00000000-0000-0000-0000-000000000000", "Invalid Project Record", "Ad Sequence Record Not Found", "AdMob")]
	public void SyncStoresTheSequencesForTheNextStartUp(string signature, string reply, string next, string primary)
	{
		using WebApplication server = Serve("[" + Record + ",\"scenes\":[{\"useIt\":0,\"sceneName\":\"MainMenu\",\"adType\":0}]}]", out string proxy);
		// Disposing the first session deletes its data folder, so anything the second session
		// reads must come from the server, which stays up for both.
		using (Session session = new Session(proxy).Start())
		{
			((EMSettings)Resources.Load("BrireLio/EasyMonetizer/EMSettings")).InterstitialAdSequences[0].PrimaryNetwork = AdSequence.AdvertType.UnityAds;
			session.Run("set EMSettings UserSignature " + signature, "press EMSettings SyncNetworkData");
			Assert.Contains(reply, session.Log.ToString());
		}
		using Session again = new Session(proxy).Start();
		Assert.Contains(next, again.Log.ToString());
		Assert.Equal(primary, EMSettings.GetPrimaryInterstitialAdSequenceName(0));
		Assert.Equal(2, EMSettings.GetInterstitialSequencesLength());
	}
}
