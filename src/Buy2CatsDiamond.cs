/*
 * Counts diamond cat purchases from the static shop event and, once the task maximum is reached,
 * unsubscribes and finishes the task.
 */
using UnityEngine;

public class Buy2CatsDiamond : TaskScenario
{

    public override void StartScenario()
    {
        CatShopPopup.CatBoughtByDiamond += IncrementCount;
    }


    private void IncrementCount()
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            CatShopPopup.CatBoughtByDiamond -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
