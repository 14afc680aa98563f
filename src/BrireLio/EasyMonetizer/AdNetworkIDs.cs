/*
 * Groups one store's ad identifiers by network. Each class is a serializable set of public string
 * fields, and its constructor copies each argument into the field in the same position. Nothing
 * checks or changes the values, so empty or null arguments are kept as given.
 */
namespace BrireLio.EasyMonetizer
{
	/// <summary>
	/// Per-network ID sets of one store; each constructor takes the IDs in the order
	/// EMSettings.SetupAdNetworkIDs passes them.
	/// </summary>
	[System.Serializable]
	public class AdMobIDs
	{
		public string AppID, BannerID, InterstitialID, RewardedVideoID, NativeExpressID;

		/// <summary>
		/// All the arguments are strings, so swapping two of them, such as banner and interstitial,
		/// still compiles and stores each under the wrong field.
		/// </summary>
		public AdMobIDs(string appID, string bannerID, string interstitialID, string rewardedVideoID, string nativeExpressID)
		{
			AppID = appID;
			BannerID = bannerID;
			InterstitialID = interstitialID;
			RewardedVideoID = rewardedVideoID;
			NativeExpressID = nativeExpressID;
		}
	}

	[System.Serializable]
	public class AdColonyIDs
	{
		public string AppID, InterstitialZoneID;

		public AdColonyIDs(string appID, string interstitialZoneID)
		{
			AppID = appID;
			InterstitialZoneID = interstitialZoneID;
		}
	}

	[System.Serializable]
	public class AppLovinIDs
	{
		public string SDKKey;

		public AppLovinIDs(string sdkKey)
		{
			SDKKey = sdkKey;
		}
	}

	[System.Serializable]
	public class FacebookIDs
	{
		public string BannerID, InterstitialID, RewardedVideoID, NativeAdID;

		public FacebookIDs(string bannerID, string interstitialID, string rewardedVideoID, string nativeAdID)
		{
			BannerID = bannerID;
			InterstitialID = interstitialID;
			RewardedVideoID = rewardedVideoID;
			NativeAdID = nativeAdID;
		}
	}

	[System.Serializable]
	public class HeyzapIDs
	{
		public string PublisherID;

		public HeyzapIDs(string publisherID)
		{
			PublisherID = publisherID;
		}
	}

	[System.Serializable]
	public class LeadboltIDs
	{
		public string APIKey;

		public LeadboltIDs(string apiKey)
		{
			APIKey = apiKey;
		}
	}

	[System.Serializable]
	public class UnityAdsIDs
	{
		public string AppID;

		public UnityAdsIDs(string appID)
		{
			AppID = appID;
		}
	}

	[System.Serializable]
	public class VungleIDs
	{
		public string AppID, InterstitialPlacementID, RewardedVideoPlacementID;

		/// <summary>
		/// The two placement IDs follow the app ID, with the interstitial before the rewarded
		/// video.
		/// </summary>
		public VungleIDs(string appID, string interstitialPlacementID, string rewardedVideoPlacementID)
		{
			AppID = appID;
			InterstitialPlacementID = interstitialPlacementID;
			RewardedVideoPlacementID = rewardedVideoPlacementID;
		}
	}
}
