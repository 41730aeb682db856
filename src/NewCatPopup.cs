/*
 * Presents a newly opened cat and animates the region progress it adds. SetCatInfo has to run
 * before the window finishes opening, because it stores the region id and the opened count that
 * OnOpenWindowComplete reads later. SetCatInfo also draws the bar one step behind.
 * OnOpenWindowComplete then pulses the cat and fills the bar to the new count. When that completes
 * the region, it swaps the bar for the region icon. Close pays one diamond through a reward
 * animation before the base close runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NewCatPopup : FallAnimationPopup
{
	[Header("Settings of popup window")]
	[SerializeField]
	private Image imageCat;

	[SerializeField]
	private Text nameCat;

	[SerializeField]
	private Text descriptionCat;

	[SerializeField]
	private Transform progressTransform;

	[SerializeField]
	private ProgressBar progress;

	[SerializeField]
	private Text progressText;

	[SerializeField]
	private Transform regionTransform;

	[SerializeField]
	private Image imageIconRegion;

	[SerializeField]
	private Image bonusDiamond;

	[SerializeField]
	private SoundName openNewCatSound;

	private int idRegion;

	private int openedCats;

	public void SetCatInfo(int idCat)
	{
		Analitics.CatWasOpened(idCat);
		SoundController.Play2D(openNewCatSound);
		CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
		idRegion = catInfo.IdRegion;
		imageCat.sprite = catInfo.ChangedCatSprite;
		nameCat.text = Localizator.Translate(catInfo.ChangedName);
		descriptionCat.text = Localizator.Translate(catInfo.ChangedDescription);
		regionTransform.gameObject.SetActive(false);
		// Example: 5 cats counted in the region gives 4, so the bar starts at 3 and later animates
		// to 4.
		openedCats = PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(idRegion) - 1;
		// A count of one gives zero here, which is treated as a full region. With N cats per
		// region, the bar then starts at N-1 and fills to N, which sets off the region reveal.
		if (openedCats == 0)
		{
			openedCats = Constants.CatsInEachRegion;
		}
		progress.SetFillAmount((float)(openedCats - 1) / Constants.CatsInEachRegion);
		progressText.text = string.Format("{0}/{1}", openedCats - 1, Constants.CatsInEachRegion);
	}

	protected override void OnOpenWindowComplete()
	{
		base.OnOpenWindowComplete();
		// The shrink-and-grow pulse runs as 4 yoyo loops of the whole sequence.
		Sequence sequence = DOTween.Sequence().SetLoops(4, LoopType.Yoyo);
		sequence.Append(imageCat.transform.DOScale(Vector3.one * 0.9f, 0.4f)).Append(imageCat.transform.DOScale(Vector3.one, 0.4f));
		// On the very first cat, the progress bar is hidden and none of the fill or region
		// animations run.
		if (PlayerData.PlayerProgressData.GetCountOpenedCats() == 1)
		{
			progressTransform.gameObject.SetActive(false);
			return;
		}
		// The text changes to the new count only when the fill finishes, so it never runs ahead of
		// the bar.
		progress.StartFilling((float)openedCats / Constants.CatsInEachRegion, 0.6f, true, delegate
		{
			progressText.text = string.Format("{0}/{1}", openedCats, Constants.CatsInEachRegion);
		});
		Sequence progressSequence = DOTween.Sequence();
		progressSequence.Append(progressTransform.DOScale(Vector3.one * 1.2f, 0.3f)).Append(progressTransform.DOScale(Vector3.one, 0.3f));
		// When the region is complete, the bar shrinks to 0.1 after a 0.6 s delay. Its callback
		// then swaps in the region icon at 0.1 scale, which grows back to full size.
		if (openedCats == Constants.CatsInEachRegion)
		{
			Analitics.RegionWasOpened(idRegion);
			imageIconRegion.sprite = CatsAndUniversesDB.GetChangingRegionIconEnabled(0, idRegion);
			TweenCallback action = delegate
			{
				progressTransform.gameObject.SetActive(false);
				regionTransform.gameObject.SetActive(true);
				regionTransform.transform.localScale = Vector3.one * 0.1f;
			};
			progressSequence.Append(progressTransform.DOScale(Vector3.one * 0.1f, 0.6f).SetDelay(0.6f).OnComplete(action));
			progressSequence.Append(regionTransform.DOScale(Vector3.one, 0.6f));
		}
	}

	public override void Close()
	{
		// If ShowInterstitial returns true, Close returns without closing or paying the diamond,
		// except when exactly seven cats are opened.
		if (AdsBehaviour.ShowInterstitial() && PlayerData.PlayerProgressData.GetCountOpenedCats() != 7)
		{
			return;
		}
		// Runs after the diamond animation: credits one diamond, stops the bar fill, then closes.
		Action onComplete = delegate
		{
			PlayerData.PlayerResourcesData.AddMoney(1.0, TypeMoney.Diamond, true);
			progress.StopFilling();
			base.Close();
		};
		GuiController.Instance.ResourceAnimator.SetAnimation(bonusDiamond, TypeMoney.Diamond, onComplete, 1, 0.25f, 0.1f, true).AddSound(true, false);
	}
}
