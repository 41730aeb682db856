/*
 * Counts capsule openings reported by the scene's capsule controller; at the task maximum it
 * unsubscribes and finishes the task.
 */
using UnityEngine;

public class Open2Capsules : TaskScenario
{
    /// <summary>
    /// Assigned in the inspector and required before StartScenario runs.
    /// </summary>
    [SerializeField]
    private CapsuleController capsuleController;


    public override void StartScenario()
    {
        capsuleController.CapsuleOpenedEvent += IncrementCount;
    }


    private void IncrementCount(Capsule capsule)
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            capsuleController.CapsuleOpenedEvent -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
