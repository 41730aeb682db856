/// <summary>
/// Типы interstitial рекламы
/// </summary>
public enum InterstitialType
{
    /// <summary>
    /// Reward полноэкранная реклама
    /// </summary>
    Reward = 0,

    /// <summary>
    /// Видео полноэкранная реклама
    /// </summary>
    Video = 1
}

/// <summary>
/// Ключи для аналитики
/// </summary>
public static class Key
{
    /// <summary>
    /// Every member is a const string, so C# copies each value into the code that uses it at
    /// compile time; a changed value reaches other assemblies only after they are rebuilt.
    /// </summary>
    public const string CapsuleClick = "capsule_click";
    public const string AdRequest = "ad_request";
    public const string AdShowInterstitial = "ad_show_interstitial";
    public const string AdShow = "ad_show";
    public const string CatOpen = "cat_open";
    public const string HatShopOpen = "hat_shop_open";
    public const string HatShopPurchase = "hat_shop_purchase";
    public const string InappShopOpen = "inapp_shop_open";
    public const string MagnetUse = "magnet_use";
    /// <summary>
    /// Unlike most values here, this one keeps capital letters, so a case-sensitive comparison
    /// treats it as different from an all-lowercase spelling.
    /// </summary>
    public const string OfferPurchasePopupOpened = "Offer_Purchase_Popup_Opened";
    public const string SessionStart = "session_start";
    public const string RateUsShow = "rate_us_show";
    public const string WorldOpen = "world_open";
    public const string CatShopPurchase = "cat_shop_purchase";
    /// <summary>
    /// The value is inapp_shop_purchase, which shares the inapp_shop prefix with InappShopOpen even
    /// though the member name is spelled differently.
    /// </summary>
    public const string InapShopPurchase = "inapp_shop_purchase";
    public const string UpgradePurchase = "upgrade_purchase";

    public const string Tutorial = "tutorial";
    /// <summary>
    /// Inside Key, the simple names Task and Type resolve to these string constants, so code in
    /// this class has to qualify System.Type or System.Threading.Tasks.Task to reach those types.
    /// </summary>
    public const string Task = "task";
    public const string PlanetChosen = "PlanetChosen";
    public const string Click = "click";
    public const string Type = "type";
    public const string Bonus = "bonus";
    public const string Count = "count";
    public const string MoneyRemain = "money_remain";
    public const string CrystalRemain = "crystal_remain";
    public const string MoneySpent = "money_spent";
    public const string CrystalSpent = "crystal_spent";
    public const string Money = "money";
    /// <summary>
    /// Diamonds is sent as ch, and the same ch prefix also begins the universe, region, planet and
    /// free_ch values.
    /// </summary>
    public const string Diamonds = "ch";
    public const string Result = "result";
    public const string CatType = "cat_type";
    public const string HatType = "hat_type";
    public const string TypeMoney = "typeMoney";
    public const string IdProduct = "idProduct";

    //качество в игре и в настройках
    public const string Total = "total";

    //уровень в игре
    public const string Level = "level";

    //сценарий показа рекламы
    public const string Scenario = "scenario";

    //какой номер вселенной
    public const string Universe = "ch_universe";

    //какой номер региона
    public const string Region = "ch_region";

    //какой планеты
    public const string Planet = "ch_planet";
    /// <summary>
    /// TimeStamp and SavedTimeStamp keep mixed-case values, and the two differ only by the Saved
    /// prefix.
    /// </summary>
    public const string TimeStamp = "TimeStamp";

    //тип покупки за ч аремении х2 на увелечение денег
    public const string X2Upgrade = "x2_upgrade";

    //тип покупки за ч аремении х4 на увелечение денег
    public const string X4Upgrade = "x4_upgrade";

    /// <summary>
    /// X2 is the bare x2 value, which is distinct from both x2_upgrade and x2windowTimer.
    /// </summary>
    public const string X2 = "x2";

    //кошка была получена бесплатно
    public const string FreeDiamond = "free_ch";

    public const string FreeCat = "free_cat";

    //был просмотр рекламы
    public const string Yes = "yes";

    //отказ от просмотра рекламы
    public const string No = "no";

    //реклама не доступна
    public const string NotEnough = "not_enough";

    //окно закрыто без отказа и без верификации
    public const string Cancel = "cancel";

    /// <summary>
    /// From here on, member names mix lower and upper camel case, and several values drop their
    /// underscores, such as bonusevolvetimer, so each value must be copied exactly rather than
    /// derived from its member name.
    /// </summary>
    public const string bonusEvolve = "bonus_evolve";
    public const string bonusCat = "bonus_cat";
    public const string coins = "coins";
    public const string PlayDay = "playday";
    public const string showads = "showads";
    public const string showRewardAds = "showrewardads";
    public const string bonusEvolveTimer = "bonusevolvetimer";
    public const string bonusCatTimer = "bonuscattimer";
    public const string x2windowTimer = "x2windowTimer";
    public const string TaskCount = "taskcount";
    public const string TaskStart = "taskstart";
    /// <summary>
    /// TaskFinish is sent as reward_pick_up, not as a task-prefixed string like its neighbours
    /// taskcount and taskstart.
    /// </summary>
    public const string TaskFinish = "reward_pick_up";
    public const string tap = "tap";
    public const string speedup = "speedup";
    public const string pushmore = "pushmore";
    public const string great = "great";
    /// <summary>
    /// The three notification texts are separate constants numbered 1 to 3, and any further text
    /// needs its own constant.
    /// </summary>
    public const string notificationTitle = "notification_title";
    public const string notificationText1 = "notification_text1";
    public const string notificationText2 = "notification_text2";
    public const string notificationText3 = "notification_text3";
    /// <summary>
    /// The value TaskButtonShown leaves out the Has that appears in the member name.
    /// </summary>
    public const string TaskButtonHasShown = "TaskButtonShown";
    public const string RewardCount = "RewardCount";
    public const string SavedTimeStamp = "SavedTimeStamp";
}
