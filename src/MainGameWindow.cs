/*
 * Drives the main game screen: it connects its serialized child panels, keeps the cat-progress bar
 * and menu marks in step with newly opened cats, and lays out the region buttons from the number
 * of opened regions. Region-button and restart requests are turned into success or failure events
 * for other code to handle. Init must run to set up the offer tab, lab panel and magnet and to
 * subscribe to cat openings; Start then caches the rect and reads the bar's laid-out position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Random = System.Random;

public class MainGameWindow : MonoBehaviour
{
    public event Action ChooseRegionFailedEvent;
    public event Action<int> ChooseRegionSuccessEvent;
    public event Action RestartGameFailedEvent;
    public event Action RestartGameSuccessEvent;

    [SerializeField]
    private MoneyInformationPanel moneyInformationPanel; //информация о монетах и бриллиантах

    [SerializeField]
    private RegionButtonsController regionButtonsController; //управление кнопками с регионами

    [SerializeField]
    private TabButtonSpript offerPurchaseTab; //кнопка для выбора особого предложения

    [SerializeField]
    private MagnetProgress magnetProgress;

    [SerializeField]
    private ProgressBar progress; //прогресс открытия котиков

    [SerializeField]
    private CapsuleProgress capsuleProgress; //прогресс заполнения капсулы индикатора выполнения

    [SerializeField]
    private LaboratoryPanel mainButtonPanel; //кнопки, которые открывают лабораторию и скаладирование

    [SerializeField]
    private HorizontalScrollSnap hhs; // скролл для перемещения по регионам

    [SerializeField]
    private SafeController safeController;

    public MoneyInformationPanel MoneyInformationPanel
    {
        get
        {
            return moneyInformationPanel;
        }
    }

    public LaboratoryPanel MainButtonPanel
    {
        get
        {
            return mainButtonPanel;
        }
    }

    public SafeController SafeController
    {
        get
        {
            return safeController;
        }
    }

    /// <summary>
    /// World position of the progress bar, captured in Start after the forced canvas update; it
    /// stays Vector3.zero until Start has run.
    /// </summary>
    private Vector3 progressPosition = Vector3.zero;


    private RectTransform thisRect;

    /// <summary>
    /// Each new cat animates the progress bar and refreshes the menu marks, and the bar is then set
    /// at once to its current value; calling Init twice adds a second subscription.
    /// </summary>
    public void Init()
    {
        offerPurchaseTab.Init();
        MainButtonPanel.Init();
        magnetProgress.Init();

        PlayerData.PlayerProgressData.OpenedNewCatEvent += () =>
        {
            RefreshCatProgress(false);
            RefreshAttentions();
        };

        RefreshCatProgress(true);
    }

    public void ResetShopSignalState()
        => MainButtonPanel.ResetCatShopSignalState();

    /// <summary>
    /// получить контроллер кнопок регионов
    /// </summary>
    /// <returns></returns>
    public RegionButtonsController GetRegionButtonsController()
    {
        return regionButtonsController;
    }

    /// <summary>
    /// вернутья к предыдущему актуальному региону
    /// </summary>
    public void ReturnToPreviousScreen()
    {
        // Opened regions are counted from 1 and screens from 0, so with 3 opened regions this
        // scrolls to screen 2, the newest opened one.
        hhs.GoToScreen(PlayerData.PlayerProgressData.GetCountOpenedRegions - 1);
    }

    private void Start()
    {
        AdUtils.startSession();
        // thisRect is read by StretchBorders, so it has to be cached first.
        thisRect = GetComponent<RectTransform>();
        StretchBorders(PlayerData.IsAdsActive);
        // Forcing the layout pass makes the progress bar's position read below reflect the final
        // layout.
        Canvas.ForceUpdateCanvases();
        RefreshRegionButtons();
        progressPosition = progress.transform.position;
        GameObject.Find("OfferPurchaseButton").SetActive(false);
        if (AdUtils.getIsRemoveAd() == false)
        {
            GameObject.Find("DoubleCoinsInfoTimer").SetActive(true);
        }
        else
        {
            GameObject.Find("DoubleCoinsInfoTimer").SetActive(false);
        }
    }

    /// <summary>
    /// Scales three base heights by RoundToInt(dpi / 160). Example: at 320 dpi the factor is 2; a
    /// 1280-pixel-tall screen is above 800 but within 1440, so the result is 100. Below 80 dpi,
    /// including 0, the factor rounds to 0 and so does the result.
    /// </summary>
    private int CalculateBannerHeight()
    {
        if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160))
        {
            return 32 * Mathf.RoundToInt(Screen.dpi / 160);
        }
        else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160))
        {
            return 50 * Mathf.RoundToInt(Screen.dpi / 160);
        }
        else
        {
            return 90 * Mathf.RoundToInt(Screen.dpi / 160);
        }
    }

    public void StretchBorders(bool isAdsActive)
    {
        thisRect.offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// обновление кнопок регионов
    /// </summary>
    public void RefreshRegionButtons()
    {
        // The opened-region count doubles as the zero-based index of the first locked region. With
        // 2 opened, buttons except index 2 are shown and the lock button sits at index 2, right
        // after the opened ones; once all regions are open it gets -1.
        int idRegion = PlayerData.PlayerProgressData.GetCountOpenedRegions;

        regionButtonsController.ShowButtonsExcept(idRegion);
        ++idRegion;
        regionButtonsController.ShowLockButton(idRegion <= Constants.MaxNumberOfRegion ? idRegion - 1 : -1);
        regionButtonsController.GetLockedButton().transform.SetSiblingIndex(idRegion - 1);
        regionButtonsController.SetActiveRegionButton(PlayerData.ActualRegion, false);

        // The restart button appears only while the player is in the last region, where
        // ActualRegion + 1 equals MaxNumberOfRegion.
        regionButtonsController.ShowRestartGameButton(PlayerData.ActualRegion + 1 == Constants.MaxNumberOfRegion);
    }

    public void TryChangeRegion(int idRegion)
    {
        // -1 is reported as a failed choice; choosing the region already active does nothing and
        // raises no event.
        if (idRegion == -1)
        {
            if (ChooseRegionFailedEvent != null)
            {
                ChooseRegionFailedEvent();
            }
            return;
        }

        if (PlayerData.ActualRegion == idRegion)
        {
            return;
        }

        // The restart button is hidden on every successful switch; in this class only
        // RefreshRegionButtons can show it again.
        regionButtonsController.ShowRestartGameButton(false);
        regionButtonsController.SetActiveRegionButton(idRegion);

        if (ChooseRegionSuccessEvent != null)
        {
            ChooseRegionSuccessEvent(idRegion);
        }
    }

    public bool CanClickOnRegionButtons
    {
        get
        {
            return regionButtonsController.CanClickOnButton;
        }
        set
        {
            regionButtonsController.CanClickOnButton = value;
        }
    }

    /// <summary>
    /// обновление кнопок во вкладке МЕНЮ
    /// </summary>
    public void RefreshAttentions()
    {
        MainButtonPanel.Refresh();
    }

    public Vector3 GetProgressPosition {
        get {
            return progressPosition;
        }
    }

    public MagnetProgress GetMagnetProgress
    {
        get
        {
            return magnetProgress;
        }
    }

    public CapsuleProgress GetCapsuleProgress
    {
        get
        {
            return capsuleProgress;
        }
    }

    public Vector3 GetOfferPurchaseButtonPosition {
        get {
            return offerPurchaseTab.transform.position;
        }
    }

    /// <summary>
    /// Установка неактивной кнопки покупок
    /// </summary>
    /// <param name="value">Значение</param>
    public void SetActiveOfferPurchaseButton(bool value)
    {
        if (value)
        {
            Debug.Log("ok");
            offerPurchaseTab.ShowButton();
        }else
            offerPurchaseTab.HideButton();
    }

    /// <summary>
    /// Открытие поп-апа покупок
    /// </summary>
    public void TryOpenOfferPopup()
    {
        GuiController.Instance.OpenOfferPurchase();
    }


    public void SetActiveLabButton(bool value)
    {
    }

    public void TryRestartGame()
    {
        // Restarting needs at least four opened cats in region index 4; fewer raises the failure
        // event, otherwise the success event is raised and the restart itself is left to its
        // handlers.
        if (PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) < 4)
        {
            if (RestartGameFailedEvent != null)
            {
                RestartGameFailedEvent();
            }
            return;
        }

        if (RestartGameSuccessEvent != null)
        {
            RestartGameSuccessEvent();
        }
    }

    public void LapPanelOpen()
    {
        MainButtonPanel.Refresh();
    }

    public void LabPanelClose()
    {
    }

    /// <summary>
    /// Обновление прогресса котика
    /// </summary>
    public void RefreshCatProgress(bool hardSet)
    {
        // With hardSet the bar is first set to the target before the 0.6-second fill starts;
        // without it the fill begins from what the bar already shows.
        float amount = GameHelper.GetFakeAmountProgressOpenedCat();

        if (hardSet)
        {
            progress.SetFillAmount(amount);
        }

        progress.StartFilling(amount, 0.6f, true);
    }

    /// <summary>
    /// Попробовать применить автоподбор котиков
    /// </summary>
    /// <returns></returns>
    public List<CatItem> TryApplyMagnet()
    {
        List<CatItem> result = new List<CatItem>();
        Random rand = new Random();

        // Grouping by Id and keeping groups of two or more leaves only the cats that can form a
        // pair.
        var catGroups = PlayerData.PlayerResourcesData.GetCatsInRegion(PlayerData.ActualRegion).GroupBy(x => x.Id).Where(g => g.Count() >= 2)
            .ToDictionary(t => t.Key, t => t.ToList());

        var cats = PlayerData.PlayerResourcesData.GetCatsInRegion(PlayerData.ActualRegion);
        foreach (var cat in cats)
        {
            Debug.Log(cat.Id);
        }
        Debug.Log(PlayerData.PlayerProgressData.GetCountOpenedRegions);
        Debug.Log(PlayerData.ActualRegion);
        
        if (catGroups.Count != 0)
        {
            var min = catGroups.Keys.Min();
            Debug.Log((min + 1) % Constants.CatsInEachRegion == 0);
            Debug.Log(PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions);
            Debug.Log(min);
            // The smallest paired id is chosen. If it is the last id of a block of
            // CatsInEachRegion ids (ids N-1, 2N-1 and so on) while the player is in the newest
            // opened region, null is returned; otherwise two cats are taken.
            if ((min + 1) % Constants.CatsInEachRegion == 0 && PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions)
            {
                return null;
            }
            else
            {
                // Ordering by random keys shuffles the group, and Take(2) keeps two cats from it.
                result.AddRange(catGroups[min].ToList().OrderBy(x => rand.Next()).Take(2).ToList());
                return result;
            }
        }

        return null;
    }

    public GameObject GetTheFirstRegionButton()
    {
        return regionButtonsController.GetButtons()[0];
    }

    public GameObject GetTheSecondRegionButton()
    {
        return regionButtonsController.GetButtons()[1];
    }

     public void SetActiveSafeButton(bool value)
    {
	    if (value)
	    {
		    safeController.ShowButton();
	    }else
		    safeController.HideButton();
     }

    private void Update()
    {
    }
   
}
