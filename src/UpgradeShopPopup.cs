/*
 * Upgrade shop popup that wires each shop element's buy events during Init. A successful buy
 * refreshes every element and raises the static UpgradeBought event. A failed buy closes the popup
 * and opens a no-diamonds or no-coins popup depending on the currency. Elements at indices 0 to 3
 * also get handlers that close this popup, open a matching upgrade-bought popup, and reopen the
 * upgrade popup when that popup is answered. GameController's list of upgrades needing attention
 * drives the attention marks, and entries are removed from it when Check runs or when one of those
 * four is bought.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Upgrade window
/// </summary>
public class UpgradeShopPopup : FallAnimationPopup
{
    /// <summary>
    /// Occurs when upgrade was bought
    /// </summary>
    public static event Action UpgradeBought;

    #region Variables
    [Header("Settings of popup window")]
    [SerializeField]
    private Transform parentForUpgradeShopElems;
    [SerializeField]
    private UpgradeShopElement[] improvements;
    private RectTransform scrollPanel;
    public static readonly DateTime BaseDateTime = new DateTime(2000, 1, 1);
    #endregion

    #region Main Methods
    /// <summary>
    /// Returns buy button for second element; 
    /// It`s for intro window for first launch
    /// </summary>
    public GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        return improvements[0].GetButtonGameObject;
    }

    protected override void Init()
    {
        scrollPanel = parentForUpgradeShopElems.GetComponent<RectTransform>();

        // Once ChanceToGetHigherCatLevel is opened, the scroll content starts at the origin;
        // otherwise it keeps its serialized position.
        if (PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(TypeImprovement.ChanceToGetHigherCatLevel))
        {
            scrollPanel.anchoredPosition = new Vector2(0, 0);
        }

        var toShow = GameController.Instance.GetListImprovementsToShow();

        for (int i = 0; i < improvements.Length; i++)
        {
            // Elements whose type is in the attention list get a marker; the others are not
            // cleared here.
            if (toShow.Contains(improvements[i].GetUpgradeType()))
            {
                improvements[i].SetAttentionState(true);
            }

            // Init buy fail
            improvements[i].BuyFailedEvent += (value =>
            {
                // The payload's TypeMoney picks the popup: Diamond leads to the no-diamonds popup,
                // and any other currency leads to the no-coins popup.
                if (value.TypeMoney == TypeMoney.Diamond)
                {
                    this.OpenNoDiamondsPopup();
                }
                else
                {
                    this.OpenNoCoinsPopup();
                }
            });

            // Init buy success
            improvements[i].BuySuccessEvent += RefreshAllElements;
            // Both handlers are added to every element, so any purchase refreshes all elements and
            // notifies UpgradeBought listeners.
            improvements[i].BuySuccessEvent += UpgradeWasBought;

            // Refresh them
            improvements[i].Refresh();
            improvements[i].SetActive();
        }

        // Index-specific handlers are attached after the loop, so each of the four array slots is
        // tied to one bought popup: 0 time, 1 kitty bank, 2 laboratory, 3 kitty level.
        improvements[0].BuySuccessEvent += delegate
        {
            this.Close();
            Action open = delegate 
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popup = GuiController.Instance.OpenTimeUpgradeBoughtPopup();
            improvements[0].SetAttentionState(false);
            if (toShow.Contains(improvements[0].GetUpgradeType()))
            {
                toShow.Remove(improvements[0].GetUpgradeType());
            }
            // Either answer on the bought popup reopens the upgrade popup.
            popup.NoEvent += open;
            popup.YesEvent += open;
        };

        improvements[1].BuySuccessEvent += delegate
        {
            this.Close();
            Action open = delegate 
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popup = GuiController.Instance.OpenKittyBankUpgradeBoughtPopup();
            improvements[1].SetAttentionState(false);
            if (toShow.Contains(improvements[1].GetUpgradeType()))
            {
                toShow.Remove(improvements[1].GetUpgradeType());
            }
            popup.NoEvent += open;
            popup.YesEvent += open;
        };

        improvements[3].BuySuccessEvent += delegate
        {
            this.Close();
            Action open = delegate 
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popup = GuiController.Instance.OpenKittyLevelUpgradeBoughtPopup();
            improvements[3].SetAttentionState(false);
            if (toShow.Contains(improvements[3].GetUpgradeType()))
            {
                toShow.Remove(improvements[3].GetUpgradeType());
            }
            popup.NoEvent += open;
            popup.YesEvent += open;
        };

        improvements[2].BuySuccessEvent += delegate
        {
            this.Close();
            Action open = delegate {
            GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popup = GuiController.Instance.OpenKittyLaboratoryLevelUpgradeBoughtPopup();
            improvements[2].SetAttentionState(false);
            if (toShow.Contains(improvements[2].GetUpgradeType()))
            {
                toShow.Remove(improvements[2].GetUpgradeType());
            }
            popup.NoEvent += open;
            popup.YesEvent += open;
        };
    }

    private void UpgradeWasBought()
    {
        // The null check skips raising the event when nobody has subscribed.
        if (UpgradeBought != null)
        {
            UpgradeBought.Invoke();
        }
    }

    public void Check()
    {
        // Clears every element's attention mark and removes each element's type from the list
        // GameController returns, so a later Init does not mark it again.
        var toShow = GameController.Instance.GetListImprovementsToShow();
        for (int i = 0; i < improvements.Length; i++)
        {
            improvements[i].SetAttentionState(false);
            if (toShow.Contains(improvements[i].GetUpgradeType()))
            {
                toShow.Remove(improvements[i].GetUpgradeType());
            }
        }
    }

    private void RefreshAllElements()
    {
        for (int i = 0; i < improvements.Length; i++)
        {
            improvements[i].Refresh();
        }
    }

    private void OpenNoCoinsPopup()
    {
        this.Close();
        // When getIsRemoveAd returns true, the popup just closes and nothing else opens.
        if (!AdUtils.getIsRemoveAd())
        {
        BasePopup popup = GuiController.Instance.OpenNoCoinsForCatsPopup();
        Action act = () => 
        {
            GuiController.Instance.OpenUpgradePopup();
        };
        popup.NoEvent += act;
        popup.YesEvent += act;
        }
    }

    private void OpenNoDiamondsPopup()
    {
        this.Close();
        BasePopup popup = GuiController.Instance.OpenNoDiamondsPopup();
        Action act = () => 
        {
            GuiController.Instance.OpenUpgradePopup();
        };
        // Only NoEvent reopens the upgrade popup here, unlike the no-coins case, where both
        // answers do.
        popup.NoEvent += act;
    }
    #endregion
}
