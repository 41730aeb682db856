/*
 * Shows a localized congratulation filled with the current capsule-time improvement level and 10
 * minus that level, so level 3 gives 3 and 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeUpgradeBoughtPopup : FallAnimationPopup
{
    [SerializeField]
    Text congratulationText;

    protected override void Init()
    {
        base.Init();
        var level = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level;
        congratulationText.text = string.Format(Dordevel.Localizator.Translate("rocketassemblycongrats"), level, 10 - level);
    }
}
