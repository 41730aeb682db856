using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the tasks under TaskController. The running task's count is kept in PlayerPrefs under
/// Key.TaskCount, which TaskController clears when the reward is taken.
/// </summary>
public abstract class TaskScenario : MonoBehaviour
{
    public event Action<TypeTaskScenario, TaskInfo> TaskScenarioStartedEvent;
    public event Action<TypeTaskScenario> TaskScenarioFinishedEvent;

    [SerializeField]
    private TypeTaskScenario typeTaskScenario;
    [SerializeField]
    private TaskInfo info;

    /// <summary>
    /// The count last written to PlayerPrefs; -1 while this task is not counting.
    /// </summary>
    private int savedCount = -1;

    public TaskInfo Info => info;

    public TypeTaskScenario GetTypeTaskScenario => typeTaskScenario;

    /// <summary>
    /// Resumes the saved count; a task already complete only waits for its reward.
    /// </summary>
    public bool TryToActivateTaskScenario()
    {
        info.CurrentCount = PlayerPrefs.GetInt(Key.TaskCount, 0);
        if (info.CurrentCount < info.MaxCount)
        {
            savedCount = info.CurrentCount;
            StartScenario();
        }
        return true;
    }

    public abstract void StartScenario();

    protected void DelayFinishScenario()
    {
        DOVirtual.DelayedCall(1f, () =>
        {
            SaveCount();
            savedCount = -1;
            TaskScenarioFinishedEvent?.Invoke(typeTaskScenario);
        });
    }

    /// <summary>
    /// The scenarios count on Info directly, so a changed count is saved on the next frame.
    /// </summary>
    private void Update()
    {
        if (savedCount >= 0 && savedCount != info.CurrentCount)
            SaveCount();
    }

    private void SaveCount()
    {
        savedCount = info.CurrentCount;
        PlayerPrefs.SetInt(Key.TaskCount, savedCount);
    }
}
