/*
 * On initialisation, fills the translated congratulation template with the player's stored
 * StartCatLevel improvement level plus one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class KittyEvolvedPopup : FallAnimationPopup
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
