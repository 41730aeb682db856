/*
 * On initialisation, shows a number sprite for the last opened region: how many of its cats remain
 * unopened, plus one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class LockedRegionPopup : FallAnimationPopup
{
	[Header("Settings of popup window")]
	[SerializeField]
	private Image numberImage;

	[SerializeField]
	private Sprite[] numbers;

	protected override void Init()
	{
		base.Init();
		int lastOpenedRegion = PlayerData.PlayerProgressData.GetCountOpenedRegions - 1;
		// For example, with 12 cats per region and 5 opened, 8 is shown, taken from numbers[7].
		int shownNumber = Constants.CatsInEachRegion - PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(lastOpenedRegion) + 1;
		numberImage.sprite = numbers[shownNumber - 1];
	}
}
