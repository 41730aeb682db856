/*
 * On initialisation, shows the fraction from GetFakeAmountProgressOpenedCat on the bar and as a
 * two-decimal percentage, for example 0.4567 displays as 45.67%.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressPlanetPopup : FallAnimationPopup
{
	[SerializeField]
	private ProgressBar progress;

	[SerializeField]
	private Text progressText;

	protected override void Init()
	{
		base.Init();
		float fakeAmountProgressOpenedCat = GameHelper.GetFakeAmountProgressOpenedCat();
		progressText.text = string.Format("{0:0.00}%", fakeAmountProgressOpenedCat * 100f);
		progress.SetFillAmount(fakeAmountProgressOpenedCat);
	}
}
