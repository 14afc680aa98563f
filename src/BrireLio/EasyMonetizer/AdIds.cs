namespace BrireLio.EasyMonetizer
{
	/// <summary>
	/// The raw ad IDs of one store, which EMSettings.SetupAdNetworkIDs copies into the per-network
	/// ID sets.
	/// </summary>
	[System.Serializable]
	public class AdIds
	{
		public string admobAppId;
		public string admobBanner;
		public string admobInterstitial;
		public string admobRewardedVideo;
		public string admobNativeExpress;
		public string adColonyAppId;
		public string adColonyInterstitalZoneIDZoneId;
		public string applovinSDKKey;
		public string facebookBanner;
		public string facebookInterstitial;
		public string facebookRewardedVideo;
		public string facebookNativeAd;
		public string heyzappublisherID;
		public string leadboltAPIKey;
		public string unityAdsAppId;
		public string vungleAppId;
		public string vungleInterstitialPlacementID;
		public string vungleRewardedVideoPlacementID;
	}
}
