/*
 * Moves game state from an older format, where each value sat under its own PlayerPrefs key, into
 * a SaveData object graph and a DoubtfulSaveData object. HasOldestSaves detects that format by the
 * low half of the stored coin count. ConvertOldestSavesToNewFormat then fills the doubtful data,
 * progress, volumes, statistics and resources in turn, and finally empties the SPlayerPrefs store.
 * Values wider than 32 bits were kept as two int keys and are rebuilt here into one ulong; this
 * class writes nothing back itself.
 */
using System;
using UnityEngine;

public static class OldestSavesImporter
{
    public static bool HasOldestSaves()
    {
        return PlayerPrefs.HasKey("coins_lowBits");
    }

    public static void ConvertOldestSavesToNewFormat(SaveData save, DoubtfulSaveData doubtfulSave)
    {
        ImportOldestDoubtfulSavesData(doubtfulSave);
        ImportOldestProgressData(save.ProgressData);
        // Any nonzero stored flag becomes volume 1; zero or a missing key becomes 0, so the old
        // keys are read as on/off flags only.
        save.SoundVolume = PlayerPrefs.GetInt("soundEnabled", 0) == 0 ? 0 : 1;
        save.MusicVolume = PlayerPrefs.GetInt("musicEnabled", 0) == 0 ? 0 : 1;
        ImportOldestSatisticData(save.StatisticData);
        ImportOldestResourcesData(save.ResourcesData);

        // Runs only after every read above, and clears the whole SPlayerPrefs store, not just the
        // old keys.
        SaveController.DeleteAll();
    }

    static void ImportOldestSatisticData(PlayerStatisticData statisticData)
    {
        statisticData.IsIntoComicsShown = PlayerPrefs.GetInt("isComicsShown", 0) == 1;
        // A missing key counts as a first play, since the default here is 1.
        statisticData.IsFirstPlay = PlayerPrefs.GetInt("IsFirstLaunch", 1) == 1;
        statisticData.Session = PlayerPrefs.GetInt("sessionsCount");
    }

    static void ImportOldestResourcesData(PlayerResourcesData resourcesData)
    {
        int coinsLowBits = PlayerPrefs.GetInt("coins_lowBits", 0);
        int coinsHighBits = PlayerPrefs.GetInt("coins_highBits", 0);
        // The low half goes through uint first so that a negative int does not sign-extend over
        // the high 32 bits. For example, low = -1 and high = 1 give 0x100000000 | 0xFFFFFFFF =
        // 8589934591. The ulong is then widened into the double Money field.
        resourcesData.Money = (((ulong)coinsHighBits) << 32) | (ulong)(uint)(coinsLowBits);
        resourcesData.Diamonds = (ulong)PlayerPrefs.GetInt("crystalls", 0);
    }

    static void ImportOldestProgressData(PlayerProgressData progressData)
    {
        // Each old key is bound to the TypeImprovement whose value is the given id, 0 to 2.
        ImportOldestImprovementData(progressData, 0, "upd1lvl");
        ImportOldestImprovementData(progressData, 1, "upd3lvl");
        ImportOldestImprovementData(progressData, 2, "upd4lvl");
    }

    static void ImportOldestImprovementData(PlayerProgressData progressData, int targetId, string key)
    {
        PlayerProgressDataWrapper wrapper = new PlayerProgressDataWrapper(progressData);
        ImprovementData improvementData = wrapper.GetImprovementData((TypeImprovement)targetId);

        int level = PlayerPrefs.GetInt(key, 0);

        // The level is rebuilt by repeated AddLevel calls rather than set directly, so a stored 3
        // means three calls, and zero or a negative value adds nothing. Each call also increments
        // the bought-upgrade statistic through PlayerData.PlayerStatisticData, which must already
        // be assigned.
        for (int i = 0; i < level; i++)
        {
            improvementData.AddLevel();
        }
    }

