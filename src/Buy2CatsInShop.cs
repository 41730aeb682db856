/*
 * Counts cat purchases from the static shop event and, at the task maximum, unsubscribes itself
 * and finishes the task.
 */
using UnityEngine;

public class Buy2CatsInShop : TaskScenario
{

    public override void StartScenario()
    {
        CatShopPopup.CatBought += IncrementCount;
    }


    private void IncrementCount()
    {
        Info.CurrentCount += 1;

        if (Info.CurrentCount >= Info.MaxCount)
        {
            CatShopPopup.CatBought -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
