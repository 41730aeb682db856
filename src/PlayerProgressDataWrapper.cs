/*
 * Keeps a player's saved progress and answers questions about it: which cats are opened in each
 * region, whether each was bought, seen in the store or shown in the wiki, how often each was
 * bought per currency, universe levels, improvement levels, and passed tutorial, task and
 * upgrade-shop entries. The constructor replaces any null list in the saved data with an empty
 * one, and the opened-cats list with one region holding one cat, so the other methods can index
 * these lists directly. Most per-cat methods take a single cat id and split it into a region and a
 * position inside that region by dividing by Constants.CatsInEachRegion. Purchase counters sit in
 * a second list indexed by the same id and are padded on demand. Opening a cat or clearing
 * progress raises OpenedNewCatEvent, and raising a universe level raises LevelUniverseUppedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;


public class PlayerProgressDataWrapper
{
    public event Action OpenedNewCatEvent;
    public event Action LevelUniverseUppedEvent;

    readonly PlayerProgressData playerProgressData;

    public PlayerProgressDataWrapper(PlayerProgressData playerProgressData)
    {
        this.playerProgressData = playerProgressData;

        InitOpenedCatsRegion();
        InitCountOfBoughtCatsForMoney();

        if (playerProgressData.PassedTutorialScenarios == null)
        {
            playerProgressData.PassedTutorialScenarios = new List<TypeTutorialScenario>();
        }

        if (playerProgressData.PassedTaskScenarios == null)
        {
            playerProgressData.PassedTaskScenarios = new List<TypeTaskScenario>();
        }

        if (playerProgressData.OpenedUpgradeShopElements == null)
        {
            playerProgressData.OpenedUpgradeShopElements = new List<TypeImprovement>();
        }

        if (playerProgressData.ShownUpgradeShopElements == null)
        {
            playerProgressData.ShownUpgradeShopElements = new List<TypeImprovement>();
        }
    }

    private void InitOpenedCatsRegion()
    {
        if (playerProgressData.OpenedCatsInRegion == null)
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());

            playerProgressData.OpenedCatsInRegion = new List<RegionInfo> { regionInfo };
        }
    }

    void InitCountOfBoughtCatsForMoney()
    {
        if (playerProgressData.CountOfBoughtCatsForMoney != null)
        {
            return;
        }

        playerProgressData.CountOfBoughtCatsForMoney = new List<CountBoughtCats>();
    }

    /// <summary>
    /// Post-increment returns the stored value and then advances it, so every read hands out a new
    /// index and changes the saved data.
    /// </summary>
    public int GetNextIndexCapsule => playerProgressData.IndexCapsule++;

    private ImprovementData CreateImprovementData(TypeImprovement typeImprovement)
    {
        ImprovementData improvementData = new ImprovementData((int)typeImprovement);

        playerProgressData.improvements.Add(improvementData);

        return improvementData;
    }

    public ImprovementData GetImprovementData(TypeImprovement typeImprovement)
    {
        // Looks up the entry whose Id equals the enum's integer value; when none exists, one is
        // created and added to the saved list, so later calls return that same instance.
        return playerProgressData.improvements.Find(x => x.Id == (int)typeImprovement) ?? CreateImprovementData(typeImprovement);
    }

    /// <summary>
    /// Only the levels are reset; the entries stay in the list, so GetImprovementData keeps finding
    /// them after a clear.
    /// </summary>
    void ResetImprovementsLevel()
    {
        for (int i = 0; i < playerProgressData.improvements.Count; i++)
        {
            playerProgressData.improvements[i].ResetLevel();
        }
    }

    /// <summary>
    /// When idRegion is past the opened regions, a new region is appended at the end rather than
    /// placed at idRegion, so it lands at that position only when idRegion equals
    /// GetCountOpenedRegions.
    /// </summary>
    public void AddNewCatInRegion(int idRegion)
    {
        if (GetCountOpenedRegions > idRegion)
        {
            playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Add(new OpenedCatInfo());
        }
        else
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());

            playerProgressData.OpenedCatsInRegion.Add(regionInfo);
        }

        // Keeps one purchase counter per opened cat, in the same order as cats are opened; the
        // first cat of a new or cleared save has none yet.
        FixCountOfBoughtCatsList(GetCountOpenedCats() - playerProgressData.CountOfBoughtCatsForMoney.Count);

        OpenedNewCatEvent?.Invoke();
    }

    public int GetCountOpenedRegions => playerProgressData.OpenedCatsInRegion.Count;

    public int GetCountOpenedCatsInRegion(int idRegion)
    {
        if (GetCountOpenedRegions <= idRegion)
        {
            return 0;
        }

        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count;
    }

    public int GetCountOpenedCats()
    {
        int countOpenedCats = 0;

        for (int i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++)
        {
            countOpenedCats += GetCountOpenedCatsInRegion(i);
        }

        return countOpenedCats;
    }

    /// <summary>
    /// A cat counts as opened when its region is opened and idCat is below region *
    /// CatsInEachRegion + cats opened in that region. For example, with 10 cats per region and 3
    /// cats opened in region 1, countSkippedCats is 9, so ids up to 12 give true and 13 gives false
    /// because 3 + 9 &lt; 13.
    /// </summary>
    public bool IsCatOpened(int idCat, int idCatRegion)
    {
        int countSkippedCats = idCatRegion * Constants.CatsInEachRegion - 1;

        bool isRegionOpened = IsRegionOpened(idCatRegion);
        bool isCatBiggerThanIndexListCatsInRegion =
            isRegionOpened && playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count + countSkippedCats < idCat;

        return isRegionOpened && !isCatBiggerThanIndexListCatsInRegion;
    }

    public bool IsRegionOpened(int idRegion)
    {
        return GetCountOpenedRegions > idRegion;
    }

    /// <summary>
    /// Splits the id into region and position: with 10 cats per region, idCat 23 gives region 2 and
    /// position 3. There is no range check, so the id has to refer to an opened cat or the list
    /// indexing throws.
    /// </summary>
    public bool IsCatBoughtInStore(int idCat)
    {
        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        return playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsBoughtInStore;
    }

    public bool AreThereAnyNotBoughtTypeCatInStore()
    {
        // Only the earliest-opened cats are checked: the total opened minus 5, at least 1 and at
        // most one less than the cat count of the active universe. For example, 8 opened cats give
        // 3 checked, while 4 give -1, which is clamped to 1.
        int countOpenedCats = Mathf.Clamp(GetCountOpenedCats() - 5, 1, CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) - 1);

        for (int idCatRegion = 0; idCatRegion < playerProgressData.OpenedCatsInRegion.Count; idCatRegion++)
        {
            for (int idCatInCatRegion = 0; idCatInCatRegion < playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count; idCatInCatRegion++)
            {
                // The counter is compared before it is decremented, so at most the clamped number
                // of cats are tested before false is returned.
                if (countOpenedCats-- < 1)
                {
                    return false;
                }

                if (!playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsBoughtInStore)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool IsCatShowedInWiki(int idCat)
    {
        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        return playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsShowedInWiki;
    }

    /// <summary>
    /// Marks the flag that AreThereAnyNotShowedTypeCatInWiki reads, using the same id split as
    /// IsCatBoughtInStore.
    /// </summary>
    public void SetCatAsShowedInWiki(int idCat)
    {
        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsShowedInWiki = true;
    }

    /// <summary>
    /// Unlike the store check, this tests every opened cat, with no cap on how many.
    /// </summary>
    public bool AreThereAnyNotShowedTypeCatInWiki()
    {
        for (int idCatRegion = 0; idCatRegion < playerProgressData.OpenedCatsInRegion.Count; idCatRegion++)
        {
            for (int idCatInCatRegion = 0; idCatInCatRegion < playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count; idCatInCatRegion++)
            {
                if (!playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsShowedInWiki)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsUniverseOpened(int idUniverse)
    {
        // Universe levels are stored by list position, so a universe counts as opened when its id
        // is below the list length.
        return idUniverse < playerProgressData.LevelsOfUniverses.Count;
    }

    public int GetLevelOfUniverse(int idUniverse)
    {
        return !IsUniverseOpened(idUniverse) ? 0 : playerProgressData.LevelsOfUniverses[idUniverse];
    }

    /// <summary>
    /// An opened universe has its level raised by one; otherwise a level of 1 is appended at the
    /// end, which becomes idUniverse's entry only when idUniverse equals the current list length.
    /// The event is raised in both cases.
    /// </summary>
    public void AddLevelToUniverse(int idUniverse)
    {
        if (IsUniverseOpened(idUniverse))
        {
            playerProgressData.LevelsOfUniverses[idUniverse]++;
        }
        else
        {
            playerProgressData.LevelsOfUniverses.Add(1);
        }

        LevelUniverseUppedEvent?.Invoke();
    }

    public int GetActualUniverse => playerProgressData.ActiveUniverse;

    /// <summary>
    /// Resets improvement levels, the shown upgrade-shop list, the opened cats and the purchase
    /// counters, but keeps opened upgrade-shop elements, passed scenarios, universe levels and the
    /// capsule index. The opened cats return to the same one-region, one-cat state the constructor
    /// creates.
    /// </summary>
    public void ClearProgress()
    {
        playerProgressData.ShownUpgradeShopElements.Clear();

        ResetImprovementsLevel();
        playerProgressData.OpenedCatsInRegion.Clear();

        RegionInfo regionInfo = new RegionInfo();
        regionInfo.OpenedCats.Add(new OpenedCatInfo());

        playerProgressData.OpenedCatsInRegion = new List<RegionInfo> { regionInfo };
        // The counters are emptied, not recreated; GetCountOfBoughtCat and AddNewCatInRegion pad
        // them again when needed.
        playerProgressData.CountOfBoughtCatsForMoney.Clear();

        OpenedNewCatEvent?.Invoke();
    }

    /// <summary>
    /// Pads the counter list so idCat is a valid index before reading: with 3 counters and idCat 5,
    /// 5 - 3 + 1 = 3 counters are added, giving 6. A currency other than Coin or Diamond returns 0.
    /// </summary>
    public int GetCountOfBoughtCat(int idCat, TypeMoney typeMoney)
    {
        if (playerProgressData.CountOfBoughtCatsForMoney.Count <= idCat)
        {
            FixCountOfBoughtCatsList(idCat - playerProgressData.CountOfBoughtCatsForMoney.Count + 1);
        }

        int countBoughtCat = 0;

        switch (typeMoney)
        {
            case TypeMoney.Coin:
                countBoughtCat = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins;
                break;
            case TypeMoney.Diamond:
                countBoughtCat = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds;
                break;
        }

        return countBoughtCat;
    }

    /// <summary>
    /// Unlike GetCountOfBoughtCat, this does not pad the counter list, so a counter for idCat must
    /// already exist. It also raises the global purchase statistics and sets the flag that
    /// IsCatBoughtInStore and AreThereAnyNotBoughtTypeCatInStore read.
    /// </summary>
    public void CatWasBought(int idCat, TypeMoney typeMoney)
    {
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins++;
                PlayerData.PlayerStatisticData.BoughtCoinsCreatureCount++;
                break;
            case TypeMoney.Diamond:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds++;
                PlayerData.PlayerStatisticData.BoughtDiamondsCreatureCount++;
                break;
        }

        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsBoughtInStore = true;
    }

    public void CatWasSeen(int idCat)
    {
        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsSeenInStore = true;
    }

    public bool IsCatWasSeenAtStore(int idCat)
    {
        int idCatInCatRegion;
        int idCatRegion = Mathf.FloorToInt((float)idCat / Constants.CatsInEachRegion);

        idCatInCatRegion = idCat - idCatRegion * Constants.CatsInEachRegion;

        if (playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats[idCatInCatRegion].IsSeenInStore)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds that many empty counters; zero or a negative count adds nothing.
    /// </summary>
    void FixCountOfBoughtCatsList(int adding)
    {
        for (int i = 0; i < adding; i++)
        {
            playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
        }
    }

    public bool IsTypeTutorialScenarioPassed(TypeTutorialScenario scenario)
    {
        return playerProgressData.PassedTutorialScenarios.Contains(scenario);
    }

    public bool IsUpgradeShopElemOpened(TypeImprovement upgradeShopElem)
    {
        return playerProgressData.OpenedUpgradeShopElements.Contains(upgradeShopElem);
    }

    public int UpgradeShopElemShownCount()
    {
        return playerProgressData.ShownUpgradeShopElements.Count;
    }

    public int UpgradeShopElemOpenedCount()
    {
        return playerProgressData.OpenedUpgradeShopElements.Count;
    }

    public void AddShownUpgradeShopElemOpened(TypeImprovement upgradeShopElem)
    {
        if (!playerProgressData.ShownUpgradeShopElements.Contains(upgradeShopElem))
        {
            playerProgressData.ShownUpgradeShopElements.Add(upgradeShopElem);
        }
    }

    /// <summary>
    /// There is no duplicate check, unlike the upgrade-shop setters, so passing the same scenario
    /// twice raises GetCountPassedTutorialScenarios by two.
    /// </summary>
    public void SetTypeTutorialScenarioAsPass(TypeTutorialScenario scenario)
    {
        playerProgressData.PassedTutorialScenarios.Add(scenario);
    }

    /// <summary>
    /// Only on first opening is the element also queued in GameController's list of improvements to
    /// show; repeated calls change nothing.
    /// </summary>
    public void SetUpgradeShopElementOpened(TypeImprovement upgradeShopElem)
    {
        if (!playerProgressData.OpenedUpgradeShopElements.Contains(upgradeShopElem))
        {
            GameController.Instance.GetListImprovementsToShow().Add(upgradeShopElem);
            playerProgressData.OpenedUpgradeShopElements.Add(upgradeShopElem);
        }
    }

    public int GetCountPassedTutorialScenarios()
    {
        return playerProgressData.PassedTutorialScenarios.Count;
    }

    public bool IsTypeTaskScenarioPassed(TypeTaskScenario scenario)
    {
        return playerProgressData.PassedTaskScenarios.Contains(scenario);
    }

    public void SetTypeTaskScenarioAsPass(TypeTaskScenario scenario)
    {
        // Adds without checking for duplicates, so GetCountPassedTaskScenarios counts repeats.
        playerProgressData.PassedTaskScenarios.Add(scenario);
    }

    public int GetCountPassedTaskScenarios()
    {
        return playerProgressData.PassedTaskScenarios.Count;
    }
}
