/*
 * Drives the task button: it stays hidden until the controller activates it, then listens to the
 * controller's start, popup and finish events to choose between the new-task marker and the
 * attention marker. It also shows a fill bar for progress and plays scale animations. Init must
 * run after TaskController has set its instance, because every marker decision reads the current
 * scenario, its counts and the viewed and done flags.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskButton : ButtonWithAttention
{
    [SerializeField]
    private GameObject newTaskMarker;
    [SerializeField]
    private Image progress;

    private bool hasActiveMarker;
    private TaskInfo info;
    private TaskController taskController;
    private bool isSubscribed;

    private void Awake()
    {
        // Starts hidden; TaskController turns it on in StartTask.
        gameObject.SetActive(false);
        SetCursor(false);
    }

    public void Init()
    {
        taskController = TaskController.Instance;
        Subscribe();
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);

        // Hiding also clears both markers so none remain when shown again.
        if (!active)
        {
            HideNewTaskMarker();
            HideAttentionMarker();
        }
    }


    /// <summary>
    /// Picks markers from progress, e.g. 1 of 2 gives 0.5 and hides both, while 2 of 2 gives 1.0
    /// and shows attention only until the task popup has been viewed.
    /// </summary>
    private void MarkerManager()
    {
        if (taskController.CurrentTaskScenario == null)
        {
            HideNewTaskMarker();
            HideAttentionMarker();
            return;
        }

        float progres = taskController.CurrentTaskScenario.Info.CurrentCount;
        float max = taskController.CurrentTaskScenario.Info.MaxCount;
        float persent = progres / max;

        if (persent > 0f)
        {
            // 0.99 rather than 1 allows for float rounding of a full count.
            if (persent > 0.99f)
            {
                HideNewTaskMarker();

                if (!taskController.TaskWasViewed)
                {
                    ShowAttentionMarker();
                }
                else
                {
                    HideAttentionMarker();
                }
            }
            else
            {
                HideNewTaskMarker();
                HideAttentionMarker();
            }
        }
        else
        {
            HideAttentionMarker();

            if (!taskController.TaskWasViewed)
            {
                ShowNewTaskMarker();
            }
            else
            {
                HideNewTaskMarker();
            }
        }
    }

    public void ShowNewTaskMarker()
    {
        // A finished, unrewarded task never gets the new-task marker.
        if (taskController.TaskDone)
        {
            return;
        }

        if (taskController.CurrentTaskScenario.Info.CurrentCount > 0)
        {
            return;
        }

        // The first time ever, the attention marker shows instead and the prefs key is stored, so
        // later calls use the new-task marker.
        if (PlayerPrefs.HasKey("TaskButtonShown"))
        {
            newTaskMarker.SetActive(true);
            AnimateShake();
        }
        else
        {
            HideNewTaskMarker();
            ShowAttentionMarker();
            PlayerPrefs.SetInt("TaskButtonShown", 1);
        }
    }

    public void HideNewTaskMarker()
    {
        newTaskMarker.SetActive(false);
    }

    public void ShowAttentionMarker()
    {
        SetAttention(true);
        AnimateShake();
    }

    public void HideAttentionMarker()
    {
        SetAttention(false);
    }

    public void UpdateProgress(float percent)
    {
        // Expects a 0 to 1 fraction for the Image fill.
        progress.fillAmount = percent;
    }

    public void AnimateAppearByScale()
    {
        // Killing running tweens stops a shake and an appear animation from fighting over scale.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutCubic);
    }

    public void AnimateShake()
    {
        transform.DOKill();
        // A short, punch-like shake of the scale, with fade-out enabled.
        transform.DOShakeScale(0.25f, 0.5f, 5, 90, true);
    }

    private void Subscribe()
    {
        // The flag keeps repeated Init calls from adding duplicate handlers.
        if (isSubscribed) return;

        taskController.TaskStartEvent += MarkerManager;
        taskController.TaskStartLaterEvent += MarkerManager;
        taskController.OpenPopup += MarkerManager;
        taskController.TaskScenarioFinishedEvent += MarkerManager;

        isSubscribed = true;
    }

    private void Unsubscribe()
    {
        if (!isSubscribed) return;

        taskController.TaskStartEvent -= MarkerManager;
        taskController.TaskStartLaterEvent -= MarkerManager;
        taskController.OpenPopup -= MarkerManager;
        taskController.TaskScenarioFinishedEvent -= MarkerManager;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
}
