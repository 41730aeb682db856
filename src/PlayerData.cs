/*
 * Keeps the loaded SaveData in a static PlayerData instance and exposes its parts through static
 * wrapper fields and properties. Init creates that instance once: it loads the stored save, or
 * builds defaults, possibly after an iCloud read. It then builds the wrappers, converting an older
 * PlayerPrefs save in between when no new save exists. Save stamps the time, serializes the whole
 * SaveData under Constants.PrefsSaveKey and pushes to iCloud when enabled. Static members that
 * touch instance need Init to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    private static PlayerData instance;

    private SaveData playerSave;

    /// <summary>
    /// Cached copy of the "IsAdsActive" pref, read in Init with a default of true.
    /// </summary>
    private static bool isAdsActive;

    public static bool Root;
    public static int ActualRegion;
    public static bool IsMagnetActivated;

    public static PlayerGraphicSettingsWrapper PlayerGraphicSettings;

    public static PlayerStatisticDataWrapper PlayerStatisticData;

    public static PlayerProgressDataWrapper PlayerProgressData;

    public static PlayerResourcesDataWrapper PlayerResourcesData;

    public static PlayerTimersDataWrapper PlayerTimersDataWrapper;

    public static bool IsAdsActive
    {
        get { return isAdsActive; }
        set
        {
            // Writes and flushes PlayerPrefs only when the value actually changes.
            if (isAdsActive != value)
            {
                isAdsActive = value;
                PlayerPrefs.SetInt("IsAdsActive", isAdsActive ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    public static bool IsInited
    {
        get { return instance != null; }
    }

    public static bool Init()
    {
        // A second call returns false and does nothing, so the save is loaded at most once.
        if (instance != null)
        {
            return false;
        }

        instance = new PlayerData();
        isAdsActive = PlayerPrefs.GetInt("IsAdsActive", 1) == 1;
        // The save must exist before InitWrappers, which wraps sub-objects of instance.playerSave.
        LoadAndCheckSave();

        InitWrappers();

        return true;
    }

    static void InitWrappers()
    {
        PlayerGraphicSettings = new PlayerGraphicSettingsWrapper(instance.playerSave.GraphicSettings);
        // Created before the old-save conversion because that import calls AddLevel, which
        // increments statistics through this field.
        PlayerStatisticData = new PlayerStatisticDataWrapper(instance.playerSave.StatisticData);
        // Converts only when no new-format save exists and the old coin key is present. It fills
        // instance.playerSave in place, before the progress, resources and timer wrappers are
        // built around it.
        if (!SaveController.HasSaveGame(Constants.PrefsSaveKey) && OldestSavesImporter.HasOldestSaves()) OldestSavesImporter.ConvertOldestSavesToNewFormat(instance.playerSave, new DoubtfulSaveData());
        PlayerProgressData = new PlayerProgressDataWrapper(instance.playerSave.ProgressData);
        PlayerResourcesData = new PlayerResourcesDataWrapper(instance.playerSave.ResourcesData);
        PlayerTimersDataWrapper = new PlayerTimersDataWrapper(instance.playerSave.TimersData);
    }

    static void LoadAndCheckSave()
    {
        // The iCloud read is tried only when no local save exists, and the key is checked again
        // afterwards instead of reusing this result.
        if (!SaveController.HasSaveGame(Constants.PrefsSaveKey) && Dordevel.PlayerPrefsICloud.IsCloudEnabled())
        {
            Dordevel.PlayerPrefsICloud.ReadFromCloud();
        }
        if (!SaveController.HasSaveGame(Constants.PrefsSaveKey))
        {
            instance.playerSave = new SaveData();
            // The defaults are full volume, 5 diamonds, no money and the recommended graphic
            // settings, which replace the null quality dictionary of a new PlayerGraphicSettings.
            SetDefaultSettings(instance.playerSave);
        }
        else
        {
            SaveData save = SaveController.LoadPrefData<SaveData>(Constants.PrefsSaveKey);
            if (Dordevel.PlayerPrefsICloud.IsCloudEnabled())
            {
                Dordevel.PlayerPrefsICloud.ReadFromCloud();
            }
            instance.playerSave = save;
            // Brings an older save version forward; see UpdateSave.
            instance.playerSave.UpdateSave();
        }
    }

    static void SetDefaultSettings(SaveData saves)
    {
        saves.SoundVolume = 1;
        saves.MusicVolume = 1;
        saves.ResourcesData.Diamonds = 5;
        saves.ResourcesData.Money = 0;
        saves.GraphicSettings.GraphicQualitySettings = GraphicSettings.GetRecomendedGraphicSettings();
    }

    static SaveData GetActualSave(SaveData current, SaveData fromICloud)
    {
        return current;
    }

    public static void Save()
    {
        // Timers and money are refreshed before serialization, so anything these calls write into
        // the save object is included. The null check covers a call made before InitWrappers has
        // built the resources wrapper.
        TimeController.Save();
        if (PlayerResourcesData != null) PlayerResourcesData.RefreshSaveMoney();
        // Stored as DateTime.ToBinary text in SaveData.lastsave.
        instance.playerSave.LastSaveString = DateTime.Now;
        SaveController.SavePrefData(Constants.PrefsSaveKey, instance.playerSave);
        if (Dordevel.PlayerPrefsICloud.IsCloudEnabled())
        {
            Dordevel.PlayerPrefsICloud.SaveToCloud();
        }
    }

    public static void ClearICloude()
    {
    }

    public static float SoundVolume
    {
        get { return instance.playerSave.SoundVolume; }
        set
        {
            instance.playerSave.SoundVolume = value;
            Debug.Log(instance.playerSave.SoundVolume);
        }
    }

    public static float MusicVolume
    {
        get
        {
            return instance.playerSave.MusicVolume;
        }
        set
        {
            instance.playerSave.MusicVolume = value;
        }
    }

    public static float GetBonusCoinFactor
    {
        get
        {
            var factor = 1f;
            // The double-coin timer wins when both timers run, and x4 applies only without it.
            // Each level of the active universe adds 30%: double coins at level 2 give 2 × (1 +
            // 0.6) = 3.2, while no timer at level 0 gives 1.
            if (TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) != null)
                factor = 2f;
            else if (TimeController.Instance.GetTimer(TypeTimer.x4CoinsTimer) != null)
                factor = 4f;

            return factor * (1f + (0.3f * PlayerData.PlayerProgressData.GetLevelOfUniverse(PlayerData.PlayerProgressData.GetActualUniverse)));
        }
    }

    public static DateTime GetTimeOfLastSave
    {
        // Returns DateTime.Now while no save time has been stored yet.
        get { return instance.playerSave.LastSaveString; }
    }
}
[Serializable]
public class CatItem
{
    public int Id;
    public int IdRegion;
    public bool IsShowedLight = true;
    public MyVector3 Position;
    
    public CatItem()
    {
    }
}

/// <summary>
/// Target of the old-format import. The 100-entry arrays are indexed 0 to 99 there, and HatsBought
/// is filled as [i, j] from keys of the form hatsBought{i}for{j}.
/// </summary>
[Serializable]
public class DoubtfulSaveData
{
    public int MoneyPerSecond = 0;
    public int LevelOfUniverse = 0;
    public int NumberOfOpenedTransition = 0;
    public int MaxLevelCat = 0;
    /// <summary>
    /// Has no initializer, so a new instance holds 0, while the importer uses -1 for a missing key.
    /// </summary>
    public int MaxLevelCatUpgrade;
    public int AllowedAdsCatCount = 0;
    public int CatsOpened = 0;
    public int AllowedAdsCatId = 0;
    public ulong TimeMultifishSet = 0;
    public ulong LastTimeStamp = 0;
    public ulong LastCrateGeneratedTimeStamp = 0;
    public ulong LastAllowedAdsCatsGenerated = 0;
    public ulong TimeOffer = 0;
    public bool OfferActive = false;
    public bool OfferBuy = false;
    public int OfferLevelCat = 0;
    public bool HatShopTutor = false;
    public int[] CrateAtGameArray = new int[100];
    public int[] CatAtGameArray = new int[100];
    public ulong TimeMagneto = 0;
    public int[] CatPurchasedArray = new int[100];
    public bool[] TutorStepArray = new bool[6];
    //2D
    public bool[,] HatsBought = new bool[100, 100];
    public int[] OrganicHatForCatArray = new int[100];
}

[Serializable]
public class HatsOfCatItem
{
    public int IdUniverse;
    public int IdCat;
    /// <summary>
    /// Each new entry starts with hat 0 already in its bought list.
    /// </summary>
    public List<int> BoughtHats = new List<int> {0};
}

[Serializable]
public class ImprovementData
{
    /// <summary>
    /// The private fields carry SerializeField so that Unity serialization, JsonUtility included,
    /// still writes them.
    /// </summary>
    [SerializeField]
    int id;

    [SerializeField]
    int level;

    public ImprovementData()
    {

    }

    public ImprovementData(int id)
    {
        this.id = id;
        this.level = 0;
    }

    public int Id
    {
        get { return id; }
    }

    public int Level
    {
        get { return level; }
    }

    /// <summary>
    /// Returns the level after the increment, so the first call returns 1. Every call, imports
    /// included, counts as one bought upgrade in the statistics.
    /// </summary>
    public int AddLevel()
    {
        PlayerData.PlayerStatisticData.BoughtUpgradeCountPlus();
        Debug.Log("BoughtUpgradeCount = " + PlayerData.PlayerStatisticData.BoughtUpgradeCount);
        return ++level;
    }

    /// <summary>
    /// Resets only the level; the bought-upgrade statistic stays as it is.
    /// </summary>
    public void ResetLevel()
    {
        level = 0;
    }
}

[Serializable]
public class PlayerGraphicSettings
{
    int originalScreenWidth;
    int originalScreenHeight;

    Dictionary<GraphicSettings.GraphicSettingsType, int> graphicQualitySettings;

    /// <summary>
    /// Records whatever Screen reports when this object is constructed. The quality dictionary
    /// stays null until it is assigned.
    /// </summary>
    public PlayerGraphicSettings()
    {
        this.originalScreenWidth = Screen.width;
        this.originalScreenHeight = Screen.height;
        graphicQualitySettings = null;
    }

    public int OriginalScreenWidth
    {
        get { return originalScreenWidth; }
    }

    public int OriginalScreenHeight
    {
        get { return originalScreenHeight; }
    }

    public Dictionary<GraphicSettings.GraphicSettingsType, int> GraphicQualitySettings
    {
        get { return graphicQualitySettings; }
        set { graphicQualitySettings = value; }
    }
}

[Serializable]
public class PlayerProgressData
{
    public List<ImprovementData> improvements = new List<ImprovementData>();

    /// <summary>
    /// The constructor argument is only a capacity; the list starts empty.
    /// </summary>
    public List<RegionInfo> OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion);
    /// <summary>
    /// Has no initializer, so it is null until assigned.
    /// </summary>
    public List<CountBoughtCats> CountOfBoughtCatsForMoney; 
    public List<int> LevelsOfUniverses = new List<int>();
    public List<TypeTutorialScenario> PassedTutorialScenarios = new List<TypeTutorialScenario>();
    public List<TypeTaskScenario> PassedTaskScenarios = new List<TypeTaskScenario>();
    public List<TypeImprovement> OpenedUpgradeShopElements = new List<TypeImprovement>();
    public List<TypeImprovement> ShownUpgradeShopElements = new List<TypeImprovement>();
    public List<int> CountOfBoughtCats = new List<int>();
    /// <summary>
    /// Starts with a single entry of 1, unlike OpenedCatsInRegion, which starts empty.
    /// </summary>
    public List<int> NumberOfOpenedCatsInRegion = new List<int>(Constants.MaxNumberOfRegion) {1};
    public int IndexCapsule;
    public int ActiveUniverse  { get; set; }
}
[Serializable]
public class OpenedCatInfo
{
    public bool IsShowedInWiki;
    public bool IsBoughtInStore;
    public bool IsSeenInStore;
}
[Serializable]
public class RegionInfo
{
    public List<OpenedCatInfo> OpenedCats = new List<OpenedCatInfo>();
}

[Serializable]
public class PlayerResourcesData  //хранение наличия ресурсов в ресурсной системе игры (кол-во монеток у пользователя и т.д.)
{
    public ulong Diamonds;
    public double Money;  //хранит новое значение денег в игре
    public ulong SafeDiamonds;

    public List<CapsuleItem> Capsules = new List<CapsuleItem>();  //список наличия капсул
    public List<CatItem> Cats = new List<CatItem>();  //список наличия котов на данный момент в сейв-файле
    public List<HatsOfCatItem> BoughtHatsForEachCatInUniverse;

    [System.Obsolete("Use TimeController")]
    public TimeSpan DoubleCoinsTimeLeft = new TimeSpan(0);//время, в течении которого, двойное количество монет
}

[Serializable]
public class PlayerStatisticData
{
    public bool IsIntoComicsShown;

    public bool IsFirstPlay;

    public bool TutorialCame;

    public bool ItRatedUs;

    public int Session;

    public int clickCount;

    public int mergeCount;

    public int buyVideoCreatureCount;

    public int buyCoinCreatureCount;

    public int buyDiamondCreatureCount;

    public int buyUpgradeCount;

    public int buyCreatureBestBuyButton;

    public int travelButtonCount;

    public int travelSwipeCount;

    public int playDay;

    public int dayCount;

    /// <summary>
    /// The arrays in this class have no initializer and are null on a fresh instance.
    /// </summary>
    public int[] interstitialCount;

    public int[] rewardInterstitialCount;

    public int interstitialResettingCount;

    public int rewardInterstitialResettingCount;

    public int taskCompleteCount;

    public int comboBonusCount;

    public int popupX2OnStartShownCount;

    public ulong spendCrystalsAtLastSession;

    public ulong spendCoinsAtLastSession;

    public ulong SpentDiamondForAllGame;

    public int[] chosenPlanetOnSystem;

    public PlayerStatisticData() {}
}
[Serializable]
public class PlayerTimersData
{
    /// <summary>
    /// The 10 is an initial capacity only; the list starts empty.
    /// </summary>
    public List<TimerObject> Timers = new List<TimerObject>(10);
    public double SaveTime { get; set; }
}

[Serializable]
public class SaveData
{
    /// <summary>
    /// Compared with Constants.VersionSaveData in UpdateSave; a new SaveData starts at the current
    /// version.
    /// </summary>
    private int version;

    public uint SaveCount;

    public bool NoAds;
    /// <summary>
    /// Holds the last save time as DateTime.ToBinary text, or "none" before the first save;
    /// LastSaveString reads and writes it.
    /// </summary>
    public string lastsave= "none";
    public DateTime LastSave = DateTime.MinValue;
    public float MusicVolume, SoundVolume;
    public PlayerResourcesData ResourcesData;
    public PlayerProgressData ProgressData;
    public PlayerStatisticData StatisticData;
    public PlayerGraphicSettings GraphicSettings;
    public PlayerTimersData TimersData;

    public SaveData()
    {
        ResourcesData = new PlayerResourcesData();
        ProgressData = new PlayerProgressData();
        StatisticData = new PlayerStatisticData();
        GraphicSettings = new PlayerGraphicSettings();
        TimersData = new PlayerTimersData();

        version = Constants.VersionSaveData;
    }

    public DateTime LastSaveString
    {
        get
        {
            if (lastsave == "none")
            {
                return DateTime.Now;
            }
            else
            {
                // Convert.ToInt64 throws on text that is not an integer.
                return DateTime.FromBinary(Convert.ToInt64(lastsave));
            }
        }
        set { lastsave = value.ToBinary().ToString(); }
    }

    public void UpdateSave()
    {
        if (version == Constants.VersionSaveData)
        {
            return;
        }

        // Moves forward one version per call. A version 1 save gets fresh timers and becomes
        // version 2, and any other older version simply gains one. A version above the current one
        // is left untouched.
        if (version < Constants.VersionSaveData)
        {
            if (version == 1)
            {
                TimersData = new PlayerTimersData();
            }
            version++;
        }
    }
}
