using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// One lesson, placed under TutorialController. By default a lesson starts once StartingCatId cats
/// are opened, checking again whenever all popups have closed.
/// </summary>
public abstract class TutorialScenario : MonoBehaviour
{
    public event Action<TypeTutorialScenario> TutorialScenarioStartedEvent;
    public event Action<TypeTutorialScenario> TutorialScenarioFinishedEvent;

    /// <summary>
    /// The lesson's text windows, one per HintWindowType value in its order; only lessons that show
    /// text need them.
    /// </summary>
    [SerializeField]
    private GameObject[] textHints;

    private Tween textHintDelay;

    public abstract TypeTutorialScenario GetTypeTutorialScenario { get; }

    public virtual int StartingCatId
    {
        get { return 0; }
    }

    public abstract void StartScenario();

    /// <summary>
    /// True when the lesson started at once; otherwise it starts later and raises
    /// TutorialScenarioStartedEvent.
    /// </summary>
    public virtual bool TryToActivateTutorialScenario()
    {
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() >= StartingCatId)
        {
            StartScenario();
            return true;
        }
        BasePopup.CountPopupsChangedEvent -= CheckWhenPopupsClosed;
        BasePopup.CountPopupsChangedEvent += CheckWhenPopupsClosed;
        return false;
    }

    public virtual void CheckConditionsForStart()
    {
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() < StartingCatId)
        {
            return;
        }
        BasePopup.CountPopupsChangedEvent -= CheckWhenPopupsClosed;
        StartWithEvent();
    }

    private void CheckWhenPopupsClosed(int countPopups)
    {
        if (countPopups == 0)
        {
            CheckConditionsForStart();
        }
    }

    protected HintModule HintModule
    {
        get { return GuiController.Instance.MainGameWindow.MainButtonPanel.HintModule; }
    }

    protected void StartWithEvent()
    {
        TutorialScenarioStartedEvent?.Invoke(GetTypeTutorialScenario);
        StartScenario();
    }

    protected void FinishScenario()
    {
        TutorialScenarioFinishedEvent?.Invoke(GetTypeTutorialScenario);
    }

    /// <summary>
    /// Finishes one second later, so the last step of the lesson is seen before the next one.
    /// </summary>
    protected void DelayFinishScenario()
    {
        DOVirtual.DelayedCall(1f, FinishScenario);
    }

    protected void StartTextHint(float delay, HintWindowType type)
    {
        textHintDelay = DOVirtual.DelayedCall(delay, () => textHints[(int)type].SetActive(true));
    }

    protected void HideTextHint()
    {
        textHintDelay?.Kill();
        foreach (GameObject textHint in textHints)
        {
            textHint.SetActive(false);
        }
    }
}