    static void ImportOldestDoubtfulSavesData(DoubtfulSaveData doubtfulSave)
    {
        doubtfulSave.MoneyPerSecond = PlayerPrefs.GetInt("cps", 0);
        doubtfulSave.NumberOfOpenedTransition = PlayerPrefs.GetInt("isTransitionOpen", 0);
        // Defaults to -1 when missing, unlike its neighbours; OfferLevelCat at the end depends on
        // this value.
        doubtfulSave.MaxLevelCatUpgrade = PlayerPrefs.GetInt("MaxLevelCatUpgrade", -1);
        doubtfulSave.MaxLevelCat = PlayerPrefs.GetInt("maxLevelCat", 0);
        doubtfulSave.LevelOfUniverse = PlayerPrefs.GetInt("UniverseLevel", 0);
        doubtfulSave.CatsOpened = PlayerPrefs.GetInt("catsOpened", 0);
        doubtfulSave.AllowedAdsCatId = PlayerPrefs.GetInt("allowedAdsCatId", 0);
        doubtfulSave.AllowedAdsCatCount = PlayerPrefs.GetInt("allowedAdsCatCount", 0);  




        //пересчет времени
        int timeMultifishSetLowBits = PlayerPrefs.GetInt("timeMultifishSet_lowBits", 0);
        int timeMultifishSetHighBits = PlayerPrefs.GetInt("timeMultifishSet_highBits", 0);
        doubtfulSave.TimeMultifishSet = (((ulong)timeMultifishSetHighBits) << 32) | (ulong)(uint)(timeMultifishSetLowBits);

        int lastTimestampLowBits = PlayerPrefs.GetInt("lastTimestamp_lowBits", 0);
        int lastTimestampHighBits = PlayerPrefs.GetInt("lastTimestamp_highBits", 0);
        doubtfulSave.LastTimeStamp = (((ulong)lastTimestampHighBits) << 32) | (ulong)(uint)(lastTimestampLowBits);

        int lastCrateGeneratedLowBits = PlayerPrefs.GetInt("lastCrateGeneratedTimestamp_lowBits", 0);
        int lastCrateGeneratedHighBits = PlayerPrefs.GetInt("lastCrateGeneratedTimestamp_highBits", 0);
        doubtfulSave.LastCrateGeneratedTimeStamp = (((ulong)lastCrateGeneratedHighBits) << 32) | (ulong)(uint)(lastCrateGeneratedLowBits);

        int lastAllowedAdsCatsGeneratedLowBits = PlayerPrefs.GetInt("lastAllowedAdsCatsGenerated_lowBits", 0);
        int lastAllowedAdsCatsGeneratedHighBits = PlayerPrefs.GetInt("lastAllowedAdsCatsGenerated_highBits", 0);
        doubtfulSave.LastAllowedAdsCatsGenerated = (((ulong)lastAllowedAdsCatsGeneratedHighBits) << 32) | (ulong)(uint)(lastAllowedAdsCatsGeneratedLowBits);

        int timeOfferLowBits = PlayerPrefs.GetInt("timeOfferSet_lowBits", 0);
        int timeOfferHighBits = PlayerPrefs.GetInt("timeOfferSet_highBits", 0);
        doubtfulSave.TimeOffer = (((ulong)timeOfferHighBits) << 32) | (ulong)(uint)(timeOfferLowBits);

        // With no stored offer time, the zero built above is replaced by now plus three days
        // (259200 seconds), counted in seconds since UpgradeShopPopup.BaseDateTime.
        if (!PlayerPrefs.HasKey("timeOfferSet_lowBits"))
            doubtfulSave.TimeOffer = (ulong)((DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds + 24 * 3600 * 3);

        int timeMagnetoLowBits = PlayerPrefs.GetInt("timeMagneto_lowBits", 0);
        int timeMagnetoHighBits = PlayerPrefs.GetInt("timeMagneto_highBits", 0);
        doubtfulSave.TimeMagneto = (((ulong)timeMagnetoHighBits) << 32) | (ulong)(uint)(timeMagnetoLowBits);


        // A missing magnet time falls back to now plus two hours (7200 seconds) on the same
        // seconds scale.
        if (!PlayerPrefs.HasKey("timeMagneto_lowBits"))
            doubtfulSave.TimeMagneto = (ulong)((DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds + 3600 * 2);


        // Indexes 0 to 99 match the 100-element arrays of DoubtfulSaveData, and the nested loop
        // reads 100 × 100 = 10,000 hat keys. Only a stored value of exactly 1 marks a hat as
        // bought.
        for (int i = 0; i < 100; i++)
        {
            doubtfulSave.CatAtGameArray[i] = PlayerPrefs.GetInt("cat" + i + "atGame");
            doubtfulSave.CrateAtGameArray[i] = PlayerPrefs.GetInt("crate" + i + "atGame");
            doubtfulSave.CatPurchasedArray[i] = PlayerPrefs.GetInt("cat" + i + "purchased");
            doubtfulSave.OrganicHatForCatArray[i] = PlayerPrefs.GetInt("OrganicHat for" + i, 0);

            for (int j = 0; j < 100; j++)
                doubtfulSave.HatsBought[i, j] = (PlayerPrefs.GetInt("hatsBought" + i + "for" + j, 0) == 1);

        }

        for (int i = 0; i < 5; i++)
        {
            doubtfulSave.TutorStepArray[i] = (PlayerPrefs.GetInt("TutorState" + i, 0) == 1);
        }

        doubtfulSave.HatShopTutor = (PlayerPrefs.GetInt("HatShopTutor", 0) == 1);
        doubtfulSave.OfferActive = (PlayerPrefs.GetInt("offerActive", 0) == 1);
        doubtfulSave.OfferBuy = (PlayerPrefs.GetInt("offerBuy", 0) == 1);
        // Without a stored value, a MaxLevelCatUpgrade of 4 or less (including the -1 default)
        // gives 0, and anything higher gives 5.
        doubtfulSave.OfferLevelCat = PlayerPrefs.HasKey("offerLevelCat")
                                   ? PlayerPrefs.GetInt("offerLevelCat")
                                   : (doubtfulSave.MaxLevelCatUpgrade <= 4 ? 0 : 5);
    }
}
