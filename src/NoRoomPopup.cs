/*
 * Shows how many cats from a given cat's region the player holds, with every cat image set to that
 * cat's sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoRoomPopup : ScaleGrowUpAnimationPopup
{
	[Header("Settings of popup window")]
	[SerializeField]
	private Image[] catImages;

	[SerializeField]
	private Text countText;

	public void SetCatId(int idCat)
	{
		CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
		Sprite changedCatSprite = catInfo.ChangedCatSprite;
		// Only region 0 adds capsules to the count. For example, 3 capsules plus 5 cats shows
		// 8/16, and the total is always shown out of a fixed 16.
		int count = ((catInfo.IdRegion != 0) ? 0 : PlayerData.PlayerResourcesData.GetCountCapsules);
		count += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.IdRegion);
		foreach (Image image in catImages)
		{
			image.sprite = changedCatSprite;
		}
		countText.text = string.Format("{0}/16", count);
	}
}
