/*
 * Fetches ad configuration from a remote server in three chained stages: project ad flags, then
 * per-scene ad settings, then per-network ad sequences, pushing each result into GDKSettings or
 * EMSettings. Each stage posts a form with the user signature, bundle identifier and platform, and
 * only a successful, recognised response starts the next stage. A failed request in the first two
 * stages is retried after FetchDelay seconds. The object survives scene loads and destroys itself
 * only after the network sequences are applied.
 */
using UnityEngine;
using System.Collections;
using BrireLio.EasyMonetizer;
using System;

public class GDK_Initializer : MonoBehaviour {

	/// <summary>
	/// Seconds to wait before retrying a failed request in the first two stages.
	/// </summary>
	private float FetchDelay = 60f;

	private void Start()
	{
		// Keeps this object alive across scene loads so the coroutine chain can finish while menus
		// load.
		DontDestroyOnLoad (gameObject);
		StartCoroutine (FetchServerStatus (0f));
	}

	private IEnumerator FetchServerStatus(float WaitTime)
	{
		yield return new WaitForSeconds (WaitTime);
		// These defaults are set before the request, so they stay in effect if the server can't be
		// reached or rejects the project.
		GDKSettings.SetAdvertisementsEnabled (true);
		GDKSettings.SetCrossPromoEnabled (false);

		WWWForm form = new WWWForm ();

		form.AddField ("signature", GDKSettings.GetUserSignature());
		form.AddField ("bundleId", Application.identifier);
		form.AddField ("version", Application.version);
        form.AddField("platform",GDKSettings.GetCurrentPlatform());

        WWW www = new WWW (GetServerURL(), form);
		// Yielding the WWW suspends the coroutine until the request completes or fails.
		yield return www;
		if (!string.IsNullOrEmpty (www.error))
		{
			GDKSettings.ShowError ("Fetch Failed! Check internet Connection | ERROR->" + www.error);
			// Starts a new delayed coroutine; this one then ends, so only one attempt is pending
			// at a time.
			StartCoroutine (FetchServerStatus (FetchDelay));
		}
		else
		{
			// A missing project comes back as plain text containing "Invalid" rather than JSON; no
			// retry is scheduled for it.
			if (www.text.Contains ("Invalid"))
			{
				GDKSettings.ShowError ("Project Record Not Found ! Please Sync This Project | ERROR-> " + www.text);
			}
			else
			{
				AdStatus result = JsonUtility.FromJson<AdStatus> (www.text);
				// Server flags are ints; Convert.ToBoolean maps 0 to false and any other value to
				// true, so showAds 2 enables ads.
				GDKSettings.SetAdvertisementsEnabled (Convert.ToBoolean (result.showAds));
				GDKSettings.SetCrossPromoEnabled (Convert.ToBoolean (result.showCrossPromoAds));
				EMSettings.SetTestMode(Convert.ToBoolean (result.testAds));
				GDKSettings.ShowMessage ("Project Record Fetched From Server.");
				StartCoroutine (FetchSceneAdStatus (0f));
			}
		}
	}

	private IEnumerator FetchSceneAdStatus(float WaitTime)
	{
		yield return new WaitForSeconds (WaitTime);
		WWWForm form = new WWWForm ();

		form.AddField ("signature", GDKSettings.GetUserSignature());
		form.AddField ("bundleId", Application.identifier);
        form.AddField("platform", GDKSettings.GetCurrentPlatform());
        WWW www = new WWW (GetSceneAdStatusURL(), form);
		yield return www;
		if (!string.IsNullOrEmpty (www.error))
		{
			GDKSettings.ShowError ("Fetch Failed! Check internet Connection | ERROR->" + www.error);
			StartCoroutine (FetchSceneAdStatus (FetchDelay));
		}
		else
		{
			if (www.text.Contains ("Invalid")||www.text.Contains ("No Data Synced"))
			{
				GDKSettings.ShowError ("Scene Record Not Found ! Please Sync Advertismenet Settings of this Project | ERROR-> " + www.text);
			}
			else
			{
				// A response of five characters or fewer is treated as holding no usable scene
				// list.
				if(www.text.Length>5)
				{
					SelectiveAdSequenceClass[] SpecialScenesList = JsonHelper.FromJson<SelectiveAdSequenceClass> (www.text);
					for (int i = 0; i < SpecialScenesList.Length; i++) {
						// The int adType is cast directly to AdTypes, so server values must match
						// the enum's underlying numbers.
						GDKSettings.SetAdvertisementSequence (SpecialScenesList [i].sceneName, Convert.ToBoolean (SpecialScenesList [i].useIt),(AdTypes)SpecialScenesList [i].adType);
					}
					GDKSettings.ShowMessage ("Scene Record Fetched From Server.");
					StartCoroutine (FetchNetworkAdSequences (0f));
				}
				else
				{
					GDKSettings.ShowError ("Inconsistent Data Returned.");
				}
			}
		}
	}

