/*
 * On initialisation, shows the translated template with the StartCatLevel improvement level plus
 * one, using the same key as the evolved popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class KittyLevelUpgradeBoughtPopup : FallAnimationPopup
{
	[SerializeField]
	private Text congratulationText;

	protected override void Init()
	{
		base.Init();
		int level = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel).Level;
		level++;
		congratulationText.text = string.Format(Localizator.Translate("catstronautlvlcongrats"), level);
	}
}
