/*
 * Reveals the magnet button as soon as the scenario starts, then ends through the delayed finish
 * without waiting for any player action.
 */
using DG;
using DG.Tweening;
using UnityEngine;

public class EnableMagnetScenario : TutorialScenario
{
    [SerializeField]
    private MagnetProgress magnetButton;
    private int startingCatId = 7;
    public override int StartingCatId
    {
        get
        {
            return startingCatId;
        }
    }
    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get
        {
            return TypeTutorialScenario.None;
        }
    }
    public override void StartScenario()
    {
        magnetButton.gameObject.SetActive(true);
        DelayFinishScenario();
    }
}
