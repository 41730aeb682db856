/*
 * On initialisation, fills the translated laboratory congratulation template with two values: the
 * current ChanceToGetHigherCatLevel level and the Value that ImprovementsDB lists for that level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class KittyLaboratoryLevelUpgradeBoughtPopup : FallAnimationPopup
{
	[SerializeField]
	private Text congratulationText;

	protected override void Init()
	{
		base.Init();
		int level = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel).Level;
		float value = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.ChanceToGetHigherCatLevel, level).Value;
		congratulationText.text = string.Format(Localizator.Translate("catslaboratorylvlcongrats"), level, value);
	}
}
