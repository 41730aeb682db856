/*
 * Shows one cat in the wiki list, with a placeholder sprite until the cat is opened and a marker
 * while an opened cat hasn't been viewed in the wiki; a click runs the given callback, then opens
 * the detail popup for that cat.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WikiCatButtonScript : MonoBehaviour,IPointerClickHandler
{
	[SerializeField]
	private Image catImage;
	[SerializeField]
	private Sprite defaultCatSprite;
	[SerializeField]
	private Transform importantIco;
	private int idCat;
	private Action callBack;

	public void Init(int idCat, bool isOpened, Action callBack)
	{
		this.callBack = callBack;
		this.idCat = idCat;
		catImage.sprite = !isOpened ? defaultCatSprite : CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).CatSprite;
		importantIco.gameObject.SetActive(isOpened && !PlayerData.PlayerProgressData.IsCatShowedInWiki(idCat));
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (callBack != null)
		{
			callBack();
		}
		GuiController.Instance.OpenWikiDetailPopup(idCat);
	}
}
