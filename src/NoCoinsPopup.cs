/*
 * Offers coins to a player who is short of them, worth forty seconds of income, paid for either
 * with diamonds or by watching a rewarded video. Awake runs Init, which computes the reward, fills
 * the texts, and greys out the video button behind a loader while no rewarded video is loaded.
 * Start then polls every half second until a video is loaded and re-enables the button. A
 * successful diamond payment, or a finished video, credits the coins and presses yes. A failed
 * payment shakes the diamond button instead.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoCoinsPopup : FallAnimationPopup
{
	[Header("Settings of popup window")]
	[SerializeField]
	private GameObject loader;

	[SerializeField]
	private Button videoButton;

	[SerializeField]
	private Image videoButtonImage;

	[SerializeField]
	private Sprite videoButtonGreen;

	[SerializeField]
	private Sprite videoButtonGray;

	[SerializeField]
	private Text offeredAmountTitle;

	[SerializeField]
	private int diamondAmount;

	[SerializeField]
	private Image diamondButton;

	[SerializeField]
	private Text diamondAmountText;

	[Space]
	[SerializeField]
	private Image coinsIcon;

	[SerializeField]
	private Text coinsReward;

	private double rewardAmount;

	private bool IsAdsLoaded
	{
		get
		{
			return DordevelLocator.getPlugin().IsRewardedVideoLoaded;
		}
	}

	protected override void Init()
	{
		base.Init();
		// The reward is income per second times 40: for example, 2.5 coins per second offers 100
		// coins.
		rewardAmount = PlayerData.PlayerResourcesData.CoinsPerSecond * 40f;
		SetCoinsDiamonds();
		videoButton.gameObject.SetActive(true);
		if (!IsAdsLoaded)
		{
			loader.SetActive(true);
			offeredAmountTitle.gameObject.SetActive(false);
			videoButtonImage.sprite = videoButtonGray;
			videoButton.interactable = false;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void LaunchSliding(GameObject target)
	{
		float offset = UnityEngine.Random.Range(5f, 15f);
		float duration = UnityEngine.Random.Range(1f, 2f);
		target.transform.DOLocalMoveY(target.transform.localPosition.y + offset, duration).SetLoops(-1, LoopType.Yoyo);
	}

	private void Start()
	{
		StartCoroutine(AdsDebug());
	}

	private IEnumerator SlidingDelay(float time, GameObject target)
	{
		yield return new WaitForSeconds(time);
		LaunchSliding(target);
	}

	private void SetCoinsDiamonds()
	{
		diamondAmountText.text = diamondAmount.ToString();
		coinsReward.text = GameHelper.FormatPrice(rewardAmount, true);
	}

	private IEnumerator AdsDebug()
	{
		while (!IsAdsLoaded)
		{
			yield return new WaitForSeconds(0.5f);
		}
		videoButton.gameObject.SetActive(IsAdsLoaded);
		offeredAmountTitle.gameObject.SetActive(true);
		videoButtonImage.sprite = videoButtonGreen;
		loader.SetActive(false);
		videoButton.interactable = true;
	}

	public void GetByDiamonds()
	{
		// RemoveMoney reports whether the diamonds were taken. If they were not, nothing is
		// credited and the button is animated instead.
		if (PlayerData.PlayerResourcesData.RemoveMoney(diamondAmount, TypeMoney.Diamond, true, false))
		{
			GetAndClosePopup();
		}
		else
		{
			AnimateButton();
		}
	}

	public void GetByAds()
	{
		// OnWatchComplete is passed as the completion callback, so coins are only paid after the
		// video reports completion.
		AdsBehaviour.ShowRewardInterstitial(OnWatchComplete, null);
	}

	private void OnWatchComplete()
	{
		Action onComplete = delegate
		{
			GetAndClosePopup();
			Analitics.AdsShowNoCoins();
		};
		// Five coin icons fly from the reward icon, and the coins are credited only in onComplete,
		// after the animation ends.
		GuiController.Instance.ResourceAnimator.SetAnimation(coinsIcon, TypeMoney.Coin, onComplete, 5, 0.25f, 0.1f, true).AddTextVisual(coinsReward, rewardAmount).AddSound(true, true);
	}

	private void GetAndClosePopup()
	{
		PlayerData.PlayerResourcesData.AddMoney(rewardAmount, TypeMoney.Coin, true);
		PressYes();
	}

	private void AnimateButton()
	{
		// Completes any running shake first, back at its start, so repeated taps do not stack offsets.
		diamondButton.transform.DOKill(true);
		diamondButton.transform.DOShakePosition(0.25f, Vector3.left, 10, 90f);
		// After a failed payment, the diamond button stays on the grey sprite that the video
		// button uses.
		diamondButton.sprite = videoButtonGray;
	}
}
