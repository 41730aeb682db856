/*
 * Teaches tapping the capsule progress. Activation always reports success and starts the scenario
 * two seconds later. It then either finishes at once when the capsule cannot decrement time, or
 * points the clicking hand at the capsule and counts capsule clicks. The third click unsubscribes,
 * stops and hides the hand, and finishes.
 */
using DG.Tweening;
using UnityEngine;

public class CapsuleProgressTapScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private Transform capsuleProgress;
    private int clickCount = 0;
    private int clickCCountMax = 3;

    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get
        {
            return TypeTutorialScenario.None;
        }
    }

    public override bool TryToActivateTutorialScenario()
    {
        TweenCallback DelayStart = () =>
        {
            StartScenario();
        };
        DOVirtual.DelayedCall(2, DelayStart);
        // Returns true before StartScenario has run, so the caller treats the scenario as active
        // during the two-second wait.
        return true;
    }

    public override void StartScenario()
    {
        if (GameController.Instance.CanCapsuleDecrementTime)
        {
            GameController.Instance.ClickOnCapsuleEvent += IncrementClickCount;
            StartHandActivity();
        }
        else
        {
            FinishScenario();
        }
    }

    private void StartHandActivity()
    {
        tutorialHand.Move(capsuleProgress.position, 0.3f);
        tutorialHand.Clicking(-1);
    }

    private void StopHandActivity()
    {
        tutorialHand.StopMoveTotransform();
        tutorialHand.StopMove();
        tutorialHand.StopClicking();
        tutorialHand.gameObject.SetActive(false);
    }

    private void IncrementClickCount()
    {
        clickCount++;
        // With clickCCountMax at 3, clicks one and two are only counted; the third calls Finish.
        if (clickCount >= clickCCountMax)
        {
            Finish();
        }
    }

    private void Finish()
    {
        GameController.Instance.ClickOnCapsuleEvent -= IncrementClickCount;
        StopHandActivity();
        FinishScenario();
    }
}
