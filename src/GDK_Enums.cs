/// <summary>
/// The game's scenes; each name is the scene name that is loaded.
/// </summary>
public enum Scenes { MainMenu, LevelSelection, PlayerSelection, LoadingScreen, GamePlay }

/// <summary>
/// Ad sources of a scene; the ad configuration server sends them as 0 and 1.
/// </summary>
public enum AdTypes { NetworkAd, CrossPromoAd }

public enum SoundType { GameSplash, MenusMusic, GamePlayMusic, LevelComplete, LevelFailed, ButtonPressed, CountDown, CurrencyItemPurchase, VirtualItemPurchased }

public enum GameMode { LevelMode, SurvivalMode }

public enum CurrencyTypes { Coins }

/// <summary>
/// Ad formats; GDK_Initializer matches the server's AdType text to these names.
/// </summary>
public enum NetworkAdType { Banner, Interstitial, RewardedVideo, NativeAd }
