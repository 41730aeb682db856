/*
 * Decides when to show a timed diamond offer and opens it once the player is ready. Init either
 * restores the offer button from an existing timer, or waits for the tutorial to finish and then
 * for the first cat merge. After the merge, the code waits until no popup is open, unsubscribes
 * its triggers and starts the offer. Starting it creates a paused timer, opens the offer window
 * and plays a sound. StopOfferPurchase hides the button, destroys the timer and saves.
 */
using UnityEngine;

public class OfferPurchasesController : MonoBehaviour
{
    private const int RequiredCountOfSpentDiamond = 0;

    [SerializeField]
    private SoundName firstOpenOfferPurchaseSound;

    public void Init()
    {
        // When PlayerData.Root is set, the offer button is hidden and nothing else is tracked.
        if (PlayerData.Root)
        {
            GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
            return;
        }

        // Init also serves as the tutorial-finished handler, so it unsubscribes itself before
        // deciding again whether to stay subscribed.
        TutorialController.TutorialScenarioFinishedEvent -= Init;

        TimerObject timerObject = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);
        if (timerObject != null)
        {
            // An existing timer means the offer was already started; the button stays visible only
            // until the timer is done.
            GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(!timerObject.IsDone);
            if (!PlayerData.IsAdsActive)
                StopOfferPurchase();
            return;
        }

        // With no timer and ads inactive, nothing happens and no handler is subscribed.
        if (timerObject == null && PlayerData.IsAdsActive)
        {
            if (TutorialController.Instance.IsTutorialPass())
            {
                StartTrackingExtraConditions();
                return;
            }

            // Init is re-run when a tutorial scenario finishes, and reaches tracking only once the
            // tutorial counts as passed.
            TutorialController.TutorialScenarioFinishedEvent += Init;
        }
    }

    private void StartTrackingExtraConditions()
    {
        CatController.CatsMergedEvent += ChangedCountMergedCats;
    }

    private void ChangedCountMergedCats(int count)
    {
        // Any reported merge count of one or more triggers the check.
        if (count >= 1)
            CheckOpenedPopups();
    }

    private void ChangedCountPopupsHandler(int count)
    {
        // This is a one-shot handler: it removes itself, then re-checks, and the re-check
        // subscribes it again if popups are still open.
        BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
        CheckOpenedPopups();
    }

    private void CheckOpenedPopups()
    {
        if (BasePopup.GetCountPopups == 0)
        {
            // These unsubscriptions run once no popup is open, so the offer starts at most once
            // per tracking run.
            PlayerData.PlayerProgressData.OpenedNewCatEvent -= CheckOpenedPopups;
            GameController.Instance.MagnetUsageFinishedEvent -= CheckOpenedPopups;
            CatController.CatsMergedEvent -= ChangedCountMergedCats;

            if (PlayerData.IsAdsActive)
            {
                StartOfferPurchase();
            }
            else
            {
                StopOfferPurchase();
            }
        }
        else
        {
            // Removing before adding keeps exactly one subscription however many times the check
            // runs while popups are open.
            BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
            BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
        }
    }

    private void StartOfferPurchase()
    {
        // The call runs after 0.1 s, and the final true makes DOTween ignore Time.timeScale. The
        // popup count is checked again because a popup may have opened during the delay.
        DG.Tweening.DOVirtual.DelayedCall(0.1f,() =>
        {
            if (BasePopup.GetCountPopups == 0)
            {
                TimerObject timerObject = TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchase1000DiamondTimer, Constants.OfferTime);
                // The new timer is paused at the current time as soon as it is created.
                timerObject.SetPause(true, TimeController.Instance.GetCurrentTime());
                GuiController.Instance.OpenOfferPurchase();
                SoundController.Play2D(firstOpenOfferPurchaseSound);
            }
            else
            {
                BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
            }
        },true);
    }

    public static void StopOfferPurchase()
    {
        GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
        TimerObject timerObject = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);
        if (timerObject != null)
            TimeController.Instance.DestroyTimer(timerObject);
        // Saving right away keeps the removed timer and hidden button across restarts.
        PlayerData.Save();
    }
}
