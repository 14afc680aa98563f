/*
 * Holds the game kit's project, game and advertisement settings as a ScriptableObject laid out for
 * the Odin inspector, with validation methods that the ValidateInput attributes call by name.
 * Every static getter and setter goes through the private Instance property. Instance loads the
 * asset from Resources once and caches it, or falls back to a blank instance. Device-model checks
 * choose between Amazon and Google Play URLs. Per-scene ad rules live in AdvertisementSequence and
 * are looked up by scene, with fixed defaults when a scene has no row. The logging helpers print
 * only when EnableLogs is on.
 */
using System.IO;
using Sirenix.OdinInspector;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

[HideMonoScript]
public class GDKSettings : ScriptableObject
{
    #region Enums
    public enum ProjectCategory { Action, Adventure, Arcade, Board, Card, Casino, Casual, Education, Music, Puzzle, Racing, RolePlaying, Simulation, Sports, Strategy, Trivia, Word }
    /// <summary>
    /// The chosen brand drives IsBundleIDValid: the brand's lower-cased name, or one extra token
    /// per brand, must appear in the bundle identifier.
    /// </summary>
    public enum BrandNames { ObleRix, QuavoTix, IxdaVo }
    public enum AdType { ICON, INTERSTITIAL }
    #endregion

    #region Classes
    [System.Serializable]
    public class GDKProjectSettingData
    {
        public string bundleId;
        public string version;
        public string platform;
        public string projectName;
        public string projectBrand;
        public string projectCategory;
        public int showAds;
        public int showCrossPromoAds;
    }

    [System.Serializable]
    public class CrossPromoAdData
    {
        public Texture2D image;

        [Header("Use for iOS only")]
        public string iosRateUsLink;
    }

    [System.Serializable]
    public class CrossPromoAdId
    {
        public string adId;
    }

    /// <summary>
    /// One row of the AdvertisementSequence table; every lookup matches rows by SceneName, and the
    /// width attributes size the first three columns.
    /// </summary>
    [System.Serializable]
    public class advertisementSettings
    {
        [TableColumnWidth(30, false)]
        public bool Use;
        
        [TableColumnWidth(100, false)]
        public int SequenceID;

        [TableColumnWidth(120, false)]
        public AdTypes AdType;

        public Scenes SceneName;

        /// <summary>
        /// Parameter order differs from field order: enabled flag, scene, ad type, then sequence
        /// ID.
        /// </summary>
        public advertisementSettings(bool enabled, Scenes scene, AdTypes adtypes, int id)
        {
            Use = enabled;
            SceneName = scene;
            AdType = adtypes;
            SequenceID = id;
        }
    }
    #endregion

    #region Variables

    #region About Game
    [System.Serializable]
    public class MoreFunURL
    {
        public string amazonMoreFun;
        public string googleMoreFun;
        public string iOSMoreFun;
        public string fbLikeUs;
    }
    #endregion

    #region Project Settings
    [VerticalGroup("Project", PaddingBottom = 5f)]
    [FoldoutGroup("Project/PROJECT SETTINGS")]

    [ValidateInput("ValidateSignature", "Please provide your user signature !", InfoMessageType.Error)]
    [BoxGroup("Project/PROJECT SETTINGS/Signature", false)]
    public string UserSignature;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    [DisplayAsString]
    public string ProjectName;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    [DisplayAsString]
    public string CompanyName;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    [DisplayAsString]
    public string BundleIdentifier;

    /// <summary>
    /// Shown read-only; the inspector reports an error while it is an empty string.
    /// </summary>
    [ValidateInput("ValidateAppleID", "Please enter an Apple ID in Windows/Voxel Busters/NativePlugins/Open NPSettings -> Application Settings/iOS/Store Identifier", InfoMessageType.Error)]
    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    [DisplayAsString]
    public string AppleID;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    [DisplayAsString]
    public string ProjectVersion;

