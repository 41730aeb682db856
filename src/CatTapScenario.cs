/*
 * Teaches tapping cats. It shows a character hint, and two seconds later subscribes to cat clicks
 * and sends the hand to move to and click the highest-level cat. Five clicks unsubscribe, stop and
 * hide the hand, clear its tutorial flag, hide the hint and finish.
 */
using DG.Tweening;
using UnityEngine;

public class CatTapScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private CatController catController;
    [SerializeField]
    private CapsuleProgress capsuleProgress;
    private int clickCount = 0;
    private int startingCatId = 4;
    private int clickCCountMax = 5;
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
        StartTextHint(1.0f, HintWindowType.character);
        TweenCallback DelayStartTutorial = () =>
        {
            StartHandActivity();
        };
        DOVirtual.DelayedCall(2, DelayStartTutorial);
    }

    private void StartHandActivity()
    {
        // Clicks are counted from the serialized catController, while the hand's target is found
        // through GameController.Instance.CatController.
        catController.CatClickEvent += IncrementClickCount;
        // The highest-level cat is looked up once, at this moment.
        tutorialHand.StartMoveTotransformAndClicking(GameController.Instance.CatController.FindHighestLevelCat().transform);
        tutorialHand.isUsingForTutorial = true;
    }

    private void StopHandActivity()
    {
        tutorialHand.StopMoveTotransformAndClicking();
        tutorialHand.StopMove();
        tutorialHand.StopClicking();
        tutorialHand.gameObject.SetActive(false);
        tutorialHand.isUsingForTutorial = false;
    }

    private void IncrementClickCount()
    {
        clickCount++;
        // Five clicks are needed: clickCount 5 meets clickCCountMax 5.
        if (clickCount >= clickCCountMax)
        {
            Finish();
        }
    }

    private void Finish()
    {
        catController.CatClickEvent -= IncrementClickCount;
        StopHandActivity();
        HideTextHint();
        FinishScenario();
    }
}
