/*
 * Displays one improvement in the upgrade shop, with its progress text, the price of its next
 * level and its lock state, and performs the purchase. Refresh reads the current and next level
 * data and picks localized templates per improvement type. A missing next level is treated as the
 * maximum. Buy charges the next level's price, raises the level and reports the outcome through
 * BuySuccessEvent or BuyFailedEvent. Unlocking depends on the number of opened cats, recorded by
 * CheckUnlockState and displayed by SetActive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class UpgradeShopElement : MonoBehaviour
{
    /// <summary>
    /// Unlocks only when opened cats strictly exceed this value; with 5, at least 6 cats are
    /// needed.
    /// </summary>
    [SerializeField] private int OpenedCatsToUnlock;

    [SerializeField] private Image hider;

    [SerializeField] private Text upgradeLevel;

    [SerializeField] private TypeImprovement typeImprovement;

    [SerializeField] private Image iconImprovement;

    [SerializeField] private Text titleUpgradeText;
    [SerializeField] private Text descriptionUpgradeText;

    [SerializeField] private MoneyVisual improvementBuyButton;

    [SerializeField] private string localizeId;

    [SerializeField] private GameObject attention;

    /// <summary>
    /// Raised after the level has been added.
    /// </summary>
    public event Action BuySuccessEvent;
    /// <summary>
    /// Receives the level info that could not be paid for, so listeners can read its price and
    /// currency.
    /// </summary>
    public event Action<ImprovementLevelInfo> BuyFailedEvent;

    public GameObject GetButtonGameObject
    {
        get { return improvementBuyButton.gameObject; }
    }

    public TypeImprovement GetUpgradeType()
    {
        return this.typeImprovement;
    }

    public void SetAttentionState(bool isActive)
    {
        this.attention.SetActive(isActive);
    }

    public void Refresh()
    {
        this.CheckUnlockState();

        // The description is reset on every refresh; the magnet and higher-chance cases overwrite
        // it below.
        this.descriptionUpgradeText.text = Localizator.Translate(this.localizeId, SystemLanguage.Unknown);
        ImprovementLevelInfo currentLevelInfo = GetCurrentLevelInfoImprovement(this.typeImprovement);
        // A null result is handled as the maximum level: each case uses its Max template, and the
        // buy button is hidden below.
        ImprovementLevelInfo nextLevelInfo = GetNextLevelInfoImprovement(this.typeImprovement);

        switch (this.typeImprovement)
        {
            case TypeImprovement.CreatingCapsuleTime:
                this.upgradeLevel.text = nextLevelInfo == null
                    ? string.Format(Localizator.Translate("UpgProgressCreateRocketTimeMax"), currentLevelInfo.Value)
                    : string.Format(Localizator.Translate("UpgProgressCreateRocketTime"), currentLevelInfo.Value,
                        nextLevelInfo.Value);
                break;
            case TypeImprovement.AutoCollectCoins:
                // Values are shown times ten and truncated to int, so a value of 1.55 becomes 15.
                this.upgradeLevel.text = nextLevelInfo == null
                    ? string.Format(Localizator.Translate("UpgProgressKittyBankTimeMax"),
                        (int)(currentLevelInfo.Value * 10))
                    : string.Format(Localizator.Translate("UpgProgressKittyBankTime"),
                        (int)(currentLevelInfo.Value * 10), (int)(nextLevelInfo.Value * 10));
                break;
            case TypeImprovement.StartCatLevel:
                // Levels are shown one-based, so a stored value of 0 appears as 1.
                this.upgradeLevel.text = nextLevelInfo == null
                    ? string.Format(Localizator.Translate("UpgProgressCreateNewKittyLvlMax"),
                        currentLevelInfo.Value + 1)
                    : string.Format(Localizator.Translate("UpgProgressCreateNewKittyLvl"), currentLevelInfo.Value + 1,
                        nextLevelInfo.Value + 1);
                break;
            case TypeImprovement.UseMagnetTime:
                this.titleUpgradeText.text = string.Format(Localizator.Translate("lockedupgcaptain"));
                // Level 0 counts as locked and only the locked texts are shown, while the buy
                // button still follows nextLevelInfo.
                if (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0)
                {
                    this.descriptionUpgradeText.text = string.Format(Localizator.Translate("unlockedufoupgdesc"));
                    this.upgradeLevel.text = nextLevelInfo == null
                        ? string.Format(Localizator.Translate("UpgProgressMagnetUseTimeMax"), currentLevelInfo.Value + 1)
                        : string.Format(Localizator.Translate("UpgProgressMagnetUseTime"), currentLevelInfo.Value + 1,
                            nextLevelInfo.Value + 1);
                }
                else
                {
                    this.descriptionUpgradeText.text = string.Format(Localizator.Translate("lockedufoupgdesc"));
                    this.upgradeLevel.text = string.Format(Localizator.Translate("lockedupg"));
                }

                break;
            case TypeImprovement.ChanceToGetHigherCatLevel:
                this.titleUpgradeText.text = string.Format(Localizator.Translate("lockedupgtitleHigherChance"));
                if (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel)
                        .Level !=
                    0)
                {
                    this.descriptionUpgradeText.text = string.Format(Localizator.Translate("higherChanceupgdesc"));
                    // Reuses the kitty bank templates, but with unscaled values.
                    this.upgradeLevel.text = nextLevelInfo == null
                        ? string.Format(Localizator.Translate("UpgProgressKittyBankTimeMax"), currentLevelInfo.Value)
                        : string.Format(Localizator.Translate("UpgProgressKittyBankTime"), currentLevelInfo.Value,
                            nextLevelInfo.Value);
                }
                else
                {
                    this.descriptionUpgradeText.text = string.Format(Localizator.Translate("higherChanceupgdesc"));
                    this.upgradeLevel.text = string.Format(Localizator.Translate("lockedupg"));
                }

                break;
        }

        this.improvementBuyButton.gameObject.SetActive(nextLevelInfo != null);

        if (nextLevelInfo == null)
        {
            return;
        }

        // Reached only when a next level exists, so that level's price and currency label the
        // button.
        this.improvementBuyButton.SetValue(nextLevelInfo.Price.FormatPrice());
        this.improvementBuyButton.SetMoneyType(nextLevelInfo.TypeMoney);
    }

    public void Buy()
    {
        // The level before the purchase is used both for the price lookup at level + 1 and for
        // analytics.
        int currentLevel = PlayerData.PlayerProgressData.GetImprovementData(this.typeImprovement).Level;
        string typeIm = typeImprovement.ToString();
        ImprovementLevelInfo info = ImprovementsDB.GetImprovementLevelInfo(this.typeImprovement, currentLevel + 1);
        // On false nothing is charged, the failure is logged and BuyFailedEvent fires.
        if (PlayerData.PlayerResourcesData.RemoveMoney(info.Price, info.TypeMoney))
        {
            Analitics.TruBuyImprovement(typeIm, currentLevel, true);
            PlayerData.PlayerProgressData.GetImprovementData(this.typeImprovement).AddLevel();

            // Fires when the first level of the magnet upgrade is bought; currentLevel is read
            // before AddLevel.
            if (currentLevel == 0 && typeIm =="UseMagnetTime")
            {
                GameController.Instance.UseMagnetTimerDriver();
            }

            if (BuySuccessEvent != null)
            {
                BuySuccessEvent.Invoke();
            }
        }
        else
        {
            Analitics.TruBuyImprovement(typeIm, currentLevel, false);
            if (this.BuyFailedEvent != null)
            {
                this.BuyFailedEvent.Invoke(info);
            }
        }
    }

    private ImprovementLevelInfo GetCurrentLevelInfoImprovement(TypeImprovement type)
    {
        // Info for the stored level, which may be 0 for an improvement never bought.
        return ImprovementsDB.GetImprovementLevelInfo(type, PlayerData.PlayerProgressData.GetImprovementData(type).Level);
    }

    private ImprovementLevelInfo GetNextLevelInfoImprovement(TypeImprovement type)
    {
        return ImprovementsDB.GetImprovementLevelInfo(type,
            PlayerData.PlayerProgressData.GetImprovementData(type).Level + 1);
    }

    public void CheckUnlockState()
    {
        // Both records are written on every call while the condition holds, not only the first
        // time.
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() > this.OpenedCatsToUnlock)
        {
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(this.typeImprovement);
            PlayerData.PlayerProgressData.AddShownUpgradeShopElemOpened(this.typeImprovement);
        }
    }

    public void SetActive()
    {
        if (!PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(this.typeImprovement))
        {
            this.hider.gameObject.SetActive(true);
            // When not opened, the cover is shown and its child text is cleared; inactive children
            // are searched too.
            this.hider.GetComponentInChildren<Text>(true).text = string.Empty;
        }
        else
        {
            this.hider.gameObject.SetActive(false);
        }
    }
}
