using System;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// Opens the popups and runs the region changes of the main screen. Each popup field holds an
/// inactive template; every open makes a copy under the popup canvas, because the popups build
/// their content in Init, and the copy is destroyed when it closes.
/// </summary>
public class GuiController : MonoBehaviour
{
    public static GuiController Instance { get; private set; }

    public event Action<int> StartChangeRegionEvent;
    public event Action EndChangeRegionEvent;
    public event Action StartRestartGameEvent;

    [SerializeField]
    private MainGameWindow mainGameWindow;
    [SerializeField]
    private ResourceAnimator resourceAnimator;
    [SerializeField]
    private ScreenEffect screenEffect;
    [SerializeField]
    private BackGroundChangerScript backGroundChanger;
    [SerializeField]
    private HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    private CanvasGroup mainCanvasGroup;
    [SerializeField]
    private CanvasGroup popupCanvasGroup;
    [SerializeField]
    private RectTransform popupParent;

    [Header("Popup templates")]
    [SerializeField]
    private CatShopPopup catShopPopup;
    [SerializeField]
    private UpgradeShopPopup upgradeShopPopup;
    [SerializeField]
    private HatShopPopup hatShopPopup;
    [SerializeField]
    private WikiPopup wikiPopup;
    [SerializeField]
    private WikiDetailPopup wikiDetailPopup;
    [SerializeField]
    private SettingsPopup settingsPopup;
    [SerializeField]
    private StoreDiamondPopup storeDiamondPopup;
    [SerializeField]
    private OfferPurchasePopup offerPurchasePopup;
    [SerializeField]
    private TaskPopup taskPopup;
    [SerializeField]
    private NewCatPopup newCatPopup;
    [SerializeField]
    private ChoosePlanetPopup choosePlanetPopup;
    [SerializeField]
    private BasePopup newPlanetPopup;
    [SerializeField]
    private BasePopup successRestartGamePopup;
    [SerializeField]
    private BasePopup restartGamePopup;
    [SerializeField]
    private NoRoomPopup noRoomPopup;
    [SerializeField]
    private NoCoinsPopup noCoinsPopup;
    [SerializeField]
    private BasePopup noDiamondsPopup;
    [SerializeField]
    private NoGoodsInformationPopup noGoodsInformationPopup;
    [SerializeField]
    private DoubleCoinsForAdsPopup doubleCoinsForAdsPopup;
    [SerializeField]
    private TakeDiamondGoodsPopup takeDiamondGoodsPopup;
    [SerializeField]
    private StartCollectPopup startCollectPopup;
    [SerializeField]
    private TimeUpgradeBoughtPopup timeUpgradeBoughtPopup;
    [SerializeField]
    private KittyBankUpgradeBoughtPopup kittyBankUpgradeBoughtPopup;
    [SerializeField]
    private KittyLaboratoryLevelUpgradeBoughtPopup kittyLaboratoryLevelUpgradeBoughtPopup;
    [SerializeField]
    private KittyLevelUpgradeBoughtPopup kittyLevelUpgradeBoughtPopup;
    [SerializeField]
    private MagnetPopup magnetPopup;
    [SerializeField]
    private LockedRegionPopup lockedRegionPopup;
    [SerializeField]
    private ProgressPlanetPopup progressPlanetPopup;
    [SerializeField]
    private SafePopup safePopup;
    [SerializeField]
    private BonusCatPopup bonusCatPopup;
    [SerializeField]
    private BonusEvolvePopup bonusEvolvePopup;

    private StoreDiamondPopup openedStore;

    public MainGameWindow MainGameWindow => mainGameWindow;
    public ResourceAnimator ResourceAnimator => resourceAnimator;

    /// <summary>
    /// True when a timed offer may appear: the game runs, no lesson is active and no popup is open.
    /// </summary>
    public bool CanShowOffer => !GameController.Instance.IsGamePaused && !TutorialController.Instance.IsTutorialActive() && BasePopup.GetCountPopups == 0;

