/*
 * Runs a tutorial step around the best-buy button. When the button is hidden, it grants 3000 coins
 * and shows a hint and a highlight. Two seconds later it reveals the glowing button and starts
 * counting cat merges. After enough merges it turns off the glow and the hand flag and ends
 * through the delayed finish.
 */
using DG.Tweening;
using UnityEngine;

public class BestBuyScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private BestBuy BestBuyButton;
    private int count = 0;
    private int startingCatId = 6;
    public override int StartingCatId
    {
        get
        {
            return startingCatId;
        }
    }

    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get
        {
            return TypeTutorialScenario.None;
        }
    }

    public override void StartScenario()
    {
        // If the button is already active, nothing here runs and no merge counting starts.
        if (BestBuyButton.gameObject.activeSelf == false)
        {
            PlayerData.PlayerResourcesData.AddMoney(3000, TypeMoney.Coin);
            StartTextHint(1.0f, HintWindowType.bottomButtons);
            HintModule.SetHighlightOnButton(ButtonType.BestBuy, true);
            TweenCallback ShowBestBuyButton = () =>
            {
                BestBuyButton.gameObject.SetActive(true);
                BestBuyButton.GlowSetActive(true);
                CatController.CatsMergedEvent += this.CalculateMergedCats;
                tutorialHand.isUsingForTutorial = true;
            };
            DOVirtual.DelayedCall(2, ShowBestBuyButton);
        }
    }

    private void CalculateMergedCats(int empty)
    {
        count++;
        HideTextHint();
        // count reaches 9 on the ninth merge, so nine merges end the step; the hint is hidden from
        // the first merge on.
        if (count > 8)
        {
            DelayFinish();
        }
    }

    private void DelayFinish()
    {
        tutorialHand.isUsingForTutorial = false;
        BestBuyButton.GlowSetActive(false);
        CatController.CatsMergedEvent -= this.CalculateMergedCats;
        DelayFinishScenario();
    }
}
