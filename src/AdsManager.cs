using BrireLio.EasyMonetizer;

/// <summary>
/// Hands the scenes' ad requests on to the ad SDK and the cross-promo handler, behind the
/// advertisement and cross-promo switches of GDKSettings.
/// </summary>
public static class AdsManager
{
	/// <summary>
	/// Shows the scene's interstitial: none unless ads are on and the scene's ad is enabled.
	/// </summary>
	public static void ShowAds(int sequenceID, bool enable, AdTypes adType, Scenes scene)
	{
		if (!GDKSettings.IsAdvertisementsEnabled() || !enable)
		{
			return;
		}
		switch (adType)
		{
			case AdTypes.NetworkAd:
				EasyMonetizer.Instance.ShowInterstitialAd(sequenceID);
				break;

			case AdTypes.CrossPromoAd:
				if (GDKSettings.IsCrossPromoEnabled())
				{
					RavenAdsHandler.Instance.ShowInterstitial();
				}
				break;
		}
	}

	public static void ShowIcon()
	{
		if (GDKSettings.IsCrossPromoEnabled())
		{
			RavenAdsHandler.Instance.ShowIcon();
		}
	}

	public static void DestroyIcon()
	{
		RavenAdsHandler.Instance.DestroyIcon();
	}

	public static void ShowRavenNativeAd()
	{
		if (GDKSettings.IsCrossPromoEnabled())
		{
			RavenAdsHandler.Instance.ShowNativeAd();
		}
	}

	public static void HideRavenNativeAd()
	{
		RavenAdsHandler.Instance.HideNativeAd();
	}

	public static void ShowNativeAd(int sequenceID)
	{
		if (GDKSettings.IsAdvertisementsEnabled())
		{
			EasyMonetizer.Instance.ShowNativeAd(sequenceID);
		}
	}

	public static void SceneLoadEvent(string sceneName)
	{
		EasyMonetizer.Instance.SceneLoadEvent(sceneName);
	}
}
