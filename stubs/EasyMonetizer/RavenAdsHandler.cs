// Stand-in for the ad SDK's cross-promo handler: a singleton kept across scenes that shows and
// hides the promo widgets the scene hands it and keeps which promoted app each one shows.
using UnityEngine;

namespace BrireLio.EasyMonetizer
{
	public class RavenAdsHandler : MonoBehaviour
	{
		public static RavenAdsHandler Instance { get; private set; }

		public int IconISS_Pos;
		public int ISS_Pos;
		public int NativeISS_Pos;
		public bool IsInterstitialReady;

		public IconAdFunctionality IconAd;
		public InterstitialAdFunctionality InterstitialAd;
		public NativeAdFunctionality NativeAd;

		void Awake()
		{
			if (Instance != null)
			{
				// The copy a later scene brings goes. The kept handler takes its interstitial when its
				// own is gone; otherwise that interstitial goes too.
				if (Instance.InterstitialAd == null)
				{
					Instance.InterstitialAd = InterstitialAd;
				}
				else if (InterstitialAd != null)
				{
					DestroyImmediate(InterstitialAd.transform.root.gameObject);
				}
				DestroyImmediate(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			LoadInterstitial();
		}

		public string GetApplicationName()
		{
			return Application.productName;
		}

		/// <summary>
		/// Moves the interstitial to the next promoted app and marks it ready.
		/// </summary>
		public void LoadInterstitial()
		{
			ISS_Pos = (ISS_Pos + 1) % EasyMonetizer.Instance.CrossPromoData.Length;
			IsInterstitialReady = true;
		}

		public void ShowIcon()
		{
			IconAd.gameObject.SetActive(true);
		}

		public void DestroyIcon()
		{
			IconAd.gameObject.SetActive(false);
		}

		/// <summary>
		/// Plays the interstitial's show animation and shows it, when one is ready.
		/// </summary>
		public void ShowInterstitial()
		{
			if (IsInterstitialReady && InterstitialAd != null)
			{
				InterstitialAd.GetComponent<Animator>().SetTrigger("ShowAd");
				InterstitialAd.ShowAd();
			}
		}

		public void ShowNativeAd()
		{
			NativeAd.gameObject.SetActive(true);
		}

		public void HideNativeAd()
		{
			NativeAd.gameObject.SetActive(false);
		}
	}
}