    [ValidateInput("ValidateBundleIdentifier", "Please enter a valid bundle identifier in PlayerSettings !", InfoMessageType.Error)]
    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    public BrandNames Brand;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information")]
    public ProjectCategory Category;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information/Advertisement Settings")]
    [LabelWidth(150f)]
    public bool EnableAdvertisements = false;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information/Advertisement Settings")]
    [LabelWidth(150f)]
    public bool EnableCrossPromo = false;

    [BoxGroup("Project/PROJECT SETTINGS/Project Information/Debug Settings")]
    [LabelWidth(150f)]
    public bool EnableLogs;

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/RateUs URLs")]
    [LabelText("Google Play")]
    public string GooglePlay_RateUs = string.Empty;

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/RateUs URLs")]
    [LabelText("Amazon Store")]
    public string Amazon_RateUs = string.Empty;

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/RateUs URLs")]
    [LabelText("Apple Store")]
    public string AppleStore_RateUs = string.Empty;

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/MoreFun URLs")]
    public string GooglePlay = "Link not fetched from server yet.";

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/MoreFun URLs")]
    public string AmazonStore = "Link not fetched from server yet.";

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/MoreFun URLs")]
    public string AppleStore = "Link not fetched from server yet.";

    [DisplayAsString]
    [BoxGroup("Project/PROJECT SETTINGS/Social URLs")]
    public string FacebookPage = "Link not fetched from server yet.";