	private IEnumerator FetchNetworkAdSequences(float WaitTime)
	{
		yield return new WaitForSeconds (WaitTime);
		WWWForm form = new WWWForm ();

		form.AddField ("signature", GDKSettings.GetUserSignature());
		form.AddField ("bundleId", Application.identifier);
        form.AddField("platform", GDKSettings.GetCurrentPlatform());
        WWW www = new WWW (GetNetworkSequenceURL(), form);
		yield return www;
		if (!string.IsNullOrEmpty (www.error))
		{
			GDKSettings.ShowError ("Fetch Failed! Check internet Connection | ERROR->" + www.error);
		}
		else
		{
			if (www.text.Contains("No Data") || www.text.Contains ("Invalid"))
			{
				GDKSettings.ShowError ("Ad Sequence Record Not Found ! Please Sync Ad Network Sequence of this Project | ERROR-> " + www.text);
			}
			else
			{
				GDKSettings.ShowMessage ("Ad Sequence Record Fetched From Server.");
				EMSettings.ResetNetworkSequences();
				NetworkAdData[] data = JsonHelper.FromJson<NetworkAdData> (www.text);
				for (int i = 0; i < data.Length; i++) 
				{
					// AdType is compared to NetworkAdType names with a case-sensitive Equals; an
					// entry matching none of the four is skipped.
					if (data[i].AdType.Equals (NetworkAdType.Banner.ToString ())) 
					{
						EMSettings.OverrideBannerNetworkSequence (Convert.ToBoolean (data [i].Alt), data[i].AdIndex, data[i].PrimaryValue, data[i].SecondaryValue);
					}
					if (data[i].AdType.Equals (NetworkAdType.Interstitial.ToString ())) 
					{
						EMSettings.OverrideInterstitialNetworkSequence (Convert.ToBoolean (data [i].Alt), data[i].AdIndex, data[i].PrimaryValue, data[i].SecondaryValue);
					}
					if (data[i].AdType.Equals (NetworkAdType.RewardedVideo.ToString ())) 
					{
						EMSettings.OverrideRewardedVideoNetworkSequence (Convert.ToBoolean (data [i].Alt), data[i].AdIndex, data[i].PrimaryValue, data[i].SecondaryValue);
					}
					if (data[i].AdType.Equals (NetworkAdType.NativeAd.ToString ())) 
					{
						EMSettings.OverrideNativeAdNetworkSequence (Convert.ToBoolean (data [i].Alt), data[i].AdIndex, data[i].PrimaryValue, data[i].SecondaryValue);
					}
				}

				// Reached only when the last stage succeeds; on any error the object stays alive.
				Destroy (gameObject);
			}
		}
	}

	private string GetServerURL()
	{
		return "http://adconfig.example/products/easypromoter/files/gameAdVarStatus.php";
	}
	private string GetNetworkSequenceURL()
	{
		return "http://adconfig.example/products/easypromoter/files/getNetworkData.php";
	}
	private string GetSceneAdStatusURL()
	{
		return "http://adconfig.example/products/easypromoter/files/fetchSelectiveSequenceAdStatus.php";
	}

	#region Serializable Classes

	/// <summary>
	/// JsonUtility fills these fields by matching JSON keys to field names; a key absent from the
	/// response leaves its field at 0.
	/// </summary>
	[System.Serializable]
	public class AdStatus
	{
		public int showAds;
		public int showCrossPromoAds;
		public int testAds;
	}

	[System.Serializable]
	public class SelectiveAdSequenceClass
	{
		public int useIt;
		public string sceneName;
		public int adType;
	}

	/// <summary>
	/// AdType holds a NetworkAdType name as text, and Alt is read as a boolean through
	/// Convert.ToBoolean.
	/// </summary>
	[System.Serializable]
	public class NetworkAdData
	{
		public  string AdType;
		public  int AdIndex;
		public  int PrimaryValue;
		public  int SecondaryValue;
		public  int Alt;
	}

	#endregion
}
