/*
 * Handles taps on cross-promotion ads: each of the three components opens a store page for the
 * promoted app and reports the click to EasyMonetizer. The store entry comes from EasyMonetizer's
 * CrossPromoData at a position kept by RavenAdsHandler, with a separate position per ad kind. The
 * interstitial component also runs a show/dismiss cycle. ShowAd pauses audio, reports the
 * impression and after a delay nearly stops game time and shows the dismiss button. DismissAd
 * restores time and audio and asks the handler for a new ad. On platforms other than Android and
 * iOS, OpenStoreLink does nothing.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using BrireLio.EasyMonetizer;

/// <summary>
/// Click handler for a cross-promo icon; the CrossPromoData entry is picked by RavenAdsHandler's
/// IconISS_Pos.
/// </summary>
public class IconAdFunctionality : MonoBehaviour
{
    public void OpenStoreLink()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // A device counts as Amazon when its model name contains "Amazon" or "amazon"; a
                // casing such as "AMAZON" takes the Play Store branch, as does every other Android
                // device.
                if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
                {
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.IconISS_Pos].AmazonRateUsURL);
                }
                else
                {
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.IconISS_Pos].PlayStoreRateUsURL);
                }
                // The click is reported after the URL is opened, once per tap, using the same
                // index that chose the link.
                EasyMonetizer.Instance.RavenIconClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.IconISS_Pos);
                break;

            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.IconISS_Pos].AppleStoreRateUsURL);
                EasyMonetizer.Instance.RavenIconClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.IconISS_Pos);
                break;
        }
    }
}


/// <summary>
/// Full-screen cross-promo interstitial; it works with RavenAdsHandler to report impressions and
/// clicks and to load the next interstitial once this one is dismissed.
/// </summary>
public class InterstitialAdFunctionality : MonoBehaviour
{
    [SerializeField]
    private Animator adAnim;
    [SerializeField]
    private GameObject dismissButton;
    /// <summary>
    /// Seconds before the dismiss button appears; WaitForSeconds counts scaled game time, so this
    /// runs at whatever timeScale is current when ShowAd is called.
    /// </summary>
    [SerializeField]
    private float dismissButtonDelay;

    private void Awake()
    {
        // Keeps the ad's parent alive across scene loads; Unity applies this only to root objects,
        // so the parent is expected to sit at the scene root.
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    public void ShowAd()
    {
        // Audio stays paused until DismissAd unpauses it.
        AudioListener.pause = true;
        EasyMonetizer.Instance.RavenInterstitialShownEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString());
        StartCoroutine(ActivateDismissButton());
    }

    private IEnumerator ActivateDismissButton()
    {
        yield return new WaitForSeconds(dismissButtonDelay);
        // Time is set just above zero rather than to zero, nearly freezing gameplay behind the ad;
        // DismissAd sets it back to 1. Because this runs after the wait, the delay itself passes
        // at normal speed.
        Time.timeScale = 0.00001f;
        dismissButton.SetActive(true);
    }

    public void DismissAd()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        adAnim.SetTrigger("DismissAd");
        // Clears the handler's ready flag, then asks it to load the next interstitial.
        RavenAdsHandler.Instance.IsInterstitialReady = false;
        RavenAdsHandler.Instance.LoadInterstitial();
    }

    public void DestroyAd()
    {
        // Destroys the sprite object itself, not just the Image's reference to it, so the
        // following UnloadUnusedAssets can release it.
        Destroy(GetComponent<Image>().sprite);
        Resources.UnloadUnusedAssets();
        // The topmost ancestor is destroyed, taking this component and everything else under that
        // root with it.
        Destroy(transform.root.gameObject);
    }
    private void ShowAdBackground()
    {
        // Turns on the Image component on this object.
        transform.GetComponent<Image>().enabled = true;
    }

    public void OpenStoreLink()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
                {
                    // Interstitial links use ISS_Pos, an index separate from the icon's
                    // IconISS_Pos.
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.ISS_Pos].AmazonRateUsURL);
                }
                else
                {
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.ISS_Pos].PlayStoreRateUsURL);
                }
                EasyMonetizer.Instance.RavenInterstitialClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.ISS_Pos);
                break;

            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.ISS_Pos].AppleStoreRateUsURL);
                EasyMonetizer.Instance.RavenInterstitialClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.ISS_Pos);
                break;
        }
    }
}

/// <summary>
/// Native ad handler with the same store-link logic, indexed by NativeISS_Pos; its clicks are
/// reported through RavenInterstitialClickedEvent.
/// </summary>
public class NativeAdFunctionality : MonoBehaviour
{
    public void OpenStoreLink()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
                {
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.NativeISS_Pos].AmazonRateUsURL);
                }
                else
                {
                    Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.NativeISS_Pos].PlayStoreRateUsURL);
                }
                EasyMonetizer.Instance.RavenInterstitialClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.NativeISS_Pos);
                break;

            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL(EasyMonetizer.Instance.CrossPromoData[RavenAdsHandler.Instance.NativeISS_Pos].AppleStoreRateUsURL);
                EasyMonetizer.Instance.RavenInterstitialClickedEvent(RavenAdsHandler.Instance.GetApplicationName(), Application.platform.ToString(), RavenAdsHandler.Instance.NativeISS_Pos);
                break;
        }
    }
}
