/*
 * Runs the main loop of a cat-merging game. Init subscribes to the cat, capsule, store and GUI
 * events, and every TimeController update tick pays coins per second, spawns a capsule when the
 * capsule timer ends and region 0 has room, and fires the periodic magnet. Start shows the first
 * region, recreates the capsule and magnet timers, makes capsules for the time spent away and
 * credits offline coins through GameContinue. A region switch runs in two halves driven by GUI
 * events: objects are hidden first, and the new region is shown when the transition ends. The game
 * reads as paused until the DragMerge tutorial scenario is passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


public class GameController : MonoBehaviour {

    [Header("Game Options:")]
    [SerializeField]
    private bool canCapsuleDecrementTime;
    public bool CanCapsuleDecrementTime { get { return canCapsuleDecrementTime; } }
    [SerializeField]
    private bool animateCPSChanging;
    public bool AnimateCPSChanging { get { return animateCPSChanging; } }
    [SerializeField]
    private bool showSmallRocketsAtSecondWorld;
    /// <summary>
    /// True only when the option is on and region 1 is opened; with the option off it is false
    /// whatever the progress.
    /// </summary>
    public bool ShowSmallRockets
    {
        get
        {
            if (showSmallRocketsAtSecondWorld == false) { return false; }
            else
            {
                if (PlayerData.PlayerProgressData.IsRegionOpened(1) == true) { return true; }
                else { return false; }
            }
        }
    }
    [SerializeField]
    private bool hidePlanetsPanelAtFirstWorld;
    /// <summary>
    /// The option has the opposite sense: when it is off the panel always shows, and when it is on
    /// the panel stays hidden until region 1 is opened.
    /// </summary>
    public bool ShowPlanetsPanel
    {
        get
        {
            if (hidePlanetsPanelAtFirstWorld == false) { return true; }
            else
            {
                if (PlayerData.PlayerProgressData.IsRegionOpened(1) == true) { return true; }
                else { return false; }
            }
        }
    }

    [Space]
    [Header("Objects:")]
    public MainGameWindow mainGameWindow;
    [SerializeField]
    private HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    private ButtonInLaboratory wikiButton;
    [SerializeField]
    private RegionButtonsController regionButtonsController;
    [SerializeField]
    private CapsuleController capsuleController;
    public CapsuleController CapsuleController { get { return capsuleController; } }
    [SerializeField]
    private DoubleCoinsInfoTimer doubleCoinsInfoTimer;
    [SerializeField]
    private PeriodicMagnetController periodicMagnetController;
    [SerializeField]
    private CatController catController;
    public CatController CatController { get { return catController; } }


    /// <summary>
    /// Countdown in seconds to the next coins-per-second payout; Start sets it to 1 and each payout
    /// resets it to 1.
    /// </summary>
    private float addCoinsPerSecondTime;
    /// <summary>
    /// Until DragMerge is passed the getter returns true and the setter ignores writes, so a pause
    /// set during the tutorial is lost. After that the stored flag is used, which starts as false.
    /// </summary>
    public bool IsGamePaused
    {
        get
        {
            if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge) == false)
            {
                return true;
            }
            return isGamePaused;
        }
        set
        {
            if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge) == true)
            {
                isGamePaused = value;
            }
        }
    }
    private bool isGamePaused;
    /// <summary>
    /// True between StartChangeRegionHandler and CompliteProcessOfChangingRegion; while it is set,
    /// new capsules are stored but not sent to the scene.
    /// </summary>
    private bool isChangingRegion;
    private List<CatItem> catsItemToMerge;
    private List<Cat> catsToMerge;
    private ITimeController timeController;
    public GuiController guiController;

    [SerializeField]
    SmartHintController smartHintController;
    public SmartHintController SmartHintController
    {
        get
        {
            return smartHintController;
        }
    }

    /// <summary>
    /// One-shot flag: ShowCatAtRegion passes it for the first cat it shows and then clears it, so
    /// it stays set if the region has no cats.
    /// </summary>
    private bool isNeedLandingDemonstrate = false;
    public void SetCatLandingOperation()
    {
        isNeedLandingDemonstrate = true;
    }
    public bool GetCatLandingOperation()
    {
        return isNeedLandingDemonstrate;
    }

    public static GameController Instance;

    public event Action MagnetUsageFinishedEvent;
    public event Action ChangeRegionFinishedEvent;
    public event Action ClickOnCapsuleEvent;

    [SerializeField]
    private GameObject catsContainer;

    public void ReCalculateCPS()
    {
        CalculateCoinsPerSecond();
    }

    /// <summary>
    /// The subsystems are initialised before their events are subscribed, and coins per second are
    /// computed once so the first payout already has a value. The lambda handlers are anonymous, so
    /// nothing here can unsubscribe them.
    /// </summary>
    public void Init() {

        Instance = this;
        catController.Init();
        catController.CreatedNewCatEvent += CalculateCoinsPerSecond;
        capsuleController.Init();
        capsuleController.CapsuleOpenedEvent += CreateCatFromCapsule;
        CalculateCoinsPerSecond();
        StoreController.Instance.BuyCompliteEvent += PurchaseCompliteHandler;
        GuiController.Instance.StartChangeRegionEvent += (int newRegion) => StartChangeRegionHandler(newRegion);
        GuiController.Instance.EndChangeRegionEvent += CompliteProcessOfChangingRegion;
        GuiController.Instance.StartRestartGameEvent += RestartGame;
        CatController.CatsMergedEvent += (int empty) => { CheckUpgradeShopElemOpeningPossibility(); };
    }

    private List<TypeImprovement> openedToShowImprovements = new List<TypeImprovement>();
    /// <summary>
    /// Returns the list itself, so callers see and can change the live contents.
    /// </summary>
    public List<TypeImprovement> GetListImprovementsToShow()
    {
        return openedToShowImprovements;
    }
    public int ImprovementsToShowCount()
    {
        return openedToShowImprovements.Count;
    }

    /// <summary>
    /// Unlock thresholds on the opened-cat count: more than 4 opens CreatingCapsuleTime, more than
    /// 5 AutoCollectCoins, more than 6 ChanceToGetHigherCatLevel and more than 7 StartCatLevel.
    /// With 6 opened cats only the first two are unlocked. It runs after every merge, so elements
    /// that are already opened are set again.
    /// </summary>
    public void CheckUpgradeShopElemOpeningPossibility()
    {
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() > 4)
        {
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.CreatingCapsuleTime);
        }
        if(PlayerData.PlayerProgressData.GetCountOpenedCats() > 5)
        {
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.AutoCollectCoins);
        }
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() > 6)
        {
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.ChanceToGetHigherCatLevel);
        }
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() > 7)
        {
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.StartCatLevel);
        }
    }

    TimerObject capsuleTimer;
    TimerObject useMagnetTimer;

    /// <summary>
    /// Keeps a single capsule timer by destroying any existing one before creating a new one. Its
    /// length is 10 minus the CreatingCapsuleTime level, so level 3 gives 7.
    /// </summary>
    private void CalculateNewTimeTillCreateCapsule() {

        TimerObject capsuleTimer = TimeController.Instance.GetTimer(TypeTimer.CreateCapsuleTimer);
        if (capsuleTimer != null) {
            TimeController.Instance.DestroyTimer(capsuleTimer);
        }
        TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.CreateCapsuleTimer, 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level);
    }

    private void CalculateNewTimeTillUseMagnet() {

        // With UseMagnetTime at level 0 no timer is created and any existing one is left as it is.
        // Otherwise the length is 10 minus the level.
        if (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0) {
            TimerObject useMagnetTimer = TimeController.Instance.GetTimer(TypeTimer.UseMagnetTimer);
            if (useMagnetTimer != null) {
                TimeController.Instance.DestroyTimer(useMagnetTimer);
            }
            TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.UseMagnetTimer, 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level);
        }
    }

    /// <summary>
    /// Restarts the magnet countdown and then re-initialises its progress bar so the bar matches
    /// the new timer.
    /// </summary>
    public void UseMagnetTimerDriver() {
        CalculateNewTimeTillUseMagnet();
        mainGameWindow.GetMagnetProgress.Init();
    }

    /// <summary>
    /// Region 0 is shown first, so stored capsules are on screen before the timers start and
    /// offline capsules are added. GameContinue gets false because CreateCapsulesOnStart has
    /// already run.
    /// </summary>
    void Start() {
        regionButtonsController.SetButtonsVisibility(false);

        PlayerData.PlayerStatisticData.NewSession();
        // Coin spending goes to the session coin total. Every other money type is counted as
        // diamonds, in both the session total and the whole-game total.
        PlayerData.PlayerResourcesData.RemoveMoneyEvent += (value, typeMoney) => {

            if (typeMoney == TypeMoney.Coin)
            {
                PlayerData.PlayerStatisticData.SpendedCoins += (ulong)value;
            }
            else
            {
                PlayerData.PlayerStatisticData.SpendedDiamond += (ulong)value;
                PlayerData.PlayerStatisticData.SpentDiamondForAllGame += (ulong)value;
            }
        };

        SetActiveRegion(0);
        CalculateNewTimeTillCreateCapsule();
        CalculateNewTimeTillUseMagnet();
        addCoinsPerSecondTime = 1f;

        CreateCapsulesOnStart();

        // Offline earnings and ads start here only when the tutorial allows normal play or ads are
        // removed; the offline capsules are already made.
        if (TutorialController.Instance.CanStartNormalGame() || AdUtils.getIsRemoveAd()) {
            GameContinue(false);
        }
        if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge) && ShowPlanetsPanel)
        {
            regionButtonsController.SetButtonsVisibility(true);
        }

        // Until X2Enable is passed, the double-coins timer is mirrored horizontally by negating
        // its anchored x.
        if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.X2Enable) == false)
        {
            var pos = doubleCoinsInfoTimer.GetComponent<RectTransform>().anchoredPosition;
            pos.x *= -1;
            doubleCoinsInfoTimer.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        // The tick handler is hooked up last, after the timers it reads have been created.
        TimeController.Instance.OnUpdateEvent += OnUpdateTimeController;
    }

    private void ShowPlanetsButtons() {
        if (ShowPlanetsPanel) {
            regionButtonsController.SetButtonsVisibility(true);
        }
    }

    /// <summary>
    /// With no room for a capsule and the player in another region, the click only scrolls back to
    /// screen 0. Otherwise, when the option allows and the game is not paused, it takes one second
    /// off the capsule timer and shows the minus-second effect. It then runs a tick at once, so a
    /// timer that has just finished spawns its capsule immediately.
    /// </summary>
    public void CapsuleClickHandler()
    {
        if (CanCreateCapsule() == false && PlayerData.ActualRegion != 0)
        {
            horizontalScrollSnap.GoToScreen(0);
        }
        else
        {
            // While the game reads as paused the timer stands still and is not cached yet.
            if(canCapsuleDecrementTime == false || IsGamePaused)
            {
                return;
            }

            // Uses the timer cached by the most recent OnUpdateTimeController.
            capsuleTimer.DecrementSecond();

            MinusSecondObjectsPool.Activate();

            OnUpdateTimeController();
            ClickOnCapsuleEvent();
        }
    }

    /// <summary>
    /// The coin payout comes before the pause check, so coins keep flowing while the game is
    /// paused, including during the tutorial. The capsule bar shows full when region 0 has no room.
    /// </summary>
    void OnUpdateTimeController(){        
        CheckTimeTillAddCoinsPerSecond();
        if (IsGamePaused == true)
        {
            return;
        }
        timeController = TimeController.Instance;
        guiController = GuiController.Instance;
        bool canCreateCapsule = CanCreateCapsule();

        guiController.MainGameWindow.GetCapsuleProgress.SetFullImage(canCreateCapsule == false);

        capsuleTimer = timeController.GetTimer(TypeTimer.CreateCapsuleTimer);
        guiController.MainGameWindow.GetCapsuleProgress.SetFillAmmount(capsuleTimer);        

        // A capsule spawns only when the timer is running, done and there is room; the timer is
        // then recreated for the next interval.
        if (capsuleTimer.IsPause == false && capsuleTimer.IsDone == true) {
            if (canCreateCapsule)
            {
                CreateNewCapsule();
                Debug.Log("mydebug: gamecontroller onUpdateTimecontroller");
                CalculateNewTimeTillCreateCapsule();
            }
        }
        // Keeps the capsule timer paused while region 0 is full, so it does not run down, and lets
        // it run again once a slot frees up.
        capsuleTimer.SetPause(canCreateCapsule == false, timeController.GetCurrentTime());

        // The level is checked too, since a game restart sets it back to 0 but leaves the timer.
        useMagnetTimer = timeController.GetTimer(TypeTimer.UseMagnetTimer);
        // On completion the bar is marked complete and a merge pair is picked from the active
        // cats. The magnet starts only if a pair is found, but the timer restarts either way.
        if (useMagnetTimer != null && PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0 && periodicMagnetController.GetMagnetActivatingState() == false)
        {
            guiController.MainGameWindow.GetMagnetProgress.SetFillAmmount(useMagnetTimer);
            if (useMagnetTimer.IsPause == false && useMagnetTimer.IsDone == true)
            {
                guiController.MainGameWindow.GetMagnetProgress.SetComplete();
                if (periodicMagnetController.SetMergingPairFromActiveCats(catController.GetAllActiveCats()))
                {
                    periodicMagnetController.StartMagnetProcess();
                }
                CalculateNewTimeTillUseMagnet();
            }
        }
    }
    /// <summary>
    /// Makes the capsules that would have spawned while the player was away, but only once at least
    /// one task scenario is passed. Example: 95 s away at level 2 gives an interval of 8 and 11
    /// capsules, capped by the free slots in region 0. A clock that reads less than a minute behind
    /// the save still passes the minutes check; its negative seconds are then clamped to 0
    /// capsules.
    /// </summary>
    private void CreateCapsulesOnStart()
    {
        if (PlayerData.PlayerProgressData.GetCountPassedTaskScenarios() < 1)
        {
            return;
        }

        TimeSpan timeAway = DateTime.Now - PlayerData.GetTimeOfLastSave;
        int minutesAway = (int)timeAway.TotalMinutes;
        if (minutesAway < 0){
            return;
        }
        int totalSec = (int)timeAway.TotalSeconds;
        int capsuleInterval = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level;
        int countNeedToCreateCapsule = totalSec / capsuleInterval;
        int count = PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0);
        countNeedToCreateCapsule = Mathf.Clamp(countNeedToCreateCapsule, 0, Constants.MaxNumberOfObjectsInRegion - count);
        for (int i = 0; i < countNeedToCreateCapsule; i++)
        {
            CreateNewCapsule();
            Debug.Log("mydebug: gaecontroller createcapsule on start");
        }
    }
    /// <summary>
    /// Ads are loaded before the pause check, so they load even when no offline reward is given.
    /// When the game reads as paused, which includes the whole tutorial, nothing is credited.
    /// </summary>
    public void GameContinue(bool createCapsules = true) {
        if (!AdUtils.getIsRemoveAd())
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        if (!AdUtils.getIsRemoveAd())
            AdUtils.loadRewardVideoAd();

        if (IsGamePaused)
		{
            return;
        }

        if (createCapsules)
            CreateCapsulesOnStart();

        TimeSpan timeAway = DateTime.Now - PlayerData.GetTimeOfLastSave;
        int minutesAway = (int)timeAway.TotalMinutes;
        if (minutesAway < 0) {
            return;
        }

        // Offline coins are earned for at most 2 hours plus half an hour per AutoCollectCoins
        // level; level 2 gives 180 minutes. Any longer absence is capped to that.
        float offlineCoinsMinutes = ((PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level * 0.5f + 2 /* Cause starting time is 2 hours */ ) * 60);
        TimeSpan timeOfflineCoins = new TimeSpan(0, (int)offlineCoinsMinutes, 0);
        bool isTotalTimeMore = (timeOfflineCoins.TotalSeconds - timeAway.TotalSeconds) <= 0;
        if (isTotalTimeMore)
        {
            timeAway = timeOfflineCoins;
        }

        double totalTime = 0;

        TimerObject doubleCoinsTimer = TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer);

        // If the saved double-coins timer would have run out during the absence, only its
        // remaining seconds are doubled and the timer is destroyed. Otherwise the whole absence is
        // doubled and the timer's progress is moved forward by the away time.
        if (doubleCoinsTimer != null)
        {
            TimeSpan timeLeft = TimeController.Instance.GetTimeLeft(doubleCoinsTimer, TimeController.GetTimeLastSave());

            isTotalTimeMore = (timeLeft.TotalSeconds - timeAway.TotalSeconds) <= 0;
            if (isTotalTimeMore)
            {
                Debug.Log("timerDoubleCoins deleted");
                totalTime = timeLeft.TotalSeconds;
                TimeController.Instance.DestroyTimer(doubleCoinsTimer);
            }
            else
            {
                totalTime = timeAway.TotalSeconds;
                double timeAddedProgress = Constants.DoubleCoinsTime - timeLeft.TotalSeconds;
                doubleCoinsTimer.SetCurrentProgress((float)(totalTime + timeAddedProgress) / Constants.DoubleCoinsTime, TimeController.Instance.GetCurrentTime());
            }
        }

        int countSecondsUntilDoubleCoinsTimerEnded = Mathf.FloorToInt((float)totalTime);
        timeAway = timeAway.Subtract(new TimeSpan(0, 0, countSecondsUntilDoubleCoinsTimerEnded));

        // Doubled seconds earn twice the rate and the rest earn the normal rate. Example: 600 s
        // away, 200 s left on the double timer, 5 coins per second: 200*5*2 + 400*5 = 4000.
        double coinOffline = countSecondsUntilDoubleCoinsTimerEnded * PlayerData.PlayerResourcesData.CoinsPerSecond * 2 + timeAway.TotalSeconds * PlayerData.PlayerResourcesData.CoinsPerSecond;

        // After a long absence with ads on, the amount is handed to the collect popup instead of
        // being added here. The magnet timer stays paused until the popup's callback runs.
        if (minutesAway >= Constants.StartCollectPopupTime && !AdUtils.getIsRemoveAd()) {
            GuiController.Instance.OpenStartCollectPopup(coinOffline, ()=> {
                SetPauseGame(false);
            });
            SetPauseGame(true);

            return;
        }
        PlayerData.PlayerResourcesData.AddMoney(coinOffline, TypeMoney.Coin, true);
        SetPauseGame(false);
    }

    /// <summary>
    /// Only pauses or resumes the magnet timer; IsGamePaused is not changed.
    /// </summary>
    public void SetPauseGame(bool value)
    {
        SetPauseMagnet(value);
    }
    public void SetPauseMagnet(bool value) 
    {

        ITimeController timeController = TimeController.Instance;
        TimerObject useMagnetTimer = timeController.GetTimer(TypeTimer.UseMagnetTimer);
        if (useMagnetTimer != null)
        {
            useMagnetTimer.SetPause(value, timeController.GetCurrentTime());
        }
    }
    /// <summary>
    /// Calls the diamond generator 30 times, then clears all cats and capsules, sets coins per
    /// second to 0, asks to remove double.MaxValue coins, adds 30 diamonds and clears progress. It
    /// then adds a level to the current universe, recomputes coins per second and deactivates every
    /// child of the cats parent.
    /// </summary>
    void RestartGame() {

        using (CatMoneyGeneratorLogic catMoney = new CatMoneyGeneratorLogic(null))
        {
            for (int i = 0; i < 30; i++)
            {
                catMoney.GenerateDiamond(CatsLifeZone.GetMinPointOfCatsLifeZone, CatsLifeZone.GetMaxPointOfCatsLifeZone, false);
            }
        }

        horizontalScrollSnap.GoToScreen(0);
        PlayerData.PlayerResourcesData.RemoveAllCatsAndCapsules();
        PlayerData.PlayerResourcesData.CoinsPerSecond = 0;
        PlayerData.PlayerResourcesData.RemoveMoney(double.MaxValue, TypeMoney.Coin, true, true);
        PlayerData.PlayerResourcesData.AddMoney(30, TypeMoney.Diamond, true);
        PlayerData.PlayerProgressData.ClearProgress();
        PlayerData.PlayerProgressData.AddLevelToUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        CalculateCoinsPerSecond();
        int countCats = catController.GetCatsParent().transform.childCount;
        for (int i = 0; i < countCats; i++) {
            catController.GetCatsParent().transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The purchase is credited and saved before any popup opens. For diamonds, once more than one
    /// cat is opened, a count of 1 opens the free-diamond popup. A count of 2 shows the safe's
    /// diamond count instead of 2, and any other count shows the count itself.
    /// </summary>
    void PurchaseCompliteHandler(int count, TypeMoney typeMoney) {
        PlayerData.PlayerResourcesData.AddMoney(count, typeMoney, true);
        PlayerData.Save();
        GuiController.Instance.MainGameWindow.RefreshAttentions();

        if(typeMoney == TypeMoney.Diamond && PlayerData.PlayerProgressData.GetCountOpenedCats() > 1) {
            if (count == 1) {
                GuiController.Instance.OpenFreeDiamondPopup();
            } else if (count == 2) {
                int safeCounter = GuiController.Instance.MainGameWindow.SafeController.SafeDiamonds;
                GuiController.Instance.OpenTakeDiamondGoods(safeCounter, typeMoney);
            } else {
                GuiController.Instance.OpenTakeDiamondGoods(count, typeMoney);
            }
        }
    }

    /// <summary>
    /// Frame time is subtracted from the countdown. The reset goes back to a full second without
    /// carrying over the overshoot, so at most one payout happens per call.
    /// </summary>
    void CheckTimeTillAddCoinsPerSecond() {
        addCoinsPerSecondTime -= Time.deltaTime;
        if (addCoinsPerSecondTime <= 0) {
            PlayerData.PlayerResourcesData.AddMoney(PlayerData.PlayerResourcesData.CoinsPerSecond, TypeMoney.Coin, true);
            GuiController.Instance.MainGameWindow.RefreshAttentions();
            addCoinsPerSecondTime = 1;
        }
    }

    /// <summary>
    /// Adds up the owned count times CoinPerSecond for each cat id in the current universe. The
    /// last entry is the exception: it is multiplied by the number of opened cats in region 4.
    /// Example: three id-0 cats at 2 and one id-1 cat at 5 give 11, plus that last term.
    /// </summary>
    void CalculateCoinsPerSecond() {
        float newCpsValue = 0;
        CatDBItem[] catsInfo = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        for(int i = 0; i < catsInfo.Length; i++) {
            if(i != catsInfo.Length - 1) {
                newCpsValue += PlayerData.PlayerResourcesData.GetCountCatsById(i) * catsInfo[i].CoinPerSecond;
            } else {
                newCpsValue += (PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4)) * catsInfo[i].CoinPerSecond;
            }
        }
        PlayerData.PlayerResourcesData.CoinsPerSecond = newCpsValue;
    }

    bool CanCreateCapsule() {
        bool result = true;
        // Capsules and region 0 cats share one limit; there is room only while their sum is below
        // the maximum.
        result &= PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) < Constants.MaxNumberOfObjectsInRegion;
        return result;
    }

    List<CatItem> CanUseMagnet()
    {
        List<CatItem> catsItemToMerge = mainGameWindow.TryApplyMagnet();
        Debug.Log(catsItemToMerge);
        return catsItemToMerge;
    }

    /// <summary>
    /// The capsule is always stored. It is sent to the scene with the animated flag only when
    /// region 0 is active and no switch is running; otherwise it appears the next time
    /// LoadCreatedCapsules runs.
    /// </summary>
    [ContextMenu("Capsule")]
    public void CreateNewCapsule() {
        CapsuleItem capsule = new CapsuleItem() { Index = PlayerData.PlayerProgressData.GetNextIndexCapsule, Position = (Vector3)CatsLifeZone.GetRandomVector2 };
        PlayerData.PlayerResourcesData.AddNewCapsule(capsule);
        if (PlayerData.ActualRegion == 0 && isChangingRegion == false) {
            capsuleController.SendCapsule(capsule.Index, capsule.Position, true);
        }
    }

    /// <summary>
    /// Same as CreateNewCapsule, but it is sent with the animated flag off.
    /// </summary>
    public void CreateNewStaticCapsule(){
        CapsuleItem capsule = new CapsuleItem() { Index = PlayerData.PlayerProgressData.GetNextIndexCapsule, Position = (Vector3)CatsLifeZone.GetRandomVector2 };
        PlayerData.PlayerResourcesData.AddNewCapsule(capsule);
        if (PlayerData.ActualRegion == 0 && isChangingRegion == false) {
            capsuleController.SendCapsule(capsule.Index, capsule.Position, false);
        }
    }
    /// <summary>
    /// Each capsule without a saved position gets a random one before it is sent. Its stored entry
    /// is then removed by index and the copy is added again, so the new position is saved.
    /// </summary>
    void LoadCreatedCapsules() {
        List<CapsuleItem> needToDestroyCapsules = new List<CapsuleItem>();
        foreach(CapsuleItem tempCapsule in PlayerData.PlayerResourcesData.GetCapsulesArray()) {
            CapsuleItem capsule = tempCapsule;
            bool hasNoPosition = (capsule.Position == null);
            Vector3 pos = hasNoPosition ? CatsLifeZone.GetRandomVector2 : (Vector3)capsule.Position;
            capsule.Position = pos;
            if (hasNoPosition) {
                needToDestroyCapsules.Add(capsule);
            }
                
            capsuleController.SendCapsule(capsule.Index, capsule.Position, false);
        }
        for (int i = 0; i < needToDestroyCapsules.Count; i++) {
            PlayerData.PlayerResourcesData.GetCapsule(needToDestroyCapsules[i].Index, true);
            PlayerData.PlayerResourcesData.AddNewCapsule(needToDestroyCapsules[i]);
        }
    }

    /// <summary>
    /// Removes the capsule's entry by index; if nothing comes back, no cat is made. The new cat's
    /// id equals the StartCatLevel level, so level 0 makes id 0 at the capsule's position.
    /// </summary>
    void CreateCatFromCapsule(Capsule capsule) {
        CapsuleItem capsuleItem = PlayerData.PlayerResourcesData.GetCapsule(capsule.GetIndexCapsule, true);
        if (capsuleItem.Equals(default(CapsuleItem))) {
            return;
        }
        int idNewCat = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel).Level;
        CreateCat(idNewCat, capsule.transform.position, false);
    }

    /// <summary>
    /// IsShowedLight stores the inverse of willShowLight, and the region comes from the cat
    /// database. The cat is saved even when it is not shown.
    /// </summary>
    public void CreateCat(int idNewCat, Vector3 position, bool willShowLight, bool willShowCat = true) {
        CatItem newCatItem = new CatItem {
            Id = idNewCat,
            IdRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat).IdRegion,
            Position = position,
            IsShowedLight = !willShowLight
    };
        PlayerData.PlayerResourcesData.AddNewCat(newCatItem);
        if (willShowCat) {
            catController.ShowCat(newCatItem, false, false, false);
        }
    }

    public void RefresHatsOfCats() {
        catController.RefreshHatsForActiveCats();
    }

    public void StartShowLightings() {
        catController.StartLightingActiveCats();
    }
    /// <summary>
    /// Blocks the main canvas and hides the cats. Capsules are hidden only when ActualRegion is 0.
    /// </summary>
    void StartChangeRegionHandler(int idNewRegion) {

        GuiController.Instance.SetBlockOfMainCanvas(true, false);

        isChangingRegion = true;
        catController.HideAllCat(0.1f);
        if (PlayerData.ActualRegion == 0) {
            capsuleController.HideCapsules(0.2f);
        }
        ShowPlanetsButtons();
    }
    /// <summary>
    /// It calls when initialize scene and when player swipes to new region
    /// </summary>
    void SetActiveRegion(int idNewRegion) {
        ShowCatAtRegion(idNewRegion);
        if (idNewRegion == 0) {
            LoadCreatedCapsules();
        }
        StartShowLightings();
    }
    /// <summary>
    /// The flag is cleared before the region is shown, so capsules made during the switch appear in
    /// the next load. Both canvases are then unblocked and listeners are notified.
    /// </summary>
    void CompliteProcessOfChangingRegion() {
        isChangingRegion = false;
        SetActiveRegion(PlayerData.ActualRegion);
        GuiController.Instance.MainGameWindow.RefreshRegionButtons();
        GuiController.Instance.SetBlockOfMainCanvas(false, true);
        GuiController.Instance.SetBlockOfPopupCanvas(false);
        if (ChangeRegionFinishedEvent != null) {
            ChangeRegionFinishedEvent();
        }
    }
    /// <summary>
    /// A cat without a position gets the zone centre if it is the last cat of the universe, or a
    /// random point otherwise, and is then shown.
    /// </summary>
    void ShowCatAtRegion(int region) {
        foreach (CatItem catItem in PlayerData.PlayerResourcesData.GetCatsInRegion(region)) {
            if (catItem.Position == null) {
                bool isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, catItem.Id));
                catItem.Position = (Vector3)((!isLastCatInUniverse) ? CatsLifeZone.GetRandomVector2 : CatsLifeZone.GetCenterOfZone);
            }
            catController.ShowCat(catItem, false, false, isNeedLandingDemonstrate);
            if(isNeedLandingDemonstrate) isNeedLandingDemonstrate = false;
        }
    }

    /// <summary>
    /// Deactivates every cat and shows the current region again, reloading the capsules when it is
    /// region 0.
    /// </summary>
    public void RefreshCats()
    {
        catController.DeactivateAllCats();
        SetActiveRegion(PlayerData.ActualRegion);
    }
}
