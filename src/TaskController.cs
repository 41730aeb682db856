/*
 * Runs the chain of tasks: it takes task types in enum order, starts the first one the player has
 * not passed, and wires the matching child TaskScenario's start and finish events. It keeps the
 * current scenario, the viewed and done flags and the open task popup, and pushes progress and
 * marker state to the task button. A task ends in two steps: the scenario's finish event sets
 * taskDone, and GetReward pays out, marks it passed, saves and moves to the next type. Init must
 * run first, since it sets the static instance that scenarios and the button use.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TaskController : MonoBehaviour
{
    /// <summary>
    /// Raised when a scenario becomes the current one, either at once or after a delayed start.
    /// </summary>
    public event Action TaskStartEvent;
    /// <summary>
    /// Raised when the next scenario could not start yet and waits for its own started event.
    /// </summary>
    public event Action TaskStartLaterEvent;
    public event Action OpenPopup;
    public event Action TaskFinishedEvent;
    public event Action TaskScenarioFinishedEvent;
    

    private static TaskController instance;
    private TypeTaskScenario activeTaskScenario;
    private TypeTaskScenario[] allTaskScenarios;
    private TaskScenario[] taskScenarios;
    private TaskScenario currentTaskScenario;
    /// <summary>
    /// Set when the popup shows the current task; cleared when a scenario finishes or is rewarded;
    /// read by the button for its markers.
    /// </summary>
    private bool taskwasViewed;
    /// <summary>
    /// Set when a scenario reaches its count; cleared by GetReward.
    /// </summary>
    private bool taskDone;
    /// <summary>
    /// Popup shown by OpenTaskPopup; reset to null once every popup has closed.
    /// </summary>
    private TaskPopup lastOpenedPopup;

    [SerializeField]
    private TaskButton taskButton;


    public static TaskController Instance => instance;
    private TaskScenario[] TaskScenarios => taskScenarios;
    public TaskScenario CurrentTaskScenario => currentTaskScenario;
    public bool TaskWasViewed => taskwasViewed;
    public bool TaskDone => taskDone;


    public void Init()
    {
        instance = this;

        // Drops the first enum value, so the remaining values are the task order and their count
        // is the total task number.
        allTaskScenarios = Enum.GetValues(typeof(TypeTaskScenario)).Cast<TypeTaskScenario>().Skip(1).ToArray();

        // Collects every scenario component below this object, inactive ones included only if the
        // default lookup finds them.
        taskScenarios = GetComponentsInChildren<TaskScenario>();

        CheckStart();
    }

    private void CheckStart()
    {
        // Tasks begin only after the drag-merge tutorial has been passed.
        if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge))
        {
            StartTask();
        }
    }

    public void StartTask()
    {
        taskButton.SetActive(true);
        taskButton.Init();

        if (!IsAllTasksComplete())
        {
            HasUndoneTasks();
        }
    }


    public bool HasUndoneTasks()
    {
        if (IsAllTasksComplete())
        {
            currentTaskScenario = null;
            taskButton.SetActive(false);
            return false;
        }

        // Picks the first unpassed type in enum order and returns whether it could start at once.
        foreach (TypeTaskScenario taskScenario in allTaskScenarios)
        {
            if (PlayerData.PlayerProgressData.IsTypeTaskScenarioPassed(taskScenario)) continue;

            return TryStartTaskScenario(taskScenario);
        }

        // Reached only if each listed type is passed while the passed count is still below the
        // total.
        return true;
    }

    public bool IsAllTasksComplete()
    {
        // Compares the saved passed count with the number of listed task types.
        return PlayerData.PlayerProgressData.GetCountPassedTaskScenarios() >= allTaskScenarios.Length;
    }

    public bool IsTaskActive()
    {
        return activeTaskScenario != TypeTaskScenario.None;
    }

	public TypeTaskScenario GetActiveTypeTaskScenario => activeTaskScenario;

	private bool TryStartTaskScenario(TypeTaskScenario scenario)
    {
        Debug.Log($"Try to start task scenario: {scenario}");

        // Returns null, and no task starts, when no child scenario has this type.
        TaskScenario taskScenario = taskScenarios.FirstOrDefault(x => x.GetTypeTaskScenario == scenario);

        if (taskScenario == null)
        {
            return false;
        }

        bool isActive = taskScenario.TryToActivateTaskScenario();

        if (isActive)
        {
            activeTaskScenario = scenario;
            currentTaskScenario = taskScenario;

            // Float division gives the fill, e.g. a saved count of 3 out of 3 yields 1.0.
            float percent = (float)CurrentTaskScenario.Info.CurrentCount / CurrentTaskScenario.Info.MaxCount;
            UpdateTaskProgress(percent);

            // A scenario that starts already complete is marked done and flagged for attention.
            if (percent > 0 && percent > 0.99f)
            {
                taskButton.ShowAttentionMarker();
                taskDone = true;
            }

            // An open popup shows the new task straight away, which counts as viewed.
            if (lastOpenedPopup != null)
            {
                taskwasViewed = true;
                lastOpenedPopup.SetInfo(currentTaskScenario.Info);
            }

            TaskStartEvent?.Invoke();
        }
        else
        {
            currentTaskScenario = null;

            UpdateTaskProgress(0);

            if (lastOpenedPopup != null)
            {
                lastOpenedPopup.SetInfo(null);
            }

            // A scenario that cannot activate now is resumed through its own started event.
            taskScenario.TaskScenarioStartedEvent += TaskScenarioStarted;
            TaskStartLaterEvent?.Invoke();
        }

        // Both branches listen for finish, so a delayed scenario still reports completion.
        taskScenario.TaskScenarioFinishedEvent += TaskScenarioFinished;

        return isActive;
    }

    private void TaskScenarioFinished(TypeTaskScenario scenario)
    {
        // Relies on the current scenario being the one that finished, set either here or by
        // TaskScenarioStarted.
        CurrentTaskScenario.TaskScenarioFinishedEvent -= TaskScenarioFinished;

        taskwasViewed = false;

        taskDone = true;

        TaskScenarioFinishedEvent?.Invoke();
    }

    /// <summary>
    /// Runs after the reward: clears progress, stores the pass, saves, reports analytics, then
    /// tries the next task.
    /// </summary>
    private void TaskFinished(TypeTaskScenario scenario)
    {
        taskwasViewed = false;

        ClearCounter();

        UpdateTaskProgress(0);
        taskButton.HideAttentionMarker();

        // The pass must be stored before IsAllTasksComplete is checked below, or the same task
        // would be chosen again.
        PlayerData.PlayerProgressData.SetTypeTaskScenarioAsPass(scenario);

        activeTaskScenario = TypeTaskScenario.None;
        PlayerData.Save();

        Analitics.TaskScenarioPassed(scenario);
        TaskFinishedEvent?.Invoke();

        if (!IsAllTasksComplete())
        {
            HasUndoneTasks();
        }
        else
        {
            currentTaskScenario = null;
            lastOpenedPopup.SetInfo(null);

            UpdateTaskProgress(0);
        }
    }

    private void TaskScenarioStarted(TypeTaskScenario scenario, TaskInfo info)
    {
        PlayerData.Save();

        activeTaskScenario = scenario;
        // Looks up the scenario by type again, since the event gives only its type and info.
        currentTaskScenario = taskScenarios.FirstOrDefault(x => x.GetTypeTaskScenario == scenario);


        UpdateTaskProgress(0);


        TaskStartEvent?.Invoke();

    }

    public void OpenTaskPopup()
    {
        lastOpenedPopup = GuiController.Instance.OpenTaskPopup() as TaskPopup;
        Debug.Log("currentTaskScenario = " + currentTaskScenario);

        // Unity object truth test: false when no scenario is set or the component is destroyed.
        if (currentTaskScenario)
        {
            lastOpenedPopup.SetInfo(currentTaskScenario.Info);

            taskwasViewed = true;
        }
        else
        {
            lastOpenedPopup.SetInfo(null);
        }

        OpenPopup?.Invoke();

        // Watches popup closing so lastOpenedPopup is cleared when none remain open.
        BasePopup.CountPopupsChangedEvent += onClosePopup;
    }

    /// <summary>
    /// Must follow a finished scenario, since it reads the current scenario's reward and type.
    /// </summary>
    public void GetReward()
    {
        taskDone = false;
        PlayerData.PlayerResourcesData.AddMoney(currentTaskScenario.Info.RewardValue, currentTaskScenario.Info.CurrentTypeMoney, true);

        currentTaskScenario.Info.CurrentCount = currentTaskScenario.Info.CurrentCount;

        TaskFinished(activeTaskScenario);
    }


    public void onClosePopup(int count)
    {
        // Only when the popup count drops to zero is the reference dropped and the handler
        // removed.
        if (count > 0) return;

        lastOpenedPopup = null;

        BasePopup.CountPopupsChangedEvent -= onClosePopup;
    }

    public void UpdateTaskProgress(float percent)
    {
        taskButton.UpdateProgress(percent);
    }

    private void ClearCounter()
    {
        // Resets the stored task counter to 0 when a task is completed.
        PlayerPrefs.SetInt(Key.TaskCount, 0);
    }
}
