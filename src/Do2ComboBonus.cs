/*
 * Counts completed combos reported by the scene's combo controller, then unsubscribes and finishes
 * the task once the count reaches its maximum.
 */
using UnityEngine;

public class Do2ComboBonus : TaskScenario
{
    /// <summary>
    /// Assigned in the inspector, so StartScenario needs it set.
    /// </summary>
    [SerializeField]
    private ComboTapController comboTapController;


    public override void StartScenario()
    {
        comboTapController.ComboDone += IncrementCount;
    }


    private void IncrementCount()
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            comboTapController.ComboDone -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