    public void Init()
    {
        Instance = this;
        // The game always starts on region 0 (GameController.Start shows it).
        PlayerData.ActualRegion = 0;
        screenEffect.Init();
        mainGameWindow.Init();
        backGroundChanger.Init();

        mainGameWindow.ChooseRegionFailedEvent += OpenLockedRegionPopup;
        mainGameWindow.ChooseRegionSuccessEvent += ChangeRegion;
        mainGameWindow.RestartGameFailedEvent += OpenProgressPlanetPopup;
        mainGameWindow.RestartGameSuccessEvent += () =>
        {
            Open(restartGamePopup).YesEvent += RaiseRestartGame;
        };
    }

    private void ChangeRegion(int idRegion)
    {
        StartChangeRegionEvent?.Invoke(idRegion);
        // The background reads the old region, so it starts before ActualRegion changes; its end
        // closes the change.
        backGroundChanger.BackGroundChangedEvent += () => EndChangeRegionEvent?.Invoke();
        backGroundChanger.StartChangeRegion(idRegion, true, Constants.TimeOfChangingBackgrounds);
        PlayerData.ActualRegion = idRegion;
        horizontalScrollSnap.GoToScreen(idRegion);
    }

    /// <summary>
    /// A page reached on the region pager (a swipe or a GoToScreen call) changes to that region
    /// when it is opened and the region buttons take clicks; otherwise the pager goes back, and a
    /// locked page opens LockedRegionPopup.
    /// </summary>
    private void Update()
    {
        int page = horizontalScrollSnap.CurrentPage;
        if (page == PlayerData.ActualRegion)
            return;

        bool opened = page < PlayerData.PlayerProgressData.GetCountOpenedRegions;
        if (opened && mainGameWindow.CanClickOnRegionButtons)
        {
            mainGameWindow.TryChangeRegion(page);
            return;
        }

        horizontalScrollSnap.GoToScreen(PlayerData.ActualRegion);
        if (!opened)
            mainGameWindow.TryChangeRegion(-1);
    }

    private void RaiseRestartGame()
    {
        StartRestartGameEvent?.Invoke();
    }

    public void SetBlockOfMainCanvas(bool block, bool interactable)
    {
        mainCanvasGroup.blocksRaycasts = !block;
        mainCanvasGroup.interactable = interactable;
    }

    public void SetBlockOfPopupCanvas(bool block)
    {
        popupCanvasGroup.blocksRaycasts = !block;
    }

    private T Open<T>(T template) where T : BasePopup
    {
        T popup = Instantiate(template.gameObject, popupParent).GetComponent<T>();
        // The copy keeps the template's name: the Java side answers SafePopup by name.
        popup.name = template.name;
        popup.Init(popupParent);
        popup.ClosedEvent += closed => Destroy(closed.gameObject);
        popup.SafeShow();
        return popup;
    }

    public void OpenCatsShopPopup()
    {
        mainGameWindow.ResetShopSignalState();
        Open(catShopPopup);
    }

    public void OpenUpgradePopup()
    {
        Open(upgradeShopPopup);
    }

    public void OpenHatShopPopup()
    {
        Open(hatShopPopup);
    }

    public void OpenWikiPopup()
    {
        Open(wikiPopup);
    }

    public void OpenWikiDetailPopup(int idCat)
    {
        Open(wikiDetailPopup).SetCat(idCat);
    }

    public void OpenSettingsPopup()
    {
        Open(settingsPopup);
    }

    /// <summary>
    /// Only one store at a time: the no-diamonds popup and the hat shop may both ask for it.
    /// </summary>
    public void OpenStoreDiamond()
    {
        if (!openedStore)
            openedStore = Open(storeDiamondPopup);
    }

    public void OpenOfferPurchase()
    {
        Open(offerPurchasePopup);
    }

    public BasePopup OpenTaskPopup()
    {
        return Open(taskPopup);
    }

    public NewCatPopup OpenNewCatPopup()
    {
        return Open(newCatPopup);
    }

    public void OpenChoosePlanetPopup(Action afterLanding)
    {
        Open(choosePlanetPopup).InitPopup(afterLanding);
    }

