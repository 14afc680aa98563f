// Stand-in for the ad SDK, compiled into the game's assembly as the engine compiles a plug-in's
// scripts: it prints the ads it would show, taking the networks from EMSettings' sequences, and
// raises the rewarded-video event when a rewarded sequence exists.
using System;
using UnityEngine;

namespace BrireLio.EasyMonetizer
{
	/// <summary>
	/// A promoted app and its store pages.
	/// </summary>
	[Serializable]
	public class CrossPromoApp
	{
		public string AppName;
		public string AmazonRateUsURL;
		public string PlayStoreRateUsURL;
		public string AppleStoreRateUsURL;
	}

	public class EasyMonetizer
	{
		public static EasyMonetizer Instance { get; } = new EasyMonetizer();

		public static event Action OnRewardedVideoCompleted;

		/// <summary>
		/// Two sample promoted apps.
		/// </summary>
		public readonly CrossPromoApp[] CrossPromoData =
		{
			new CrossPromoApp { AppName = "Sample Racer", AmazonRateUsURL = "amzn://apps/android?p=com.sample.racer", PlayStoreRateUsURL = "market://details?id=com.sample.racer", AppleStoreRateUsURL = "itms-apps://itunes.apple.com/app/id1000000001" },
			new CrossPromoApp { AppName = "Sample Puzzle", AmazonRateUsURL = "amzn://apps/android?p=com.sample.puzzle", PlayStoreRateUsURL = "market://details?id=com.sample.puzzle", AppleStoreRateUsURL = "itms-apps://itunes.apple.com/app/id1000000002" },
		};

		#region Ads
		public bool IsRewardedVideoAvailable(int sequence)
		{
			return sequence < EMSettings.GetRewardedVideoSequencesLength();
		}

		public void ShowRewardedVideoAd(int sequence)
		{
			if (!IsRewardedVideoAvailable(sequence))
			{
				Print("no rewarded video for sequence " + sequence);
				return;
			}
			Print("rewarded video " + sequence + " from " + EMSettings.GetPrimaryRewardedVideoAdSequenceName(sequence) + " completed");
			OnRewardedVideoCompleted?.Invoke();
		}

		public void ShowInterstitialAd(int sequence)
		{
			bool found = sequence < EMSettings.GetInterstitialSequencesLength();
			Print("interstitial " + sequence + (found ? " from " + EMSettings.GetPrimaryInterstitialAdSequenceName(sequence) : ": no network sequence"));
		}

		public void ShowNativeAd(int sequence)
		{
			bool found = sequence < EMSettings.GetNativeAdSequencesLength();
			Print("native ad " + sequence + (found ? " from " + EMSettings.GetPrimaryNativeAdSequenceName(sequence) : ": no network sequence"));
		}

		public void ShowConsentDialogue()
		{
			NPBinding.UI.ShowAlertDialogWithMultipleButtons("Privacy", "Allow personalised ads?", new[] { "Accept", "Decline" }, button => Print("consent " + button));
		}
		#endregion

		#region Events
		public void SceneLoadEvent(string sceneName)
		{
			Print("scene loaded " + sceneName);
		}

		public void RavenIconClickedEvent(string appName, string platform, int position)
		{
			Print("icon clicked in " + appName + " on " + platform + ", promo " + position);
		}

		public void RavenInterstitialShownEvent(string appName, string platform)
		{
			Print("cross-promo interstitial shown in " + appName + " on " + platform);
		}

		public void RavenInterstitialClickedEvent(string appName, string platform, int position)
		{
			Print("cross-promo clicked in " + appName + " on " + platform + ", promo " + position);
		}
		#endregion

		private static void Print(string message)
		{
			Debug.Log("EasyMonetizer: " + message + (EMSettings.IsTestModeEnabled() ? " (test mode)" : string.Empty));
		}
	}
}
