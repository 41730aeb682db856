/*
 * Counts merges from the static merge event and finishes the task when the count reaches the
 * maximum.
 */
using UnityEngine;

public class Merge5Cats : TaskScenario
{
    public override void StartScenario()
    {
        CatController.CatsMergedEvent += IncrementCount;
    }


    /// <summary>
    /// The event's int argument is ignored.
    /// </summary>
    private void IncrementCount(int empty)
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            CatController.CatsMergedEvent -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
