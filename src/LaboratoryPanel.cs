/*
 * Drives the laboratory menu's shop buttons. Init shows or hides the cat shop and upgrade buttons
 * by tutorial progress. Refresh needs GameController.Instance; it recomputes the attention
 * markers, the number of cats the player can afford with coins, and the upgrade button's glow.
 * Other code can set a marker through SetAttentionOnButton, and turning one on first clears both
 * the cat shop and upgrade markers. Cat prices grow geometrically with the cat index and with how
 * many copies of that cat were already bought.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaboratoryPanel : MonoBehaviour
{
    [SerializeField]
    private ButtonInLaboratory upgradeButton;
    [SerializeField]
    private ButtonInLaboratory catShopButton;
    [SerializeField]
    private ButtonInLaboratory hatShopButton;
    [SerializeField]
    private BestBuy bestBuyButton;
    [SerializeField]
    private TaskButton taskButton;

    private ButtonWithAttention upgradeAt;
    private ButtonWithAttention catShopAt;
    private ButtonWithAttention bestBuyAt;

    /// <summary>
    /// Price constants for GetCoinsPriceForCat: the start value, the growth per copy already
    /// bought, and the growth per cat index.
    /// </summary>
    private const float BasePrice = 560;
    private const float BaseBoughtCoef = 1.15f;
    private const float IdCatPriceFacor = 2.8f;

    /// <summary>
    /// -1 means "not counted yet"; the first Refresh that runs with a GameController fills it in.
    /// </summary>
    private int openUpgradeCount = -1;
    private bool isShown = false;

    public ButtonInLaboratory UpgradeButton
    {
        get
        {
            return upgradeButton;
        }
    }

    public ButtonInLaboratory CatShopButton
    {
        get
        {
            return catShopButton;
        }
    }

    public ButtonInLaboratory HatShopButton
    {
        get
        {
            return hatShopButton;
        }
    }

    public BestBuy BestBuyButton
    {
        get
        {
            return bestBuyButton;
        }
    }

    public TaskButton TaskButton
    {
        get
        {
            return taskButton;
        }
    }

    public bool WasAttention { get; private set; }

    public bool CatBuyingPossibility { get; private set; }

    [SerializeField]
    private Transform parentHighlight;

    public Transform ParentHighlight
    {
        get
        {
            return parentHighlight;
        }
    }

    [SerializeField]
    private HintModule hintModule;

    public HintModule HintModule
    {
        get
        {
            return hintModule;
        }
    }

    /// <summary>
    /// Each button stays hidden until its tutorial scenario is passed, and the best-buy glow starts
    /// off.
    /// </summary>
    public void Init()
    {
        catShopButton.gameObject.SetActive(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.CatShopEnable));
        upgradeButton.gameObject.SetActive(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.UpgradeShop));
        BestBuyButton.GlowSetActive(false);
    }

    /// <summary>
    /// Turning attention on first clears the cat shop and upgrade markers, so of those two only the
    /// given button stays marked. Turning it off changes only the given button.
    /// </summary>
    public void SetAttentionOnButton(ButtonWithAttention button, bool active)
    {
        if (active)
        {
            SetHardAttentionOnButton(button, active);
        }
        else
        {
            SetSoftAttentionOnButton(button, active);
        }
    }

    private void SetSoftAttentionOnButton(ButtonWithAttention button, bool active)
    {
        button.SetAttention(active);
    }

    private void SetHardAttentionOnButton(ButtonWithAttention button, bool active)
    {
        ResetAttentions();
        button.SetAttention(active);
    }

    public void ResetAttentions()
    {
        catShopButton.SetAttention(false);
        upgradeButton.SetAttention(false);
    }

    /// <summary>
    /// Multiplies 560 by 2.8 once per cat index and by 1.15 once per copy bought, then truncates.
    /// For example, cat 1 with 2 bought gives 560·2.8 = 1568, then ·1.15 = 1803.2, then ·1.15 =
    /// 2073.68, so 2073.
    /// </summary>
    private long GetCoinsPriceForCat(int idCat, int countBought)
    {
        double answer = BasePrice;

        for(int i = 0; i < idCat; ++i)
        {
            answer *= IdCatPriceFacor;
        }

        for(int i = 0; i < countBought; ++i)
        {
            answer *= BaseBoughtCoef;
        }

        return (long)answer;
    }

    public void ResetCatShopSignalState()
    {
        catShopButton.ResetAnimConditionState();
    }

    /// <summary>
    /// Counts cats whose coin price is strictly below the current coins. Cat 0 is checked whenever
    /// any cat is opened, but the last four opened indices are skipped; with 6 opened cats only
    /// indices 0 and 1 are priced.
    /// </summary>
    private int CalculateBuiyngAmountPossibility()
    {
        int answer = 0;

        int countCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        double coins = PlayerData.PlayerResourcesData.Coins;

        for(int i = 0; i < countCats; ++i)
        {
            if(countCats - i <= 4 && i != 0)
            {
                continue;
            }

            int countBought = PlayerData.PlayerProgressData.GetCountOfBoughtCat(i, TypeMoney.Coin);

            if(coins > GetCoinsPriceForCat(i, countBought))
            {
                ++answer;
            }
        }

        return answer;
    }

    public void Refresh()
    {
        // Without a GameController nothing is refreshed, because the upgrade count reads its
        // improvement list.
        if(!GameController.Instance)
        {
            return;
        }

        if(openUpgradeCount < 0)
        {
            SetStartOpenedUpgradeCount();
        }

        NewCatAvailableIndication();

        catShopButton.SetBuiyngPossibility(CalculateBuiyngAmountPossibility());

        NewUpgradeAvailableIndication();

        upgradeButton.SetGlowing(ImprovementsDB.IsEnoughMoneyForBuySomething());
    }

    /// <summary>
    /// Marks the cat shop if any cat index below (opened count − 4) is still unseen in the store.
    /// With four or fewer opened cats the loop does not run and the marker is cleared.
    /// </summary>
    private void NewCatAvailableIndication()
    {
        for (int i = 0; i < PlayerData.PlayerProgressData.GetCountOpenedCats() - 4; i++)
        {
            if (!PlayerData.PlayerProgressData.IsCatWasSeenAtStore(i))
            {
                CatShopButton.SetAttention(true);
                return;
            }
        }

        CatShopButton.SetAttention(false);
    }

    /// <summary>
    /// Counts how many of the controller's listed improvements are already opened in the upgrade
    /// shop.
    /// </summary>
    private void SetStartOpenedUpgradeCount()
    {
        List<TypeImprovement> listImprovementsToShow = GameController.Instance.GetListImprovementsToShow();
        openUpgradeCount = 0;

        for (int i = 0; i < listImprovementsToShow.Count; ++i)
        {
            if (PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(listImprovementsToShow[i]))
            {
                ++openUpgradeCount;
            }
        }
    }

    private void NewUpgradeAvailableIndication()
    {
        // The upgrade shop stays marked while fewer upgrade elements have been shown than opened.
        if (PlayerData.PlayerProgressData.UpgradeShopElemShownCount() < PlayerData.PlayerProgressData.UpgradeShopElemOpenedCount())
        {
            UpgradeButton.SetAttention(true);
        }
        else
        {
            UpgradeButton.SetAttention(false);
        }
    }
}
