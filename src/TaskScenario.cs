using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the tasks under TaskController. The running task's count is kept in PlayerPrefs under
/// Key.TaskCount, written when the app pauses (when the game saves) and when the task is done;
/// TaskController clears it when the reward is taken.
/// </summary>
public abstract class TaskScenario : MonoBehaviour
{
    public event Action<TypeTaskScenario, TaskInfo> TaskScenarioStartedEvent;
    public event Action<TypeTaskScenario> TaskScenarioFinishedEvent;

    [SerializeField]
    private TypeTaskScenario typeTaskScenario;
    [SerializeField]
    private TaskInfo info;

    private bool counting;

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
            counting = true;
            StartScenario();
        }
        return true;
    }

    public abstract void StartScenario();

    protected void DelayFinishScenario()
    {
        DOVirtual.DelayedCall(1f, () =>
        {
            counting = false;
            PlayerPrefs.SetInt(Key.TaskCount, info.CurrentCount);
            TaskScenarioFinishedEvent?.Invoke(typeTaskScenario);
        });
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause && counting)
            PlayerPrefs.SetInt(Key.TaskCount, info.CurrentCount);
    }
}
