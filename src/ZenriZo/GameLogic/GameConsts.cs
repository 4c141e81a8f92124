/*
 * Holds compile-time constants shared across the game: saved-preference key strings, their on/off
 * integer values, store and ad identifiers, and the level cap. Because these are const, each value
 * is copied into every place that reads it, so a change takes effect only after the code that uses
 * it is rebuilt. The key strings are what actually gets stored, so changing one makes earlier
 * saved data unreachable under the new key, while renaming the constant itself is harmless.
 */
namespace ZenriZo.GameLogic
{
  public static class GameConsts
  {
    public const string GameName = "Surprise Eggs New";
    public const string SupportEmail = "support@games.example";
    /// <summary>
    /// The market scheme opens the Android Play Store listing directly rather than a web page.
    /// </summary>
    public const string MarketURL = "market://details?id=com.example.SurpriseEggs3";
    public const string MarketBoysURL = "market://details?id=com.example.surpriseeggsboys";
    public const string MarketGirlsURL = "market://details?id=com.example.surpriseeggsgirls";
    public const string MarketNoAdsSurpriseEggsURL = "market://details?id=com.example.surpriseeggs2";

    //Prefs
    public const string PrefLastLoadedScenePref = "LastLoadedSceneKey";

    ////Iap
    public const string gamePurchasedKey = "gamePurchased";

    //UserData
    public const string UserBirthYearKey = "UserBirthYearKey";

    //level
    public const string PrefGameStatusKey = "UserGameStat";
    public const string PrefCurrentLevelKey = "CurrentLvl";
    public const string PrefOpenNextLevelKey = "OpenNextLevel";
    public const string PrefToyCollectionNum = "ToyCollectionNum";
    public const string PrefThunderNumKey = "ThunderNum";
    public const string PrefInfoLevel1ShownKey = "InfoLevel1Shown";
    public const string PrefInfoLevel12ShownKey = "InfoLevel12Shown";

    //Settings
    public const string PrefSoundKey = "SoundOn";
    public const string PrefAutoPlayKey = "AutoPlay";
    public const string PrefHighScoreKey = "HighScore";
    public const string PrefNotificationKey = "Notification";
    public const int NotificationIDKey = 101;
    public const string PrefOpenDailyBonusKey = "OpenDailyBonus";
    public const string PrefLastDtBonusCollectedKey = "LastDateBonusCollected";
    public const string PrefLastDtBonusOfferedKey = "LastDateBonusOffered";
    public const string PrefBonusDaysInRow = "BonusDaysInRow";
    public const string PrefTotalBonusKey = "TotalBonus";

    /// <summary>
    /// On is 1 and off is -1, so 0 matches neither and stays free for a setting that was never
    /// written.
    /// </summary>
    public const int PrefAutoPlayOn = 1;
    public const int PrefAutoPlayOff = -1;
    public const int PrefSoundOn = 1;
    public const int PrefSoundOff = -1;
    public const int PrefNotificationOn = 1;
    public const int PrefNotificationOff = -1;

    public const string PrefUserScoreKey = "UserScore";
    public const string PrefUserCoinsKey = "UserCoins";


    public const string PreSlowMoleTotalKey = "SlowMoleTotal";
    public const string PreFastMoleTotalKey = "FastMoleTotal";
    /// <summary>
    /// Stored spellings such as achievment must stay exactly as they are, or existing
    /// saved data can no longer be read.
    /// </summary>
    public const string PreachievmentCountKey = "achievmentCount";
    public const string PreGameCounterKey = "gameCounter";
    public const string PrefRateKey = "RateMeShown";

    /// <summary>
    /// As a const, this is fixed at build time and cannot be switched while the game runs.
    /// </summary>
    public const bool PlayGamesDebugLogsEnabled = true;

    //ads ids
    public const string google_banner_Ad_Id = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    public const string google_Interstitial_Ad_Id = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    public const string google_Rewarded_Ad_Id = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    public const string facebook_banner_optimize_fill = "YOUR_FACEBOOK_BANNER_FILL_PLACEMENT_ID";
    public const string facebook_banner_optimize_CPM = "YOUR_FACEBOOK_BANNER_CPM_PLACEMENT_ID";
    public const string facebook_interstitial_optimize_fill = "YOUR_FACEBOOK_INTERSTITIAL_FILL_PLACEMENT_ID";
    public const string facebook_interstitial_optimize_CPM = "YOUR_FACEBOOK_INTERSTITIAL_CPM_PLACEMENT_ID";

    //game constants
    public const int MaxLevel = 11;
  }
}
