/*
 * Fills the congratulation text with the current auto-collect coins level and that level's value
 * times ten, as arguments 0 and 1 of the localized template.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;


public class KittyBankUpgradeBoughtPopup : FallAnimationPopup
{
    [SerializeField]
    private Text congratulationText;


    protected override void Init()
    {
        base.Init();

        var level = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level;
        var bankInterval = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.AutoCollectCoins, level).Value * 10;

        this.congratulationText.text = string.Format(Localizator.Translate("kittybankcongrats"), level, bankInterval);
    }
}
