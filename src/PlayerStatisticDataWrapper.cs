using System;

/// <summary>
/// The player's counters and flags, read and written straight through to the saved statistics.
/// </summary>
public class PlayerStatisticDataWrapper
{
    /// <summary>
    /// Raised after every SetChosenPlanetOnSystem call, even when the planet id is unchanged.
    /// </summary>
    public event Action PlanetChosen;

    readonly PlayerStatisticData playerStatisticData;

    public PlayerStatisticDataWrapper(PlayerStatisticData playerStatisticData)
    {
        this.playerStatisticData = playerStatisticData;
    }

    public bool IsComicsShown
    {
        get { return playerStatisticData.IsIntoComicsShown; }
        set { playerStatisticData.IsIntoComicsShown = value; }
    }

    public bool IsFirstPlay
    {
        get { return playerStatisticData.IsFirstPlay; }
        set { playerStatisticData.IsFirstPlay = value; }
    }

    public int GetNowSession()
    {
        return playerStatisticData.Session;
    }

    /// <summary>
    /// Counts a new session; the coins and diamonds spent are counted per session from here.
    /// </summary>
    public void NewSession()
    {
        // The two per-session spend counters are zeroed together here. SpentDiamondForAllGame is
        // not, so it keeps the whole-game total.
        playerStatisticData.Session++;
        playerStatisticData.spendCoinsAtLastSession = 0;
        playerStatisticData.spendCrystalsAtLastSession = 0;
    }

    public int ClickCount
    {
        get { return playerStatisticData.clickCount; }
        set { playerStatisticData.clickCount = value; }
    }

    public int MergeCount
    {
        get { return playerStatisticData.mergeCount; }
        set { playerStatisticData.mergeCount = value; }
    }

    /// <summary>
    /// The save has no field for it, so it counts for this run only.
    /// </summary>
    public int HardMergeCount { get; set; }

    public int BoughtVideoCreatureCount
    {
        get { return playerStatisticData.buyVideoCreatureCount; }
        set { playerStatisticData.buyVideoCreatureCount = value; }
    }

    public int BoughtCoinsCreatureCount
    {
        get { return playerStatisticData.buyCoinCreatureCount; }
        set { playerStatisticData.buyCoinCreatureCount = value; }
    }

    public int BoughtDiamondsCreatureCount
    {
        get { return playerStatisticData.buyDiamondCreatureCount; }
        set { playerStatisticData.buyDiamondCreatureCount = value; }
    }

    public int BoughtBestBuyCreatureCount
    {
        get { return playerStatisticData.buyCreatureBestBuyButton; }
        set { playerStatisticData.buyCreatureBestBuyButton = value; }
    }

    /// <summary>
    /// Read-only: BoughtUpgradeCountPlus is the only way to change it.
    /// </summary>
    public int BoughtUpgradeCount
    {
        get { return playerStatisticData.buyUpgradeCount; }
    }

    public void BoughtUpgradeCountPlus()
    {
        playerStatisticData.buyUpgradeCount++;
    }

    public int TaskCompleteCount
    {
        get { return playerStatisticData.taskCompleteCount; }
        set { playerStatisticData.taskCompleteCount = value; }
    }

    public int ComboBonusCount
    {
        get { return playerStatisticData.comboBonusCount; }
        set { playerStatisticData.comboBonusCount = value; }
    }

    /// <summary>
    /// Spending since the last NewSession, not over the whole game.
    /// </summary>
    public ulong SpendedCoins
    {
        get { return playerStatisticData.spendCoinsAtLastSession; }
        set { playerStatisticData.spendCoinsAtLastSession = value; }
    }

    public ulong SpendedDiamond
    {
        get { return playerStatisticData.spendCrystalsAtLastSession; }
        set { playerStatisticData.spendCrystalsAtLastSession = value; }
    }

    public ulong SpentDiamondForAllGame
    {
        get { return playerStatisticData.SpentDiamondForAllGame; }
        set { playerStatisticData.SpentDiamondForAllGame = value; }
    }

    public int GetChosenPlanetOnSystem(int system)
    {
        // A null array or a system past its end reads as 0. A negative system throws.
        int[] chosen = playerStatisticData.chosenPlanetOnSystem;
        return chosen != null && system < chosen.Length ? chosen[system] : 0;
    }

    public void SetChosenPlanetOnSystem(int system, int planetId)
    {
        int[] chosen = playerStatisticData.chosenPlanetOnSystem;
        // Array.Resize also creates the array when it is null. New slots hold 0, the same value
        // the getter returns for them. Example: length 2 and system 4 give length 5, and slots 2
        // and 3 read 0.
        if (chosen == null || system >= chosen.Length)
        {
            // Resizing the field by ref stores the new array. The local chosen still points at the
            // old one, so the write below goes through the field.
            Array.Resize(ref playerStatisticData.chosenPlanetOnSystem, system + 1);
        }
        playerStatisticData.chosenPlanetOnSystem[system] = planetId;
        // Raised after the id is stored, so handlers read the new value.
        PlanetChosen?.Invoke();
    }
}
