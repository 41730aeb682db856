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
		// Capsules count toward the limit only for region 0.
		int num = ((catInfo.IdRegion != 0) ? 0 : PlayerData.PlayerResourcesData.GetCountCapsules);
		num += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.IdRegion);
		Image[] array = catImages;
		foreach (Image image in array)
		{
			image.sprite = changedCatSprite;
		}
		// The field holds at most sixteen cats.
		countText.text = string.Format("{0}/16", num);
	}
}
