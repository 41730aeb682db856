using UnityEngine.UI;
using UnityEngine;
using Dordevel;

/// <summary>
/// Popup which shows you about successful upgrade purchase
/// </summary>
public class UseMagnetTimeUpgradeBoughtPopup : FallAnimationPopup
{
    [SerializeField]
    private Text congratulationText;

    /// <summary>
    /// base.Init runs first, then the current UseMagnetTime level fills the {0} slot of the
    /// localized text.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        int level = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level;
        congratulationText.text = string.Format(Localizator.Translate("ufolvlcongrats"), level);
    }
}
