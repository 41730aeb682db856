/*
 * Brings in the double-coins feature once at least five cats are opened, re-checking that
 * condition whenever the popup count drops to zero. It then counts three cat merges and opens the
 * double-coins-for-ads popup. After that popup closes, it slides the x2 timer into view and, when
 * planets are shown, widens the region buttons layout. The scenario finishes the next time the
 * popup count returns to zero after the slide. With ads removed, the timer is hidden and the popup
 * is never opened.
 */
using DG.Tweening;
using UnityEngine;

public class X2EnableScenario : TutorialScenario
{
    private int maxDelayStep = 3;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private MainGameWindow mainGameWindow;
    [SerializeField]
    private DoubleCoinsInfoTimer doubleCoinsInfoTimer;
    [SerializeField]
    private RegionButtonsController regionButtonsController;

    private int step = 0;
    private int startingCatId = 5;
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
            return TypeTutorialScenario.X2Enable;
        }
    }

    public override bool TryToActivateTutorialScenario()
    {
        // StartingCatId (5) doubles as the required count of opened cats, so 5 or more starts the
        // scenario at once.
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() >= StartingCatId)
        {
            StartScenario();
            return true;
        }
        else
        {
            BasePopup.CountPopupsChangedEvent -= CheckConditionsForStart;
            BasePopup.CountPopupsChangedEvent += CheckConditionsForStart;
            return false;
        }
    }

    private void CheckConditionsForStart(int countPopups)
    {
        // Conditions are checked only while no popup is open.
        if (countPopups > 0)
        {
            return;
        }
        CheckConditionsForStart();
    }

    public override void CheckConditionsForStart()
    {
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() < StartingCatId)
        {
            return;
        }
        // Unsubscribed before starting, so later popup changes cannot start the scenario again.
        BasePopup.CountPopupsChangedEvent -= CheckConditionsForStart;
        StartWithEvent();
    }

    public override void StartScenario()
    {
        CatController.CatsMergedEvent += this.DelayCounter;
        // Called once here so that a step already at 3 opens the popup without another merge.
        Check();
        Debug.Log("X2EnableScenario StartScenario");
        if (AdUtils.getIsRemoveAd())
        {
            doubleCoinsInfoTimer.gameObject.SetActive(false);
        }
        else
        {
            doubleCoinsInfoTimer.gameObject.SetActive(true);
        }
    }
    private void DelayCounter(int empty)
    {
        step++;
        Check();
    }

    private void Check()
    {
        // step reaches 3 on the third merge counted after StartScenario.
        if (step >= maxDelayStep)
        {
            if (AdUtils.getIsRemoveAd() == false)
            {
                Debug.Log("ok ckeck");
                CatController.CatsMergedEvent -= this.DelayCounter;
                OpenPopup();
            }
        }
    }

    private void OpenPopup()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            GuiController.Instance.OpenDoubleCoinsForAdsPopup();
        });
        // Subscribed at once while the popup opens 0.5 s later; the x2 slide starts only when a
        // later change leaves no popup open.
        BasePopup.CountPopupsChangedEvent += StartShowX2Button;
    }

    private void StartShowX2Button(int count)
    {
        if (count > 0 || AdUtils.getIsRemoveAd())
        {
            return;
        }
        DOVirtual.DelayedCall(0.5f, () =>
        {
            EnableX2();
        });
        BasePopup.CountPopupsChangedEvent -= StartShowX2Button;
    }

    private void EnableX2()
    {
        float animTime = 0.5f;
        ShowX2Button(animTime);
        if (GameController.Instance.ShowPlanetsPanel)
        {
            ShowPlanetsButtons(animTime);
        }
    }

    private void ShowX2Button(float animTime)
    {
        var x2Position = doubleCoinsInfoTimer.GetComponent<RectTransform>().anchoredPosition;
        // Both tweens mirror the timer across its anchor, so an anchored x of -200 ends at 200
        // over 0.5 s.
        doubleCoinsInfoTimer.transform.DOLocalMoveX(x2Position.x * (-1), animTime);
        DOTween.To(() => x2Position.x, x => x2Position.x = x, x2Position.x * (-1), animTime).OnUpdate(() =>
    {
        doubleCoinsInfoTimer.GetComponent<RectTransform>().anchoredPosition = x2Position;
    }).OnComplete(() =>
    {
        // Finish is subscribed only after the slide completes.
        BasePopup.CountPopupsChangedEvent += Finish;
    });
    }

    private void ShowPlanetsButtons(float animTime)
    {
        var regionButtons = regionButtonsController.GetButtons();
        Transform buttonsListLayout = regionButtons[0].transform.parent;
        RectTransform buttonsRect = buttonsListLayout.GetComponent<RectTransform>();
        // Doubling offsetMin.x moves the layout's left edge, for example from -100 to -200. After
        // a 0.1 s delay it tweens over 0.25 s, setting offsetMin.y to 0 and refreshing the region
        // buttons on each update. At least one region button must exist for index 0.
        float endValue = buttonsRect.offsetMin.x * 2;
        var tweeningValue = buttonsRect.offsetMin.x;
        DOVirtual.DelayedCall(animTime / 5, delegate ()
        {
            DOTween.To(() => tweeningValue, x => tweeningValue = x, endValue, animTime / 2).OnUpdate(() =>
            {
                buttonsRect.offsetMin = new Vector2(tweeningValue, 0);
                mainGameWindow.RefreshRegionButtons();
            });
        });
    }

    private void Finish(int count)
    {
        if (count > 0)
        {
            return;
        }
        BasePopup.CountPopupsChangedEvent -= Finish;
        FinishScenario();
    }
}
