/*
 * Holds the monetization settings as a ScriptableObject asset that is edited through Odin
 * Inspector attributes and read at run time through static accessors. Every static member goes
 * through Instance, which loads the asset from Resources once and caches it, or falls back to a
 * blank in-memory object. In the inspector, validating the signature sets CanGetIDs and changing
 * an analytics or network toggle sets EnableSave. Together these two flags decide which buttons
 * can be used, so a changed toggle has to be saved before IDs can be fetched again. Getting IDs
 * copies the three per-store AdIds sets into per-network ID objects, Reset nulls them, and Sync
 * posts the four ad sequence lists to a server. At run time the Fetch methods pick Amazon or
 * Google Play IDs from the device model, and the sequence getters read entries by list index.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using BrandNames = GDKSettings.BrandNames;

namespace BrireLio.EasyMonetizer
{
	/// <summary>
	/// Many attribute arguments are strings naming members of this class, such as EnableSaveButton,
	/// CanGetIDs or ValidateSignature. Odin resolves these by name when it draws the inspector, so
	/// renaming one of those members breaks the attribute that refers to it without any compile
	/// error.
	/// </summary>
	[HideMonoScript]
	public class EMSettings : ScriptableObject
	{
		#region CONSTANTS
		/// <summary>
		/// Instance appends this name to the folder path it passes to Resources.Load, with no
		/// extension, because Resources paths are relative to a Resources folder and leave the
		/// extension off.
		/// </summary>
		private const string EMSettingsAssetName = "EMSettings";
		/// <summary>
		/// Together with the name and extension this gives
		/// Resources/BrireLio/EasyMonetizer/EMSettings.asset, which matches where this script sits.
		/// </summary>
		private const string EMSettingsPath = "Resources/BrireLio/EasyMonetizer";
		private const string EMSettingsAssetExtension = ".asset";
		#endregion

		#region VARIABLES
		/// <summary>
		/// Cache filled lazily by the Instance property. Every static accessor and toggle reads or
		/// writes through it.
		/// </summary>
		private static EMSettings instance;
		/// <summary>
		/// There is one AdIds set per store. They are hidden from the inspector, and
		/// SetupAdNetworkIDs reads them through Instance to build the per-network ID fields below.
		/// </summary>
		[HideInInspector]
		public AdIds GooglePlayStoreIds = new AdIds();
		[HideInInspector]
		public AdIds AmazonStoreIds = new AdIds();
		[HideInInspector]
		public AdIds AppleStoreIds = new AdIds();
		#endregion

		#region GENERAL
		/// <summary>
		/// Changing this runs TogglePluginState, which sets all nine network toggles to the same
		/// value. UnityAnalytics is not among them and keeps its own value.
		/// </summary>
		[VerticalGroup("General", PaddingBottom = 3)]
		[BoxGroup("General/GLOBAL SETTINGS")]
		[BoxGroup("General/GLOBAL SETTINGS/Toggle", false)]
		[OnValueChanged("TogglePluginState")]
		public bool EnablePlugin;
	
		/// <summary>
		/// Set by ValidateSignature each time Odin validates UserSignature, and used to enable the
		/// Get IDs and Sync buttons. Unity does not serialize private fields without
		/// SerializeField, so this flag and EnableSave start as false whenever the object is
		/// reloaded.
		/// </summary>
		private bool CanGetIDs;
		/// <summary>
		/// Set to true by EnableSaveButton when any analytics or network toggle changes, and
		/// cleared by either Save button. While it is true, the red Save button shows and Get IDs
		/// is disabled.
		/// </summary>
		private bool EnableSave;
		#endregion

		#region APPLICATION

	#region Application Settings

		/// <summary>
		/// ValidateInput calls ValidateSignature while drawing, so the error box and the CanGetIDs
		/// flag follow the current text. SyncNetworkData posts this value as the signature field.
		/// </summary>
		[VerticalGroup("Application", PaddingBottom = 3)]
		[BoxGroup("Application/APPLICATION SETTINGS")]
		[BoxGroup("Application/APPLICATION SETTINGS/Signature", false)]
		[ValidateInput("ValidateSignature", "Please provide your user signature !", InfoMessageType.Error)]
		public string UserSignature = string.Empty;

		[BoxGroup("Application/APPLICATION SETTINGS/Brand", false)]
		public BrandNames Brand;

		/// <summary>
		/// InitializeGDK overwrites this on every inspector draw with Application.identifier.
		/// DisplayAsString shows it as plain text that cannot be edited.
		/// </summary>
		[BoxGroup("Application/APPLICATION SETTINGS/Bundle", false)]
		[DisplayAsString]
		public string BundleIdentifier;

		[BoxGroup("Application/APPLICATION SETTINGS/Logs", false)]
		public bool ShowLogs;

	#endregion

	#region Analytics

		/// <summary>
		/// Like each network toggle below, a change here runs EnableSaveButton and so puts the
		/// inspector into its unsaved state.
		/// </summary>
		[BoxGroup("Application/APPLICATION SETTINGS")]
		[BoxGroup("Application/APPLICATION SETTINGS/Choose Analytics")]
		[OnValueChanged("EnableSaveButton")]
		public bool UnityAnalytics;

	#endregion

	#region Ad Networks

		/// <summary>
		/// Each network flag also acts as the EnableIf condition for that network's ID fields, so
		/// turning it off greys out its three store entries without clearing them.
		/// </summary>
		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks")]
		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/AdMob", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool AdMob;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/AdColony", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool AdColony;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/AppLovin", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool AppLovin;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/FacebookAds", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool FacebookAds;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/Leadbolt", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool Leadbolt;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/UnityAds", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool UnityAds;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose Ad Networks/Vungle", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool Vungle;

	#endregion

	#region Cross Promote Networks

		/// <summary>
		/// These two toggles change only through EnableSaveButton and the static toggle methods.
		/// RavenAds has no ID fields, only the icon position setting further down.
		/// </summary>
		[BoxGroup("Application/APPLICATION SETTINGS/Choose CrossPromo Networks")]
		[BoxGroup("Application/APPLICATION SETTINGS/Choose CrossPromo Networks/HeyZap", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool Heyzap;

		[BoxGroup("Application/APPLICATION SETTINGS/Choose CrossPromo Networks/RavenAds", false)]
		[OnValueChanged("EnableSaveButton")]
		public bool RavenAds;

	#endregion

		/// <summary>
		/// Odin draws this button disabled while EnableSave is true or CanGetIDs is false. It
		/// therefore needs a valid signature and no unsaved toggle change before it can be pressed.
		/// </summary>
		[ResponsiveButtonGroup("Application/APPLICATION SETTINGS/Buttons/Settings/ButtonGroup1")]
		[BoxGroup("Application/APPLICATION SETTINGS/Buttons/Settings", false)]
		[DisableIf("EnableSave")]
		[Button(ButtonSizes.Large), GUIColor(0f, 1f, 0f, 1f)]
		[HorizontalGroup("Application/APPLICATION SETTINGS/Buttons", 0f, 0, 0, 0, PaddingRight = 2)]
		[EnableIf("CanGetIDs")]
		void GetAdNetworkIDs() { SetupAdNetworkIDs(); }

		/// <summary>
		/// This button is gated only by CanGetIDs, so it can be pressed with unsaved toggle changes
		/// pending.
		/// </summary>
		[GUIColor(0f, 0.8f, 1f, 1f)]
		[ResponsiveButtonGroup("Application/APPLICATION SETTINGS/Buttons/Settings/ButtonGroup1")]
		[Button("Sync Network Data", ButtonSizes.Large), EnableIf("CanGetIDs")]
		void SyncNetworkData()
		{
			// The four sequences go as one list in the shape that the start-up fetch reads back.
			List<GDK_Initializer.NetworkAdData> network = new List<GDK_Initializer.NetworkAdData>();
			// Entries go in the order banner, interstitial, rewarded, native. With two banner rows
			// and one native row the list holds three entries, banners first. Empty lists add
			// nothing.
			AddNetworkData(network, NetworkAdType.Banner, BannerAdSequences);
			AddNetworkData(network, NetworkAdType.Interstitial, InterstitialAdSequences);
			AddNetworkData(network, NetworkAdType.RewardedVideo, RewardedAdSequences);
			AddNetworkData(network, NetworkAdType.NativeAd, NativeAdSequences);

			// The four fields are the signature, the app's bundle identifier, the current platform
			// from GDKSettings, and the sequence list serialized to JSON through JsonHelper.
			WWWForm form = new WWWForm();
			form.AddField("signature", UserSignature);
			form.AddField("bundleId", Application.identifier);
			form.AddField("platform", GDKSettings.GetCurrentPlatform());
			form.AddField("network", JsonHelper.ToJson(network.ToArray()));
			// Giving WWW a form makes it send a POST request to the sync address.
			WWW www = new WWW(GetSyncNetworkDataURL(), form);
			// The inspector has no coroutines, so the button waits for the reply.
			while (!www.isDone)
			{
			}

			// A transport error is checked first. Only a completed reply is then searched for
			// "Invalid", and any other reply counts as success.
			if (!string.IsNullOrEmpty(www.error))
			{
				GDKSettings.ShowError("Sync Failed! Check internet Connection | ERROR->" + www.error);
			}
			else if (www.text.Contains("Invalid"))
			{
				GDKSettings.ShowError("Project Record Not Found ! Ad Sequences Not Synced | ERROR-> " + www.text);
			}
			else
			{
				GDKSettings.ShowMessage("Ad Sequence Record Synced To Server.");
			}
		}

		/// <summary>
		/// Adds one entry per sequence: its type's name, index, network numbers and Alt as 0 or 1.
		/// </summary>
		static void AddNetworkData(List<GDK_Initializer.NetworkAdData> network, NetworkAdType adType, IEnumerable<AdSequence> sequences)
		{
			// Network values are stored as the enum's integer, so the server receives numbers
			// rather than names.
			foreach (AdSequence seq in sequences)
			{
				network.Add(new GDK_Initializer.NetworkAdData
				{
					AdType = adType.ToString(),
					AdIndex = seq.Index,
					PrimaryValue = (int)seq.PrimaryNetwork,
					SecondaryValue = (int)seq.SecondaryNetwork,
					Alt = seq.Alt ? 1 : 0
				});
			}
		}

		/// <summary>
		/// Returns a fixed endpoint. It is the only address this class posts to.
		/// </summary>
		private string GetSyncNetworkDataURL()
		{
			return "http://adconfig.example/products/easypromoter/files/syncNetworkData.php";
		}

		/// <summary>
		/// The two Save buttons share one slot. The green one shows while EnableSave is false and
		/// the red one while it is true. Both only clear EnableSave, which switches back to green
		/// and re-enables Get IDs when the signature is valid.
		/// </summary>
		[GUIColor(0f, 1f, 0f, 1f)]
		[Button("Save", ButtonSizes.Medium)]
		[ResponsiveButtonGroup("Application/APPLICATION SETTINGS/Buttons/Settings/ButtonGroup2")]
		[HideIf("EnableSave", true)]
		void SaveButton1()
		{
			EnableSave = false;
		}
		[ResponsiveButtonGroup("Application/APPLICATION SETTINGS/Buttons/Settings/ButtonGroup2")]
		[ShowIf("EnableSave", true)]
		[Button("Save", ButtonSizes.Medium)]
		[GUIColor(1f, 0f, 0f, 1f)]
		void SaveButton2()
		{
			EnableSave = false;
		}

		/// <summary>
		/// Nulls the ID fields only. Toggles, sequences and the per-store AdIds sets are left
		/// unchanged.
		/// </summary>
		[ResponsiveButtonGroup("Application/APPLICATION SETTINGS/Buttons/Settings/ButtonGroup2")]
		[Button("Reset", ButtonSizes.Medium), GUIColor(1f, 0f, 0f, 1f)]
		void ResetEM() { ResetAdNetworkIDs(); }

	#endregion

	#region Global Network Settings

	#region Test

		/// <summary>
		/// The third InfoBox argument names this field, so the info text shows only while TestMode
		/// is on. At run time it is read by IsTestModeEnabled and written by SetTestMode.
		/// </summary>
		[VerticalGroup("Settings", PaddingBottom = 5)]
		[BoxGroup("Settings/AD NETWORK SEQUENCES")]
		[BoxGroup("Settings/AD NETWORK SEQUENCES/Test", false)]
		[InfoBox("Enabled test mode for AppLovin and Unity Ads. For rest of the networks please refer to the Easy Monetizer documentation.", InfoMessageType.Info, "TestMode")]
		public bool TestMode;

	#endregion

	#region Banner Ad

		/// <summary>
		/// Each row's Index is renumbered to its list position by InitializeGDK on every inspector
		/// draw, so hand-entered indices do not last.
		/// </summary>
		[FoldoutGroup("Settings/AD NETWORK SEQUENCES/BANNER ADS")]
		[TableList(ShowIndexLabels = false, DrawScrollView = false)]
		public List<BannerAdSequence> BannerAdSequences = new List<BannerAdSequence>();

		/// <summary>
		/// Read at run time through FetchBannerSize, and the next field through
		/// FetchBannerPosition. Neither is part of the synced sequence data.
		/// </summary>
		[FoldoutGroup("Settings/AD NETWORK SEQUENCES/BANNER ADS")]
		[BoxGroup("Settings/AD NETWORK SEQUENCES/BANNER ADS/BannerSettings", false)]
		public BannerSizes BannerSize;

		[BoxGroup("Settings/AD NETWORK SEQUENCES/BANNER ADS/BannerSettings", false)]
		public BannerPositions BannerPosition;

	#endregion

	#region Interstitial Ad

		[FoldoutGroup("Settings/AD NETWORK SEQUENCES/INTERSTITIAL ADS")]
		[TableList(ShowIndexLabels = false, DrawScrollView = false)]
		public List<InterstitialAdSequence> InterstitialAdSequences = new List<InterstitialAdSequence>();

	#endregion

	#region Rewarded Video

		[FoldoutGroup("Settings/AD NETWORK SEQUENCES/REWARDED ADS")]
		[TableList(ShowIndexLabels = false, DrawScrollView = false)]
		public List<RewardedAdSequence> RewardedAdSequences = new List<RewardedAdSequence>();

	#endregion

	#region Native Ad

		[FoldoutGroup("Settings/AD NETWORK SEQUENCES/NATIVE ADS")]
		[TableList(ShowIndexLabels = false, DrawScrollView = false)]
		public List<NativeAdSequence> NativeAdSequences = new List<NativeAdSequence>();

	#endregion

	#endregion

	#region AdIDs

	#region AdMob

		/// <summary>
		/// Each network gets one field per store. SetupAdNetworkIDs fills them, ResetAdNetworkIDs
		/// sets them to null, and the matching Fetch method returns the Amazon or Google Play
		/// entry, which is null after a reset.
		/// </summary>
		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/ADMOB")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADMOB/Google Play")]
		[EnableIf("AdMob")]
		public AdMobIDs AdMobGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADMOB/Amazon Store")]
		[EnableIf("AdMob")]
		public AdMobIDs AdMobAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADMOB/Apple Store")]
		[EnableIf("AdMob")]
		public AdMobIDs AdMobAppleStore;

	#endregion

	#region AdColony

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/ADCOLONY")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADCOLONY/Google Play")]
		[EnableIf("AdColony")]
		public AdColonyIDs AdColonyGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADCOLONY/Amazon Store")]
		[EnableIf("AdColony")]
		public AdColonyIDs AdColonyAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/ADCOLONY/Apple Store")]
		[EnableIf("AdColony")]
		public AdColonyIDs AdColonyAppleStore;

	#endregion

	#region AppLovin

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/APPLOVIN")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/APPLOVIN/Google Play")]
		[EnableIf("AppLovin")]
		public AppLovinIDs AppLovinGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/APPLOVIN/Amazon Store")]
		[EnableIf("AppLovin")]
		public AppLovinIDs AppLovinAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/APPLOVIN/Apple Store")]
		[EnableIf("AppLovin")]
		public AppLovinIDs AppLovinAppleStore;

	#endregion

	#region FacebookAds

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/FACEBOOK ADS")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/FACEBOOK ADS/Google Play")]
		[EnableIf("FacebookAds")]
		public FacebookIDs FacebookAdsGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/FACEBOOK ADS/Amazon Store")]
		[EnableIf("FacebookAds")]
		public FacebookIDs FacebookAdsAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/FACEBOOK ADS/Apple Store")]
		[EnableIf("FacebookAds")]
		public FacebookIDs FacebookAdsAppleStore;

	#endregion

	#region HeyZap

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/HEYZAP")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/HEYZAP/Google Play")]
		[EnableIf("Heyzap")]
		public HeyzapIDs HeyzapGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/HEYZAP/Amazon Store")]
		[EnableIf("Heyzap")]
		public HeyzapIDs HeyzapAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/HEYZAP/Apple Store")]
		[EnableIf("Heyzap")]
		public HeyzapIDs HeyzapAppleStore;

	#endregion

	#region Leadbolt

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/LEADBOLT")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/LEADBOLT/Google Play")]
		[EnableIf("Leadbolt")]
		public LeadboltIDs LeadboltGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/LEADBOLT/Amazon Store")]
		[EnableIf("Leadbolt")]
		public LeadboltIDs LeadboltAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/LEADBOLT/Apple Store")]
		[EnableIf("Leadbolt")]
		public LeadboltIDs LeadboltAppleStore;

	#endregion

	#region RavenAds

		/// <summary>
		/// RavenAds is configured only by this icon position, which GetRavenIconPosition returns.
		/// It receives no store IDs from SetupAdNetworkIDs.
		/// </summary>
		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/RAVENADS")]
		[LabelText("Icon Position")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/RAVENADS/Icon Ad Settings")]
		[EnableIf("RavenAds")]
		public IconPosition IconAdPosition;

	#endregion

	#region UnityAds

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/UNITYADS")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/UNITYADS/Google Play")]
		[EnableIf("UnityAds")]
		public UnityAdsIDs UnityAdsGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/UNITYADS/Amazon Store")]
		[EnableIf("UnityAds")]
		public UnityAdsIDs UnityAdsAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/UNITYADS/Apple Store")]
		[EnableIf("UnityAds")]
		public UnityAdsIDs UnityAdsAppleStore;

	#endregion

	#region Vungle

		[VerticalGroup("AdNetwordIDs", PaddingBottom = 5)]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS")]
		[FoldoutGroup("AdNetwordIDs/AD NETWORK IDS/VUNGLE")]
		[LabelText("Google Play IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/VUNGLE/Google Play")]
		[EnableIf("Vungle")]
		public VungleIDs VungleGooglePlay;

		[LabelText("Amazon Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/VUNGLE/Amazon Store")]
		[EnableIf("Vungle")]
		public VungleIDs VungleAmazonStore;

		[LabelText("Apple Store IDs")]
		[BoxGroup("AdNetwordIDs/AD NETWORK IDS/VUNGLE/Apple Store")]
		[EnableIf("Vungle")]
		public VungleIDs VungleAppleStore;

	#endregion

	#endregion

		/// <summary>
		/// OnInspectorGUI runs this every time the inspector is drawn. For example, removing the
		/// middle row of three banner sequences makes the former third row Index 1 on the next
		/// draw, which keeps indices equal to positions before they are synced.
		/// </summary>
		[OnInspectorGUI]
		void InitializeGDK()
		{
			BundleIdentifier = Application.identifier;
			if (BannerAdSequences.Count > 0)
			{
				for (int i = 0; i < BannerAdSequences.Count; i++)
				{
					BannerAdSequences[i].Index = i;
				}
			}

			if (InterstitialAdSequences.Count > 0)
			{
				for (int i = 0; i < InterstitialAdSequences.Count; i++)
				{
					InterstitialAdSequences[i].Index = i;
				}
			}

			if (RewardedAdSequences.Count > 0)
			{
				for (int i = 0; i < RewardedAdSequences.Count; i++)
				{
					RewardedAdSequences[i].Index = i;
				}
			}

			if (NativeAdSequences.Count > 0)
			{
				for (int i = 0; i < NativeAdSequences.Count; i++)
				{
					NativeAdSequences[i].Index = i;
				}
			}
		}

		/// <summary>
		/// Odin passes the current text and uses the bool to show or hide the error box. Empty text
		/// gets the "provide" message. After that the length check reads the UserSignature field: a
		/// length below 35 or above 55 fails and 40 passes, with both bounds allowed. CanGetIDs is
		/// updated on every path.
		/// </summary>
		bool ValidateSignature(string signature, ref string errorMessage)
		{
			if(signature == string.Empty)
			{
				errorMessage = "Please provide your user signature !";
				CanGetIDs = false;
				return false;
			} else if(UserSignature.Length < 35 || UserSignature.Length > 55)
			{
				errorMessage = "Please provide a valid user signature !";
				CanGetIDs = false;
				return false;
			}

			else
			{
				CanGetIDs = true;
				return true;
			}
		}

		/// <summary>
		/// Target of every toggle's OnValueChanged. It only raises the flag, and the Save buttons
		/// lower it.
		/// </summary>
		void EnableSaveButton()
		{
			EnableSave = true;
		}

		/// <summary>
		/// Runs ToggleCompletePlugin with the new EnablePlugin value. The static toggles write
		/// through Instance, so they change the loaded asset rather than the inspected object
		/// specifically.
		/// </summary>
		void TogglePluginState()
		{
			ToggleCompletePlugin(EnablePlugin);
		}

	#region OVERRIDE METHODS
		/// <summary>
		/// Each static toggle writes one flag on Instance. If no asset loads, Instance is a fresh
		/// blank object, and what is written here does not reach any asset.
		/// </summary>
		public static void ToggleUnityAnalytics(bool state)
		{
			Instance.UnityAnalytics = state;
		}
		public static void ToggleAdMob(bool state)
		{
			Instance.AdMob = state;
		}
		public static void ToggleAdColony(bool state)
		{
			Instance.AdColony = state;
		}
		public static void ToggleAppLovin(bool state)
		{
			Instance.AppLovin = state;
		}
		public static void ToggleFacebookAds(bool state)
		{
			Instance.FacebookAds = state;
		}
		public static void ToggleHeyzap(bool state)
		{
			Instance.Heyzap = state;
		}
		public static void ToggleLeadbolt(bool state)
		{
			Instance.Leadbolt = state;
		}
		public static void ToggleRavenAds(bool state)
		{
			Instance.RavenAds = state;
		}
		public static void ToggleUnityAds(bool state)
		{
			Instance.UnityAds = state;
		}
		public static void ToggleVungle(bool state)
		{
			Instance.Vungle = state;
		}

		/// <summary>
		/// Covers nine networks. UnityAnalytics is not switched here.
		/// </summary>
		public static void ToggleCompletePlugin(bool state)
		{
			ToggleAdMob(state);
			ToggleAdColony(state);
			ToggleAppLovin(state);
			ToggleHeyzap(state);
			ToggleFacebookAds(state);
			ToggleLeadbolt(state);
			ToggleRavenAds(state);
			ToggleUnityAds(state);
			ToggleVungle(state);
		}

		/// <summary>
		/// The first call loads the asset from Resources and caches it. When no asset is found,
		/// CreateInstance gives an object with default values, which is also cached, so later calls
		/// do not retry the load.
		/// </summary>
		static EMSettings Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load("BrireLio/EasyMonetizer/" + EMSettingsAssetName) as EMSettings;
					if (instance == null)
					{
						instance = CreateInstance<EMSettings>();
					}
				}
				return instance;
			}
		}

		#region Accessors
		/// <summary>
		/// Matches "Amazon" or "amazon" anywhere in SystemInfo.deviceModel. A model string holding
		/// only other casings, such as all capitals, does not match and falls through to false.
		/// </summary>
		public static bool IsAmazonDevice()
		{
			if(SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon")) { return true; }
			return false;
		}

		/// <summary>
		/// These accessors return the field from Instance without copying or checking it.
		/// </summary>
		public static string GetUserSignature()
		{
			return Instance.UserSignature;
		}

		public static BrandNames GetProjectBrand()
		{
			return Instance.Brand;
		}

		public static IconPosition GetRavenIconPosition()
		{
			return Instance.IconAdPosition;
		}

		public static BannerSizes FetchBannerSize()
		{
			return Instance.BannerSize;
		}

		public static BannerPositions FetchBannerPosition()
		{
			return Instance.BannerPosition;
		}

		/// <summary>
		/// Each Fetch method returns the Amazon store entry when IsAmazonDevice is true and the
		/// Google Play entry otherwise. The result is null if the IDs were reset and not fetched
		/// again.
		/// </summary>
		public static AdMobIDs FetchAdMobIDs()
		{
			if (IsAmazonDevice())
				return Instance.AdMobAmazonStore;
			else
				return Instance.AdMobGooglePlay;
		}
		public static AdColonyIDs FetchAdColonyIDs()
		{
			if (IsAmazonDevice())
				return Instance.AdColonyAmazonStore;
			else
				return Instance.AdColonyGooglePlay;
		}
		public static AppLovinIDs FetchAppLovinIDs()
		{
			if (IsAmazonDevice())
				return Instance.AppLovinAmazonStore;
			else
				return Instance.AppLovinGooglePlay;
		}
		public static FacebookIDs FetchFacebookAdsIDs()
		{
			if (IsAmazonDevice())
				return Instance.FacebookAdsAmazonStore;
			else
				return Instance.FacebookAdsGooglePlay;
		}
		public static HeyzapIDs FetchHeyzapIDs()
		{
			if (IsAmazonDevice())
				return Instance.HeyzapAmazonStore;
			else
				return Instance.HeyzapGooglePlay;
		}
		public static LeadboltIDs FetchLeadboltIDs()
		{
			if (IsAmazonDevice())
				return Instance.LeadboltAmazonStore;
			else
				return Instance.LeadboltGooglePlay;
		}
		public static UnityAdsIDs FetchUnityAdsIDs()
		{
			if (IsAmazonDevice())
				return Instance.UnityAdsAmazonStore;
			else
				return Instance.UnityAdsGooglePlay;
		}
		public static VungleIDs FetchVungleIDs()
		{
			if (IsAmazonDevice())
				return Instance.VungleAmazonStore;
			else
				return Instance.VungleGooglePlay;
		}

		public static bool IsShowLogsEnabled()
		{
			return Instance.ShowLogs;
		}
		public static bool IsTestModeEnabled()
		{
			return Instance.TestMode;
		}
		public static void SetTestMode(bool test)
		{
			Instance.TestMode = test;
		}

		#region Sequencing
		/// <summary>
		/// Empties all four sequence lists. TrimExcess after Clear also releases their spare
		/// capacity. Run this before a series of Override calls, since those only append.
		/// </summary>
		public static void ResetNetworkSequences()
		{
			Instance.BannerAdSequences.Clear();
			Instance.BannerAdSequences.TrimExcess();

			Instance.InterstitialAdSequences.Clear();
			Instance.InterstitialAdSequences.TrimExcess();

			Instance.RewardedAdSequences.Clear();
			Instance.RewardedAdSequences.TrimExcess();

			Instance.NativeAdSequences.Clear();
			Instance.NativeAdSequences.TrimExcess();
		}

		/// <summary>
		/// Appends one entry and never replaces an existing one, so calling it twice for the same
		/// index leaves two rows. Casting an int to the enum does not check it, so a number with no
		/// named member is stored as that number. The given index stays until InitializeGDK
		/// renumbers rows on the next inspector draw.
		/// </summary>
		public static void OverrideBannerNetworkSequence(bool alt, int index, int primary, int secondary)
		{
			BannerAdSequence seq = new BannerAdSequence
			{
				Alt = alt,
				Index = index,
				PrimaryNetwork = (BannerAdSequence.AdvertType)primary,
				SecondaryNetwork = (BannerAdSequence.AdvertType)secondary
			};
			Instance.BannerAdSequences.Add(seq);
		}
		public static void OverrideInterstitialNetworkSequence(bool alt, int index, int primary, int secondary)
		{
			InterstitialAdSequence seq = new InterstitialAdSequence
			{
				Alt = alt,
				Index = index,
				PrimaryNetwork = (InterstitialAdSequence.AdvertType)primary,
				SecondaryNetwork = (InterstitialAdSequence.AdvertType)secondary
			};
			Instance.InterstitialAdSequences.Add(seq);
		}
		public static void OverrideRewardedVideoNetworkSequence(bool alt, int index, int primary, int secondary)
		{
			RewardedAdSequence seq = new RewardedAdSequence
			{
				Alt = alt,
				Index = index,
				PrimaryNetwork = (RewardedAdSequence.AdvertType)primary,
				SecondaryNetwork = (RewardedAdSequence.AdvertType)secondary
			};
			Instance.RewardedAdSequences.Add(seq);
		}
		public static void OverrideNativeAdNetworkSequence(bool alt, int index, int primary, int secondary)
		{
			NativeAdSequence seq = new NativeAdSequence
			{
				Alt = alt,
				Index = index,
				PrimaryNetwork = (NativeAdSequence.AdvertType)primary,
				SecondaryNetwork = (NativeAdSequence.AdvertType)secondary
			};
			Instance.NativeAdSequences.Add(seq);
		}

		/// <summary>
		/// Fetches the length of the banner ad sequence.
		/// </summary>
		/// <returns>The banner ad sequence length.</returns>
		public static int GetBannerSequencesLength()
		{
			return Instance.BannerAdSequences.Count;
		}

		/// <summary>
		/// Each count is the valid index range for the matching getters below, 0 to Count − 1. On
		/// an empty list that range is empty.
		/// </summary>
		public static int GetInterstitialSequencesLength()
		{
			return Instance.InterstitialAdSequences.Count;
		}
		public static int GetRewardedVideoSequencesLength()
		{
			return Instance.RewardedAdSequences.Count;
		}
		public static int GetNativeAdSequencesLength()
		{
			return Instance.NativeAdSequences.Count;
		}

		/// <summary>
		/// Check If Banner & Inter SWAP is On Or OFF
		/// </summary>
		/// <returns>True,When SWAP is ON</returns>
		public static bool GetBannerSequenceInvertStatus(int index)
		{
			// The index goes straight to the List indexer, so a negative value or one at or past
			// Count throws ArgumentOutOfRangeException. The same applies to every indexed getter
			// below.
			return Instance.BannerAdSequences[index].Alt;
		}
		public static bool GetInterstitialSequenceInvertStatus(int index)
		{
			return Instance.InterstitialAdSequences[index].Alt;
		}
		public static bool GetRewardedVideoSequenceInvertStatus(int index)
		{
			return Instance.RewardedAdSequences[index].Alt;
		}
		public static bool GetNativeAdSequenceInvertStatus(int index)
		{
			return Instance.NativeAdSequences[index].Alt;
		}

		/// <summary>
		/// These return the stored enum values, which are the same numbers AddNetworkData sends as
		/// PrimaryValue and SecondaryValue.
		/// </summary>
		public static BannerAdSequence.AdvertType GetPrimaryBannerAdSequence(int index)
		{
			return Instance.BannerAdSequences[index].PrimaryNetwork;
		}
		public static BannerAdSequence.AdvertType GetSecondaryBannerAdSequence(int index)
		{
			return Instance.BannerAdSequences[index].SecondaryNetwork;
		}

		public static InterstitialAdSequence.AdvertType GetPrimaryInterstitialAdSequence(int index)
		{
			return Instance.InterstitialAdSequences[index].PrimaryNetwork;
		}
		public static InterstitialAdSequence.AdvertType GetSecondaryInterstitialAdSequence(int index)
		{
			return Instance.InterstitialAdSequences[index].SecondaryNetwork;
		}

		public static RewardedAdSequence.AdvertType GetPrimaryRewardedVideoAdSequence(int index)
		{
			return Instance.RewardedAdSequences[index].PrimaryNetwork;
		}
		public static RewardedAdSequence.AdvertType GetSecondaryRewardedVideoAdSequence(int index)
		{
			return Instance.RewardedAdSequences[index].SecondaryNetwork;
		}

		public static NativeAdSequence.AdvertType GetPrimaryNativeAdSequence(int index)
		{
			return Instance.NativeAdSequences[index].PrimaryNetwork;
		}
		public static NativeAdSequence.AdvertType GetSecondaryNativeAdequence(int index)
		{
			return Instance.NativeAdSequences[index].SecondaryNetwork;
		}

		/// <summary>
		/// ToString on the enum gives the member name. For a value with no named member, such as
		/// one stored by an Override call with an unmatched number, it gives the number as text
		/// instead.
		/// </summary>
		public static string GetPrimaryBannerAdSequenceName(int index)
		{
			return Instance.BannerAdSequences[index].PrimaryNetwork.ToString();
		}
		public static string GetSecondaryBannerAdSequenceName(int index)
		{
			return Instance.BannerAdSequences[index].SecondaryNetwork.ToString();
		}
		public static string GetPrimaryInterstitialAdSequenceName(int index)
		{
			return Instance.InterstitialAdSequences[index].PrimaryNetwork.ToString();
		}
		public static string GetSecondaryInterstitialAdSequenceName(int index)
		{
			return Instance.InterstitialAdSequences[index].SecondaryNetwork.ToString();
		}
		public static string GetPrimaryRewardedVideoAdSequenceName(int index)
		{
			return Instance.RewardedAdSequences[index].PrimaryNetwork.ToString();
		}
		public static string GetSecondaryRewardedVideoAdSequenceName(int index)
		{
			return Instance.RewardedAdSequences[index].SecondaryNetwork.ToString();
		}
		public static string GetPrimaryNativeAdSequenceName(int index)
		{
			return Instance.NativeAdSequences[index].PrimaryNetwork.ToString();
		}
		public static string GetSecondaryNativeAdequenceName(int index)
		{
			return Instance.NativeAdSequences[index].SecondaryNetwork.ToString();
		}
		#endregion

		void FetchAdIDs()
		{
		}
		#endregion

		/// <summary>
		/// Builds eight networks' IDs for three stores each, 24 new objects in all, from the AdIds
		/// sets on Instance. Every call replaces the earlier objects rather than merging into them.
		/// </summary>
		void SetupAdNetworkIDs()
		{
			#region AdMob
			// Each store's object takes its values from the matching AdIds set, so the Amazon set
			// only ever feeds the Amazon fields.
			AdMobGooglePlay = new AdMobIDs(Instance.GooglePlayStoreIds.admobAppId, Instance.GooglePlayStoreIds.admobBanner, Instance.GooglePlayStoreIds.admobInterstitial, Instance.GooglePlayStoreIds.admobRewardedVideo, Instance.GooglePlayStoreIds.admobNativeExpress);
			AdMobAmazonStore = new AdMobIDs(Instance.AmazonStoreIds.admobAppId, Instance.AmazonStoreIds.admobBanner, Instance.AmazonStoreIds.admobInterstitial, Instance.AmazonStoreIds.admobRewardedVideo, Instance.AmazonStoreIds.admobNativeExpress);
			AdMobAppleStore = new AdMobIDs(Instance.AppleStoreIds.admobAppId, Instance.AppleStoreIds.admobBanner, Instance.AppleStoreIds.admobInterstitial, Instance.AppleStoreIds.admobRewardedVideo, Instance.AppleStoreIds.admobNativeExpress);
			#endregion

			#region AdColony
			AdColonyGooglePlay = new AdColonyIDs(Instance.GooglePlayStoreIds.adColonyAppId, Instance.GooglePlayStoreIds.adColonyInterstitalZoneIDZoneId);
			AdColonyAmazonStore = new AdColonyIDs(Instance.AmazonStoreIds.adColonyAppId, Instance.AmazonStoreIds.adColonyInterstitalZoneIDZoneId);
			AdColonyAppleStore = new AdColonyIDs(Instance.AppleStoreIds.adColonyAppId, Instance.AppleStoreIds.adColonyInterstitalZoneIDZoneId);
			#endregion

			#region AppLovin
			// Networks with one key get a one-argument object for each store.
			AppLovinGooglePlay = new AppLovinIDs(Instance.GooglePlayStoreIds.applovinSDKKey);
			AppLovinAmazonStore = new AppLovinIDs(Instance.AmazonStoreIds.applovinSDKKey);
			AppLovinAppleStore = new AppLovinIDs(Instance.AppleStoreIds.applovinSDKKey);
			#endregion

			#region FacebookAds
			FacebookAdsGooglePlay = new FacebookIDs(Instance.GooglePlayStoreIds.facebookBanner, Instance.GooglePlayStoreIds.facebookInterstitial, Instance.GooglePlayStoreIds.facebookRewardedVideo, Instance.GooglePlayStoreIds.facebookNativeAd);
			FacebookAdsAmazonStore = new FacebookIDs(Instance.AmazonStoreIds.facebookBanner, Instance.AmazonStoreIds.facebookInterstitial, Instance.AmazonStoreIds.facebookRewardedVideo, Instance.AmazonStoreIds.facebookNativeAd);
			FacebookAdsAppleStore = new FacebookIDs(Instance.AppleStoreIds.facebookBanner, Instance.AppleStoreIds.facebookInterstitial, Instance.AppleStoreIds.facebookRewardedVideo, Instance.AppleStoreIds.facebookNativeAd);
			#endregion

			#region HeyZap
			HeyzapGooglePlay = new HeyzapIDs(Instance.GooglePlayStoreIds.heyzappublisherID);
			HeyzapAmazonStore = new HeyzapIDs(Instance.AmazonStoreIds.heyzappublisherID);
			HeyzapAppleStore = new HeyzapIDs(Instance.AppleStoreIds.heyzappublisherID);
			#endregion

			#region Lead Bolt
			LeadboltGooglePlay = new LeadboltIDs(Instance.GooglePlayStoreIds.leadboltAPIKey);
			LeadboltAmazonStore = new LeadboltIDs(Instance.AmazonStoreIds.leadboltAPIKey);
			LeadboltAppleStore = new LeadboltIDs(Instance.AppleStoreIds.leadboltAPIKey);
			#endregion

			#region UnityAds
			UnityAdsGooglePlay = new UnityAdsIDs(Instance.GooglePlayStoreIds.unityAdsAppId);
			UnityAdsAmazonStore = new UnityAdsIDs(Instance.AmazonStoreIds.unityAdsAppId);
			UnityAdsAppleStore = new UnityAdsIDs(Instance.AppleStoreIds.unityAdsAppId);
			#endregion

			#region Vungle
			VungleGooglePlay = new VungleIDs(Instance.GooglePlayStoreIds.vungleAppId, Instance.GooglePlayStoreIds.vungleInterstitialPlacementID, Instance.GooglePlayStoreIds.vungleRewardedVideoPlacementID);
			VungleAmazonStore = new VungleIDs(Instance.AmazonStoreIds.vungleAppId, Instance.AmazonStoreIds.vungleInterstitialPlacementID, Instance.AmazonStoreIds.vungleRewardedVideoPlacementID);
			VungleAppleStore = new VungleIDs(Instance.AppleStoreIds.vungleAppId, Instance.AppleStoreIds.vungleInterstitialPlacementID, Instance.AppleStoreIds.vungleRewardedVideoPlacementID);
			#endregion
		}

		/// <summary>
		/// Nulls the same 24 fields that SetupAdNetworkIDs fills. Until Get IDs is pressed again,
		/// every Fetch method returns null.
		/// </summary>
		void ResetAdNetworkIDs()
		{
			AdMobGooglePlay = null;
			AdMobAmazonStore = null;
			AdMobAppleStore = null;

			AdColonyGooglePlay = null;
			AdColonyAmazonStore = null;
			AdColonyAppleStore = null;

			AppLovinGooglePlay = null;
			AppLovinAmazonStore = null;
			AppLovinAppleStore = null;

			FacebookAdsGooglePlay = null;
			FacebookAdsAmazonStore = null;
			FacebookAdsAppleStore = null;

			HeyzapGooglePlay = null;
			HeyzapAmazonStore = null;
			HeyzapAppleStore = null;

			LeadboltGooglePlay = null;
			LeadboltAmazonStore = null;
			LeadboltAppleStore = null;

			UnityAdsGooglePlay = null;
			UnityAdsAmazonStore = null;
			UnityAdsAppleStore = null;

			VungleGooglePlay = null;
			VungleAmazonStore = null;
			VungleAppleStore = null;
		}

		#endregion
	}
}
