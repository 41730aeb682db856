/*
 * Wires the scene's controllers and object pools together at startup and ties player saving and
 * resume handling to app focus and pause events. Awake switches off multi-touch, then calls Init
 * on every serialized pool and controller in a fixed order. Saving on focus loss or pause is gated
 * by canSave. On resume, unless a tutorial is running, the clock is resynchronised, the game is
 * continued and pending local notifications are cancelled.
 */
using UnityEngine;

public class MainGameController : MonoBehaviour
{
    [SerializeField]
    private GuiController guiController;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private TestOnMobileController testOnMobileController;
    [SerializeField]
    MoneyObjectsPool moneyObjectsPool;
    [SerializeField]
    MergeCloudObjectsPool mergeCloudObjectPool;
    [SerializeField]
    SparkObjectPool sparkObjectPool;
    [SerializeField]
    SmallRocketObjectsPool smallRocketObjectsPool;
    [SerializeField]
    AnimatingCpsObjectsPool animatingCpsObjectsPool;
    [SerializeField]
    MinusSecondObjectsPool minusSecondObjectsPool;
    [SerializeField]
    TutorialController tutorialController;
    [SerializeField]
    private OfferPurchasesController offerPurchasesController;
    [SerializeField]
    private TaskController taskController;
    [SerializeField]
    private ComboTapController comboTapController;
    [SerializeField]
    private BonusEvolveController bonusEvolveController;
    [SerializeField]
    private SafeController safeController;
    [SerializeField]
    private BonusCatController bonusCatController;
    [SerializeField]
    private X2WindowController X2WindowController;

    /// <summary>
    /// Saving is allowed only once the DragMerge tutorial scenario is passed, so no progress is
    /// written before then.
    /// </summary>
    private bool canSave
    {
        get { return PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge); }
    }

    void Awake()
    {

        // With multi-touch off, Unity reports only one touch at a time to everything initialised
        // below.
        Input.multiTouchEnabled = false;
        moneyObjectsPool.Init();
        mergeCloudObjectPool.Init();
        tutorialController.Init();
        guiController.Init();
        gameController.Init();
        testOnMobileController.Init();
        sparkObjectPool.Init();
        smallRocketObjectsPool.Init();
        animatingCpsObjectsPool.Init();
        minusSecondObjectsPool.Init();
        offerPurchasesController.Init();
        taskController.Init();
        comboTapController.Init();
        bonusEvolveController.Init();
        safeController.Init();
        bonusCatController.Init();
        X2WindowController.Init();
    }

    public void OnApplicationFocus(bool focus)
    {
        // Losing focus saves here, and pausing saves again in OnApplicationPause, so one
        // backgrounding can save twice.
        if (!focus && canSave)
            PlayerData.Save();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause && canSave)
            PlayerData.Save();

        // While a tutorial is active, resume handling is skipped, but the save above has already
        // run.
        if (TutorialController.Instance.IsTutorialActive())
            return;

        if (!pause)
        {
            // The time is synchronised before GameContinue, so the continued game works from the
            // fresh time.
            SynchronizedTime.SynchTimeRightNow();
            gameController.GameContinue();

            try
            {
                // This removes the reminders that NotifacationController schedules when focus is
                // lost. Any exception from the notification calls is swallowed so resume still
                // completes.
                LocalNotification.CancelAllNotifications();
                LocalNotification.CancelNotification(0);
            }
            catch
            {
            }
        }
    }

    void Update()
    {

        // On Android, Unity maps the hardware back button to KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("back buttone clicked: " + gameObject.name);
            AdUtils.quitGame();
        }

    }

    void quitgamesuccess(string succ)
    {

        Application.Quit();

    }

}
