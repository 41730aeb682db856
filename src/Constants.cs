/*
 * Holds game-wide tuning numbers, storage keys and the ButtonType and Doing enums. Every value
 * here is a compile-time constant, so it is copied into each place that uses it, and changing one
 * takes effect only after a rebuild.
 */
using UnityEngine;

/// <summary>
/// Members get the numbers 0 to 4 in declaration order, with None last as 4, so inserting or
/// reordering members changes their numeric values.
/// </summary>
public enum ButtonType
{
    Upgrade,
    CatShop,
    BestBuy,
    Task,
    None
}

public static class Constants
{
    public const int FreeDiamondRewardCount = 5;
    public const int MaxRetentionDay = 7;

    public const int InterstitialDelayTime = 60;
    public const int RewardInterstitialDelayTime = 20;
    public const int BonusEvolveDelayTime = 360;
    public const int BonusCatDelayTime = 150;
	public const int X2windowDelayTime = 400;

	public const float DropCrystallChanceCoefficient = .1f;

    public const int MaxNumberOfObjectsInRegion = 16;
    public const float RadiusOfMergeCats = 4f;
    public const int CatsInEachRegion = 6;
    public const float BaseScaleFactor = 0.276f;
    public const float ScaleMultiply = 1.35f;
    /// <summary>
    /// Computed at compile time from the two constants above: 0.276 × 1.35 = 0.3726.
    /// </summary>
    public const float BaseScaleFactorMultiplied = BaseScaleFactor * ScaleMultiply;

    public const float BasePrice = 560;
    public const float BaseBoughtCoef = 1.15f;
    public const float IdCatPriceFacor = 2.8f;
    public const int MaxNumberOfRegion = 5;
    public const float TimeOfChangingBackgrounds = 1f;
    public const long DoubleCoinsTime = 900;
    /// <summary>
    /// 24 × 60 × 60 = 86400, the number of seconds in one day.
    /// </summary>
    public const int OfferTime = 24 * 60 * 60;
    public const int StartCollectPopupTime = 5;
    public const float RemoteSettingsManagerTimeout = 5f;
    public const string StoreItemsUrl = "";
	public const string ImprovementsDBUrl = "https://docs.google.com/spreadsheets/d/e/SPREADSHEET_ID/pub?gid=0&single=true&output=csv";
	public const string ManagedImprovementsDBValuesPrefsKey = "managedImprovementsDBValues";
    public const string ManagedStoreItemsDBValuesPrefsKey = "managedStoreItemsDBValues";

	//managed keys
	public const string ManagedDropChanceCrystal = "dropChanceCrystal";
	public const string UpgradeRockettimeLevelX = "UpgradeRockettimeLevelX";
	public const string UpgradeCoincollectorLevelX = "UpgradeCoincollectorLevelX";
	public const string UpgradeCatlevelLevelX = "UpgradeCatlevelLevelX";
	public const string UpgradeUseMagnetTimeLevelX = "UpgradeUseMagnetTimeLevelX";

	public const int VersionSaveData = 2;
    public const string PrefsSaveKey = "Data";
    public const string PrefsDoubtfulSaveKey = "DoubtfulData";
    public const string IosPrefixKey = "DORDEVEL_CLOUD_";
    public const float SoundVolumeMax = 1f;
    public const float MusicVolumeMax = 1f;
}

/// <summary>
/// Members are numbered 0 to 5 in order, with nothing as 0, which is also the default value of any
/// Doing field.
/// </summary>
public enum Doing
{
    nothing,
    click,
    move,
    merge,
    moveToTransform,
    moveToTransformWithClick
}