    [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
    [FoldoutGroup("Project/PROJECT SETTINGS/Advertisement Meta")]
    [BoxGroup("Project/PROJECT SETTINGS/Advertisement Meta/Project Icon")]
    [ValidateInput("ValidateIcon", "Please assign an icon !", InfoMessageType.Error)]
    public Texture2D Icon;

    [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
    [BoxGroup("Project/PROJECT SETTINGS/Advertisement Meta/Interstitial Images")]
    [ValidateInput("ValidateInterstitialAds", "Please assign an interstitial image !", InfoMessageType.Error)]
    public Texture2D[] InterstitialAds;

    #endregion

    #region Game Settings

    [FoldoutGroup("Game/GAME SETTINGS")]
    [BoxGroup("Game/GAME SETTINGS/PlayableLevels", false)]
    public int PlayableLevels = 10;

    [BoxGroup("Game/GAME SETTINGS/LockLevels", false)]
    [FoldoutGroup("Game/GAME SETTINGS")]
    public bool LockLevels = true;

    [FoldoutGroup("Game/GAME SETTINGS")]
    [BoxGroup("Game/GAME SETTINGS/TotalPlayers", false)]
    public int TotalPlayers = 3;

    [BoxGroup("Game/GAME SETTINGS/LockPlayers", false)]
    [FoldoutGroup("Game/GAME SETTINGS")]
    public bool LockPlayers = true;

    [BoxGroup("Game/GAME SETTINGS/Fade", false)]
    [VerticalGroup("Game", PaddingBottom = 5f)]
    [FoldoutGroup("Game/GAME SETTINGS")]
    [Range(0f, 5f)]
    public float FadeDuration;
    #endregion

    #region Advertisement
    [VerticalGroup("Advertisement", PaddingBottom = 5f)]
    [FoldoutGroup("Advertisement/ADVERTISEMENT SETTINGS")]
    [TableList(DrawScrollView = false, ShowIndexLabels = false)]
    [InfoBox("EasyMonetizer is not present in the project !", InfoMessageType.Warning, "EMNotAvailable")]
    public List<advertisementSettings> AdvertisementSequence = new List<advertisementSettings>();
    #endregion
    #endregion

    #region Files Operation
    private bool ProjectSynced = false;
    private bool CanCreateProject = false;
    private bool CanUploadIcon = false;
    private bool CanUploadInterstitial = false;
    private bool CanCreateCrossPromoIDs = false;
    private CrossPromoAdData IconData;
    private CrossPromoAdData[] InterstitialData;
    #endregion

    #region Field Validation
    /// <summary>
    /// A null or empty value gets the first message. The length test reads the UserSignature field:
    /// a 40-character value passes, while a 20-character one gets the "valid signature" message.
    /// </summary>
    private bool ValidateSignature(string signature, ref string errorMessage)
    {
        if(signature == null || signature == string.Empty)
        {
            errorMessage = "Please provide your user signature !";
            return false;
        }

        if(UserSignature.Length < 35 || UserSignature.Length > 55)
        {
            errorMessage = "Please provide a valid user signature !";
            return false;
        }
        return true;
    }

    /// <summary>
    /// The brand argument is not consulted; the result comes from IsBundleIDValid, which reads
    /// Instance.Brand.
    /// </summary>
    private bool ValidateBundleIdentifier(BrandNames brand, ref string errorMessage)
    {
        if (!IsBundleIDValid())
        {
            errorMessage = "Please enter a valid bundle identifier in PlayerSettings !";
            return false;
        }
        return true;
    }

    /// <summary>
    /// A bundle ID passes when it contains the lower-cased brand name or that brand's alternate
    /// token, e.g. Brand ObleRix passes for an identifier containing "oblerix". The match is
    /// case-sensitive and can fall anywhere in the identifier.
    /// </summary>
    private bool IsBundleIDValid()
    {
        bool IdCheck = false;

        // The brand comes from the cached Instance. An empty identifier fails for every brand, and
        // a Brand value outside the three cases leaves the result false.
        switch (GDKSettings.Instance.Brand)
        {
            case BrandNames.ObleRix:
                if(Application.identifier != string.Empty)
                {
                    if (Application.identifier.Contains(BrandNames.ObleRix.ToString().ToLower()) || Application.identifier.Contains("soltavex"))
                    {
                        IdCheck = true;
                    }
                    else
                    {
                        IdCheck = false;
                    }
                }
                else
                {
                    IdCheck = false;
                }
                break;

            case BrandNames.QuavoTix:
                if (Application.identifier != string.Empty)
                {
                    if (Application.identifier.Contains(BrandNames.QuavoTix.ToString().ToLower()) || Application.identifier.Contains("galvotor"))
                    {
                        IdCheck = true;
                    }
                    else
                    {
                        IdCheck = false;
                    }
                }
                else
                {
                    IdCheck = false;
                }
                break;

            case BrandNames.IxdaVo:
                if (Application.identifier != string.Empty)
                {
                    if (Application.identifier.Contains(BrandNames.IxdaVo.ToString().ToLower()) || Application.identifier.Contains("pribevia"))
                    {
                        IdCheck = true;
                    }
                    else
                    {
                        IdCheck = false;
                    }
                }
                else
                {
                    IdCheck = false;
                }
                break;
        }
        return IdCheck;
    }

    /// <summary>
    /// Only an exact empty string fails, and a null value passes. errorMessage is left untouched,
    /// so the attribute's own text is shown.
    /// </summary>
    private bool ValidateAppleID(string ID, ref string errorMessage)
    {
        if (ID == string.Empty)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A missing icon fails; this overload takes no message, so the attribute's text is used.
    /// </summary>
    private bool ValidateIcon(Texture2D icon)
    {
        if (icon == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares each image with every other one. The first null stops with its index, and the first
    /// duplicate name reports both indices. Example [A, B, A]: at i=0, j=2 names match, giving
    /// "index: 0 and 2" and false. A single non-null image passes because the inner pass at j=0
    /// sets check to true.
    /// </summary>
    private bool ValidateInterstitialAds(Texture2D[] interstitials, ref string errorMessage)
    {
        if (interstitials.Length > 0)
        {
            bool check = false;

            for (int i = 0; i < interstitials.Length; i++)
            {
                if (interstitials[i] == null)
                {
                    errorMessage = "Please assign an interstitial image at index: " + i;
                    check = false;
                    break;
                }

                for (int j = 0; j < interstitials.Length; j++)
                {
                    if (interstitials[j] == null)
                    {
                        // Null neighbours are skipped here and reported when the outer loop
                        // reaches their own index.
                        continue;
                    }

                    if (j != i && interstitials[j].name == interstitials[i].name)
                    {
                        errorMessage = "You have assigned same interstitial images at index: " + i + " and " + j;
                        check = false;
                        break;
                    }
                    check = true;
                }

                if (!check)
                {
                    break;
                }
            }
            return check;
        }
        else
        {
            errorMessage = "You must add at least 1 interstitial image !";
            return false;
        }
    }
    #endregion

    #region Instance
    private const string GDKSettingsAssetName = "GDKSettings";
    private const string GDKSettingsPath = "Resources/BrireLio/GameDevKit";
    private const string GDKSettingsAssetExtension = ".asset";

    private static GDKSettings instance;
    /// <summary>
    /// Lazily loads the asset from Resources/BrireLio/GameDevKit. If none exists, a fresh instance
    /// with default field values is created and cached, so later calls return defaults rather than
    /// null.
    /// </summary>
    private static GDKSettings Instance
    {
        get
        {
            if (instance == null)
            {
                // The path is relative to a Resources folder and has no file extension, as
                // Resources.Load requires.
                instance = Resources.Load("BrireLio/GameDevKit/" + GDKSettingsAssetName) as GDKSettings;

                if (instance == null)
                {
                    instance = CreateInstance<GDKSettings>();
                }
            }
            return instance;
        }
    }
    #endregion

    #region Overrides
    private void OnEnable()
    {
    }
    #endregion

    #region Paths & Links

    #region EasyMonetizer
    private string ProjectDataURL = string.Empty;
    private string AdImageURL = string.Empty;
    private string CrossPromoIDSyncURL = string.Empty;
    private string CrossPromoIDFetchURL = string.Empty;
    private string SceneAdStatusURL = string.Empty;
    private string adInterstitialName = "AdInterstitial";
    #endregion

    #region Methods
    /// <summary>
    /// Returns "Android" on every platform.
    /// </summary>
    public static string GetCurrentPlatform()
    {
        return "Android";
    }

    /// <summary>
    /// Returns Amazon_RateUs only when the device model contains "Amazon" or "amazon"; any other
    /// model gets GooglePlay_RateUs.
    /// </summary>
    public static string GetRateUsURL()
    {
        if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
         {
            return GDKSettings.Instance.Amazon_RateUs;
         }
        else
        {
            return GDKSettings.Instance.GooglePlay_RateUs;
        }
    }

    /// <summary>
    /// Uses the same model-name test as the URL getters and the ad click handlers.
    /// </summary>
    public static bool IsAmazonDevice()
    {
        if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string GetMoreFunURL()
    {
        if (SystemInfo.deviceModel.Contains("Amazon") || SystemInfo.deviceModel.Contains("amazon"))
        {
            return GDKSettings.Instance.AmazonStore;
        }
        else
        {
            return GDKSettings.Instance.GooglePlay;
        }
    }

    public static string GetFacebookURL()
    {
        return GDKSettings.Instance.FacebookPage;
    }

    public static string GetUserSignature()
    {
        return GDKSettings.Instance.UserSignature;
    }

    public static string GetProjectBrand()
    {
        return GDKSettings.Instance.Brand.ToString();
    }

    public static int GetTotalPlayers()
    {
        return GDKSettings.Instance.TotalPlayers;
    }

    /// <summary>
    /// Writes to the cached instance, so later getters see the new value while it stays loaded;
    /// nothing here saves it to disk.
    /// </summary>
    public static void SetTotalPlayers(int count)
    {
        GDKSettings.Instance.TotalPlayers = count;
    }

    public static int GetPlayableLevels()
    {
        return GDKSettings.Instance.PlayableLevels;
    }

    public static float GetFadeDuration()
    {
        return GDKSettings.Instance.FadeDuration;
    }

    public static bool GetLevelLockStatus()
    {
        return GDKSettings.Instance.LockLevels;
    }

    public static bool GetPlayerLockStatus()
    {
        return GDKSettings.Instance.LockPlayers;
    }

    public static void SetAdvertisementsEnabled(bool state)
    {
        GDKSettings.Instance.EnableAdvertisements = state;
    }

    public static void SetCrossPromoEnabled(bool state)
    {
        GDKSettings.Instance.EnableCrossPromo = state;
    }

    public static bool IsAdvertisementsEnabled()
    {
        return GDKSettings.Instance.EnableAdvertisements;
    }

    public static bool IsCrossPromoEnabled()
    {
        return GDKSettings.Instance.EnableCrossPromo;
    }

    /// <summary>
    /// Returns the SequenceID of the last row whose scene equals Scene, or 0 when none does; rows
    /// (S,2) and (S,5) yield 5.
    /// </summary>
    public static int GetCurrentSceneSequenceID(Scenes Scene)
    {
        int sequenceID = 0;
        for (int j = 0; j < GDKSettings.Instance.AdvertisementSequence.Count; j++)
        {
            if (GDKSettings.Instance.AdvertisementSequence[j].SceneName.Equals(Scene))
            {
                sequenceID = GDKSettings.Instance.AdvertisementSequence[j].SequenceID;
            }
        }
        return sequenceID;
    }

    /// <summary>
    /// Falls back to NetworkAd when no row matches.
    /// </summary>
    public static AdTypes GetCurrentSceneAdType(Scenes Scene)
    {
        AdTypes selection = AdTypes.NetworkAd;
        for (int j = 0; j < GDKSettings.Instance.AdvertisementSequence.Count; j++)
        {
            if (GDKSettings.Instance.AdvertisementSequence[j].SceneName.Equals(Scene))
            {
                selection = GDKSettings.Instance.AdvertisementSequence[j].AdType;
            }
        }
        return selection;
    }

    /// <summary>
    /// With no matching row, ads are allowed: the default is true.
    /// </summary>
    public static bool GetCurrentSceneAdStatus(Scenes Scene)
    {
        bool advertisementStatus = true;
        for (int j = 0; j < GDKSettings.Instance.AdvertisementSequence.Count; j++)
        {
            if (GDKSettings.Instance.AdvertisementSequence[j].SceneName.Equals(Scene))
            {
                advertisementStatus = GDKSettings.Instance.AdvertisementSequence[j].Use;
            }
        }
        return advertisementStatus;
    }

    /// <summary>
    /// Matches rows by the scene enum's name as text using culture-sensitive CompareTo, and updates
    /// every match. SequenceID is left unchanged, and no row is added when nothing matches.
    /// </summary>
    public static void SetAdvertisementSequence(string sceneName, bool useIt, AdTypes adType)
    {
        for (int i = 0; i < GDKSettings.Instance.AdvertisementSequence.Count; i++)
        {
            if (GDKSettings.Instance.AdvertisementSequence[i].SceneName.ToString().CompareTo(sceneName) == 0)
            {
                GDKSettings.Instance.AdvertisementSequence[i].Use = useIt;
                GDKSettings.Instance.AdvertisementSequence[i].AdType = adType;
            }
        }
    }

    /// <summary>
    /// Starts true, so the warning box shows until CheckEMDirectory finds the folder.
    /// </summary>
    private bool EMNotAvailable = true;

    private void CheckEMDirectory()
    {
        // The path is relative to the current working directory, which in the Unity editor is the
        // project root.
        string path = "Assets/BrireLio/EasyMonetizer";
        if (Directory.Exists(path))
        {
            EMNotAvailable = false;
        }

        else
        {
            EMNotAvailable = true;
        }
    }

    public static bool IsLogsEnabled()
    {
        return GDKSettings.Instance.EnableLogs;
    }

    public static void ShowMessage(string message)
    {
        if (IsLogsEnabled())
        {
            Debug.Log("GameDevKit: " + message);
        }
    }

    /// <summary>
    /// Logs through Debug.Log with the same prefix as ShowMessage, and only when EnableLogs is set.
    /// </summary>
    public static void ShowWarning(string message)
    {
        if (IsLogsEnabled())
        {
            Debug.Log("GameDevKit: " + message);
        }
    }

    public static void ShowError(string message)
    {
        if (IsLogsEnabled())
        {
            Debug.Log("GameDevKit: " + message);
        }
    }
    #endregion
    #endregion
}
