/*
 * Time-limited purchase offer window with an idle animation and a countdown. Awake wires the
 * store's purchase-complete event and the time controller's update event, fetches the offer timer
 * and starts the looping animations. The timer is unpaused once the window finishes opening. Each
 * update writes the remaining time, and once the timer is done it unsubscribes and stops the
 * offer. Pressing yes starts a purchase, and a static flag lets the static completion handler
 * react only to purchases started here.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OfferPurchasePopup : ScaleGrowUpAnimationPopup
{
	[SerializeField]
	private Text timerText;

	[SerializeField]
	private StoreElem offerPurchasesElem;

	[SerializeField]
	private GameObject tipSale;

	[SerializeField]
	private GameObject kittyInSpace;

	[SerializeField]
	private Image rocketStart;

	[SerializeField]
	private Image rocketFinish;

	[SerializeField]
	private Image stars;

	/// <summary>
	/// Static because the completion handler is static; every instance shares this one flag.
	/// </summary>
	private static bool isBuying;

	private TimerObject timerOffer;

	[Header("Звуки")]
	[SerializeField]
	private SoundName fineBuySound;

	[SerializeField]
	private SoundName badBuySound;

	private void Awake()
	{
		AnimTimeDisappear = 0.4f;
		offerPurchasesElem.Init();
		// Removing the handler before adding it keeps at most one subscription, even when the
		// popup is created again.
		StoreController.Instance.BuyCompliteEvent -= BuyCompliteHandler;
		StoreController.Instance.BuyCompliteEvent += BuyCompliteHandler;
		StoreController.Instance.SetSounds(fineBuySound, badBuySound);
		TimeController.Instance.OnUpdateEvent += OnUpdateTimeControllerHandler;
		timerOffer = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);
		LaunchIdleAnim();
		Analitics.OfferPurchasePopupOpened();
	}

	private void LaunchIdleAnim()
	{
		float offset = UnityEngine.Random.Range(15f, 30f);
		float duration = UnityEngine.Random.Range(1f, 2f);
		kittyInSpace.transform.DOLocalMoveY(kittyInSpace.transform.localPosition.y + offset, duration).SetLoops(-1, LoopType.Yoyo);
		rocketStart.DOFade(0f, 1.5f).SetLoops(-1, LoopType.Yoyo);
		rocketFinish.DOFade(1f, 1.5f).SetLoops(-1, LoopType.Yoyo);
		stars.DOFade(1f, 0.6f).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnUpdateTimeControllerHandler()
	{
		TimeSpan timeLeft = TimeController.Instance.GetTimeLeft(timerOffer, TimeController.Instance.GetCurrentTime());
		// Casting TotalHours keeps hours beyond 24, for example 30 h rather than 1 day 6 h.
		timerText.text = GameHelper.GetTimeStringLikeTimer((int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
		if (timerOffer.IsDone)
		{
			TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
			OfferPurchasesController.StopOfferPurchase();
		}
	}

	protected override void OnOpenWindowComplete()
	{
		base.OnOpenWindowComplete();
		timerOffer.SetPause(false, TimeController.Instance.GetCurrentTime());
	}

	protected override void OnPressYes()
	{
		// Presses are ignored while any store purchase is already in progress.
		if (!StoreElem.IsPurchaseProcess)
		{
			isBuying = true;
			offerPurchasesElem.TryBuy();
		}
	}

	private static void BuyCompliteHandler(int count, TypeMoney typeMoney)
	{
		// Purchases not started from this popup leave the flag false and are ignored. The first
		// matching completion unsubscribes the handler.
		if (!isBuying)
		{
			return;
		}
		isBuying = false;
		Debug.Log("STOP OFFERR");
		StoreController.Instance.BuyCompliteEvent -= BuyCompliteHandler;
		OfferPurchasesController.StopOfferPurchase();
	}

	public override void Close()
	{
		// While the offer is still running, closing enables the main window's offer button and
		// moves the window toward that button's screen position.
		if (!timerOffer.IsDone)
		{
			tipSale.SetActive(false);
			GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(true);
			Vector3 buttonScreenPosition = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetOfferPurchaseButtonPosition);
			PopupWindowRectTransform.DOMove(buttonScreenPosition, AnimTimeDisappear).SetEase(EasyClose);
		}
		// Removing the handler again is harmless if the update handler already removed it.
		TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
		base.Close();
	}
}
