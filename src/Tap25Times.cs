/*
 * Counts clicks on the cat from the scene's cat controller and finishes the task when the count
 * reaches the maximum, unsubscribing first.
 */
using UnityEngine;

public class Tap25Times : TaskScenario
{
    /// <summary>
    /// Inspector reference; must be set before StartScenario.
    /// </summary>
    [SerializeField]
    private CatController catController;


    public override void StartScenario()
    {
        catController.CatClickEvent += IncrementCount;
    }


    private void IncrementCount()
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            catController.CatClickEvent -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
