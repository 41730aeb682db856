/*
 * Tracks bought upgrades, seeding the count from saved statistics and then adding one per purchase
 * event while refreshing the task button's progress bar.
 */
using UnityEngine;

public class Research3Upgrades : TaskScenario
{
    public override void StartScenario()
    {
        // Starts from the lifetime purchase total, so upgrades bought earlier count toward the
        // task.
        Info.CurrentCount = PlayerData.PlayerStatisticData.BoughtUpgradeCount;
        TaskController.Instance.UpdateTaskProgress((float)Info.CurrentCount / Info.MaxCount);

        // Enough upgrades bought before the start finish the task at once.
        if (Info.CurrentCount >= Info.MaxCount)
        {
            DelayFinishScenario();
            return;
        }

        // Subscribed only when the task is still unfinished, so a task already complete never
        // listens.
        UpgradeShopPopup.UpgradeBought += IncrementCount;
    }


    private void IncrementCount()
    {
        Info.CurrentCount += 1;
        // Float cast avoids integer division, e.g. 2 of 3 gives about 0.67 rather than 0.
        TaskController.Instance.UpdateTaskProgress((float)Info.CurrentCount / Info.MaxCount);

        if (Info.CurrentCount >= Info.MaxCount)
        {
            UpgradeShopPopup.UpgradeBought -= IncrementCount;
            DelayFinishScenario();
        }
    }
}
