namespace BrireLio.EasyMonetizer
{
	/// <summary>
	/// One row of an ad network sequence: the network tried first, the fallback, and whether the
	/// two alternate.
	/// </summary>
	[System.Serializable]
	public class AdSequence
	{
		/// <summary>
		/// The ad networks; the server's primary and secondary values are their numbers.
		/// </summary>
		public enum AdvertType { AdMob, AdColony, AppLovin, FacebookAds, Heyzap, Leadbolt, UnityAds, Vungle }

		public int Index;
		public AdvertType PrimaryNetwork;
		public AdvertType SecondaryNetwork;
		public bool Alt;
	}

	[System.Serializable]
	public class BannerAdSequence : AdSequence
	{
	}

	[System.Serializable]
	public class InterstitialAdSequence : AdSequence
	{
	}

	[System.Serializable]
	public class RewardedAdSequence : AdSequence
	{
	}

	[System.Serializable]
	public class NativeAdSequence : AdSequence
	{
	}

	public enum BannerSizes { Banner, SmartBanner, LargeBanner }

	public enum BannerPositions { Top, Bottom }

	public enum IconPosition { TopLeft, TopRight, BottomLeft, BottomRight }
}