    public void OpenNewPlanetPopup()
    {
        Open(newPlanetPopup);
    }

    /// <summary>
    /// The universe is complete: closing the popup starts the game over.
    /// </summary>
    public void OpenSuccessRestartGamePopup()
    {
        Open(successRestartGamePopup).ClosedEvent += closed => RaiseRestartGame();
    }

    /// <summary>
    /// From the cat shop (standalone false) the shop opens again when this popup closes.
    /// </summary>
    public void OpenNoRoomPopup(int idCat, bool standalone = true)
    {
        NoRoomPopup popup = Open(noRoomPopup);
        popup.SetCatId(idCat);
        if (!standalone)
            popup.ClosedEvent += closed => OpenCatsShopPopup();
    }

    public void OpenNoCoinsPopup()
    {
        Open(noCoinsPopup);
    }

    public BasePopup OpenNoCoinsForCatsPopup()
    {
        return Open(noCoinsPopup);
    }

    public BasePopup OpenNoDiamondsPopup()
    {
        BasePopup popup = Open(noDiamondsPopup);
        popup.YesEvent += OpenStoreDiamond;
        return popup;
    }

    public void OpenNoGoodsInformation(string key)
    {
        Open(noGoodsInformationPopup).SetText(key);
    }

    /// <summary>
    /// Returns false (nothing opens) while a double-coins timer runs or when ads are removed. The
    /// watched video starts the 15-minute double-coins timer.
    /// </summary>
    public bool OpenDoubleCoinsForAdsPopup()
    {
        if (AdUtils.getIsRemoveAd() || TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) != null)
            return false;

        DoubleCoinsForAdsPopup popup = Open(doubleCoinsForAdsPopup);
        popup.InitDiamondsShine();
        popup.YesEvent += () => AdsBehaviour.ShowRewardInterstitial(() =>
        {
            TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, Constants.DoubleCoinsTime);
            GameController.Instance.ReCalculateCPS();
        });
        return true;
    }

    public void OpenFreeDiamondPopup()
    {
        OpenTakeDiamondGoods(1, TypeMoney.Diamond);
    }

    public void OpenTakeDiamondGoods(int count, TypeMoney typeMoney)
    {
        Open(takeDiamondGoodsPopup).SetGoods(count, typeMoney);
    }

    public void OpenStartCollectPopup(double coins, Action onClose)
    {
        StartCollectPopup popup = Open(startCollectPopup);
        popup.SetCoins(coins);
        popup.ClosedEvent += closed => onClose();
    }

    public BasePopup OpenTimeUpgradeBoughtPopup()
    {
        return Open(timeUpgradeBoughtPopup);
    }

    public BasePopup OpenKittyBankUpgradeBoughtPopup()
    {
        return Open(kittyBankUpgradeBoughtPopup);
    }

    public BasePopup OpenKittyLaboratoryLevelUpgradeBoughtPopup()
    {
        return Open(kittyLaboratoryLevelUpgradeBoughtPopup);
    }

    public BasePopup OpenKittyLevelUpgradeBoughtPopup()
    {
        return Open(kittyLevelUpgradeBoughtPopup);
    }

    public void OpenMagnetPopup()
    {
        Open(magnetPopup);
    }

    private void OpenLockedRegionPopup()
    {
        Open(lockedRegionPopup);
    }

    public void OpenProgressPlanetPopup()
    {
        Open(progressPlanetPopup);
    }

    public void OpenSafePopup()
    {
        int count = mainGameWindow.SafeController.SafeDiamonds;
        Open(safePopup).SetInfo(count, count > 0);
    }

    public void OpenBonusCatPopup(int idCat)
    {
        BonusCatPopup popup = Open(bonusCatPopup);
        popup.InitPopup();
        popup.SetCatsIcons(idCat);
    }

    public void OpenBonusEvolvePopup(int idCat)
    {
        BonusEvolvePopup popup = Open(bonusEvolvePopup);
        popup.InitPopup();
        popup.SetCatsIcons(idCat);
    }
}
