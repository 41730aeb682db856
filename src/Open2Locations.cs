/*
 * Tracks opened regions by reading the saved count instead of counting events.
 */
using UnityEngine;

public class Open2Locations : TaskScenario
{
    public override void StartScenario()
    {
        Info.CurrentCount = PlayerData.PlayerProgressData.GetCountOpenedRegions;
        // Shows existing progress at once, e.g. 1 of 2 regions fills the bar to 0.5.
        TaskController.Instance.UpdateTaskProgress((float)Info.CurrentCount / Info.MaxCount);

        // Each change in open popup count triggers a recheck, since no region event is used.
        BasePopup.CountPopupsChangedEvent += Check;
    }

    private void Check(int count)
    {
        Info.CurrentCount = PlayerData.PlayerProgressData.GetCountOpenedRegions;

        if (PlayerData.PlayerProgressData.GetCountOpenedRegions >= Info.MaxCount)
        {
            BasePopup.CountPopupsChangedEvent -= Check;
            DelayFinishScenario();
        }
    }
}
