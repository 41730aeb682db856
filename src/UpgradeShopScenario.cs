using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows the upgrade button, which LaboratoryPanel hides until this lesson is passed, once the
/// first upgrade row is unlocked (more than 4 opened cats), and leads to a first upgrade: the hand
/// taps the button and, while the shop is open (the hand hides over popups), the buy button of its
/// first row pulses. The first upgrade bought passes it.
/// </summary>
public class UpgradeShopScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private ButtonInLaboratory upgradeButton;
    /// <summary>
    /// Where GuiController opens its popups, to find the open shop.
    /// </summary>
    [SerializeField]
    private Transform popupParent;

    private int startingCatId = 5;
    private Transform buyButton;

    public override int StartingCatId
    {
        get { return startingCatId; }
    }

    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get { return TypeTutorialScenario.UpgradeShop; }
    }

    public override void StartScenario()
    {
        tutorialHand.isUsingForTutorial = true;
        upgradeButton.gameObject.SetActive(true);
        tutorialHand.transform.position = upgradeButton.transform.position;
        tutorialHand.Clicking(-1);
        BasePopup.CountPopupsChangedEvent += PopupsChanged;
        UpgradeShopPopup.UpgradeBought += UpgradeBought;
    }

    private void PopupsChanged(int countPopups)
    {
        UpgradeShopPopup shop = popupParent.GetComponentInChildren<UpgradeShopPopup>();
        if (shop == null || buyButton == shop.GetBuyForCoinsButtonInTheFirstElement().transform)
        {
            return;
        }
        buyButton = shop.GetBuyForCoinsButtonInTheFirstElement().transform;
        buyButton.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void UpgradeBought()
    {
        BasePopup.CountPopupsChangedEvent -= PopupsChanged;
        UpgradeShopPopup.UpgradeBought -= UpgradeBought;
        buyButton.DOKill();
        buyButton.localScale = Vector3.one;
        tutorialHand.StopCurrentAction();
        tutorialHand.gameObject.SetActive(false);
        tutorialHand.isUsingForTutorial = false;
        DelayFinishScenario();
    }
}
