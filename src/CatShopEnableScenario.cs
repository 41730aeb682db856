using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows the cat shop button, which LaboratoryPanel hides until this lesson is passed, and leads to
/// a first purchase: the hand taps the button and, while the shop is open (the hand hides over
/// popups), the coin button of its first row pulses. The first cat bought for coins passes it.
/// </summary>
public class CatShopEnableScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private ButtonInLaboratory catShopButton;
    /// <summary>
    /// Where GuiController opens its popups, to find the open shop.
    /// </summary>
    [SerializeField]
    private Transform popupParent;

    private int startingCatId = 3;
    private Transform buyButton;

    public override int StartingCatId
    {
        get { return startingCatId; }
    }

    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get { return TypeTutorialScenario.CatShopEnable; }
    }

    public override void StartScenario()
    {
        tutorialHand.isUsingForTutorial = true;
        catShopButton.gameObject.SetActive(true);
        tutorialHand.transform.position = catShopButton.transform.position;
        tutorialHand.Clicking(-1);
        BasePopup.CountPopupsChangedEvent += PopupsChanged;
        CatShopPopup.CatBought += CatBought;
    }

    private void PopupsChanged(int countPopups)
    {
        CatShopPopup shop = popupParent.GetComponentInChildren<CatShopPopup>();
        if (shop == null || buyButton == shop.GetBuyForCoinsButtonInTheFirstElement().transform)
        {
            return;
        }
        buyButton = shop.GetBuyForCoinsButtonInTheFirstElement().transform;
        buyButton.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void CatBought()
    {
        BasePopup.CountPopupsChangedEvent -= PopupsChanged;
        CatShopPopup.CatBought -= CatBought;
        buyButton.DOKill();
        buyButton.localScale = Vector3.one;
        tutorialHand.StopCurrentAction();
        tutorialHand.gameObject.SetActive(false);
        tutorialHand.isUsingForTutorial = false;
        DelayFinishScenario();
    }
}
