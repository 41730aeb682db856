/*
 * Shows idle-time hints to a player who stops acting. Start subscribes to game events, and each
 * cat click, purchase, merge, region change or popup count change calls StartDoNothing, which
 * clears the hint and restarts the DoNothing timer. When the timer ends, CalculateHint picks a
 * merge, cat-click or capsule hint and assigns the state property, whose setter drives the
 * tutorial hand or the laboratory panel. No hint is picked while the tutorial is using the hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static BasePopup;

public class SmartHintController : MonoBehaviour
{
	private hintType currentState;

	[Header("Hint elements:")]
	[SerializeField]
	private LaboratoryPanel panel;
	[SerializeField]
	private TutorialHand tutorialHand;
	[SerializeField]
	private BestBuy bestBuyButton;
	[SerializeField]
	private ButtonInLaboratory catShopButton;
	[SerializeField]
	private ButtonInLaboratory upgradeButton;

	private bool isAttentionHint;
	private bool firstMerge;

	/// <summary>
	/// Seconds of inactivity before a hint: 10 while exactly one region is open, otherwise 20.
	/// </summary>
	private int silenceTime => PlayerData.PlayerProgressData.GetCountOpenedRegions == 1 ? 10 : 20;

	/// <summary>
	/// Assigning a value starts that hint's effect. isAttentionHint is updated only after the
	/// switch, so the none case still sees whether the previous hint was a panel highlight.
	/// </summary>
	private hintType state
	{
		get => currentState;
		set
		{
			currentState = value;
			switch (currentState)
			{
				case hintType.none:
					tutorialHand.StopCurrentAction();
					tutorialHand.gameObject.SetActive(false);
					ResetAttentionHint();
					break;
				case hintType.click:
					StartCatClickHint();
					break;
				case hintType.merge:
					StartMergeHint();
					break;
				case hintType.upgrade:
					panel.SetAttentionOnButton(upgradeButton, true);
					break;
				case hintType.bestbuy:
					panel.SetAttentionOnButton(bestBuyButton, true);
					break;
				case hintType.shop:
					panel.SetAttentionOnButton(catShopButton, true);
					break;
				case hintType.capsule:
					CapsuleClickHint();
					break;
			}
			isAttentionHint = currentState != hintType.none;
		}
	}

	private void Start() {
		SubscribeListeners();
		StartDoNothing();
	}

	private void SubscribeListeners() {
		GameController.Instance.CatController.CatClickEvent += CatClickListener;
		CatShopPopup.CatBought += CatBoughtListener;
		bestBuyButton.BestBuyEvent += BestBuyListener;
		UpgradeShopPopup.UpgradeBought += UpgradeBoughtListener;
		CatController.CatsMergedEvent += MergeListener;
		GuiController.Instance.StartChangeRegionEvent += newRegion => StartDoNothing();
		CountPopupsChangedEvent += count => StartDoNothing();
	}

	private void CatClickListener() => StartDoNothing();
	private void CatBoughtListener() => StartDoNothing();
	private void UpgradeBoughtListener() => StartDoNothing();
	private void BestBuyListener() => StartDoNothing();

	private void MergeListener(int empty) {
		firstMerge = true;
		StartDoNothing();
	}

	/// <summary>
	/// Leaves the hand alone while the tutorial uses it, but always restarts the idle timer.
	/// StopAllCoroutines keeps a single DoNothing countdown running.
	/// </summary>
	private void StartDoNothing() {
		if(tutorialHand.isUsingForTutorial == false)
			state = hintType.none;
		StopAllCoroutines();
		StartCoroutine(DoNothing());
	}

	private void StartDoNothingWithCondition(int count) {
		if(count < 1)
			StartDoNothing();
	}

	private IEnumerator DoNothing()
	{
		yield return new WaitForSeconds(silenceTime);
		if(!tutorialHand.isUsingForTutorial)
			CalculateHint();
	}

	private void CalculateHint()
	{
		// Returns without restarting the timer, so hints stay off until an event calls
		// StartDoNothing.
		if (PlayerData.PlayerProgressData.GetLevelOfUniverse(0) > 0) return;

		if (PlayerData.PlayerProgressData.GetCountOpenedRegions > 2) return;

		// Until the cat shop tutorial is passed, only merge and capsule hints are offered, and
		// none while a panel highlight is showing.
		if (!PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.CatShopEnable)) {
			if(isAttentionHint) return;
			if(StartMergeHint()) return;
			if (isCapsuleOnLocation()) {
				state = hintType.capsule;
				return;
			}
			StartDoNothing();
			return;
		}

		// In the first minute before any merge, the idle timer restarts and a merge hint is shown.
		if(Time.timeSinceLevelLoad < 60 && !firstMerge) {
			StartDoNothing();
			if (StartMergeHint()) {
				return;
			}
		} else if (isCatsOnLocation()) {
			state = hintType.click;
		} else if (isCapsuleOnLocation()) {
			state = hintType.capsule;
		} else {
			StartDoNothing();
		}
			
	}

	public void ResetMergeCount() => firstMerge = false;

	/// <summary>
	/// On failure it restarts the idle timer itself.
	/// </summary>
	private bool StartMergeHint()
	{
		if (!SetMergeHint(GameController.Instance.CatController.GetAllActiveCats())) {
			StartDoNothing();
			return false;
		}
		return true;
	}

	private void StartCatClickHint()
	{
		if (GameController.Instance)
		{
			SetCatClickHint(GameController.Instance.CatController.GetAllActiveCats());
		}
	}

	private bool isCapsuleOnLocation() => GameController.Instance.CapsuleController.GetActiveCapsules().Count > 0;

	private void CapsuleClickHint()
	{
		if (GameController.Instance)
		{
			var capsules = GameController.Instance.CapsuleController.GetActiveCapsules();
			// Only the first active capsule is targeted. StopClickOnCapsule unsubscribes itself
			// when that capsule opens.
			tutorialHand.transform.position = capsules[0].transform.position;
			tutorialHand.StartMoveTotransformAndClicking(capsules[0].transform);
			capsules[0].CapsuleOpenedEvent += StopClickOnCapsule;
		}
	}

	public void SetHintType(hintType type, Transform target = null)
	{
		state = type;
		// Overrides the setter's flag so that it is true only for the three panel-button hints,
		// not for the hand hints.
		isAttentionHint = state == hintType.upgrade || state == hintType.bestbuy || state == hintType.shop;
	}

	public void StopAllHints() => state = hintType.none;

	public void StopClickOnCapsule(Capsule capsule)
	{
		StartDoNothing();
		capsule.CapsuleOpenedEvent -= StopClickOnCapsule;
	}

	private void ResetAttentionHint()
	{
		if (!isAttentionHint) return;
		panel.ResetAttentions();
	}

	private bool SetMergeHint(List<Cat> cats)
	{
		var rnd = new System.Random();
		// Groups active cats by id and keeps ids with at least two cats. Ids above 22 are then
		// dropped, and the highest remaining id is hinted.
		var catDictionary = cats.GroupBy(x => x.GetId)
			.Where(g => g.Count() >= 2)
			.ToDictionary(t => t.Key, t => t.ToList());

		var keysToRemove = catDictionary.Keys.ToList();
		foreach (var key in keysToRemove)
		{
			if (key > 22)
			{
				catDictionary.Remove(key);
			}
		}

		if (catDictionary.Count > 0)
		{
			var key = catDictionary.Keys.Max();
			// не запускать подсказку для определенных номеров кошек если они не открыты
			// №6, №12, №18, №24, №30 и т.д - запрещено
			if ((key + 1) % Constants.CatsInEachRegion == 0 && PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions)
			{
				// For example, with CatsInEachRegion 6 and id 5, (5 + 1) % 6 == 0, so no hint is
				// shown while the actual region is the last opened one or beyond.
				return false;
			}

			// Two random cats of that id; the hand drags pair[1] onto pair[0].
			var pair = catDictionary[key].OrderBy(x => rnd.Next()).Take(2).ToArray();
			// Positions are read through delegates, so the hand follows the cats if they or the
			// camera move.
			Func<Vector3> from = () => Camera.main.WorldToScreenPoint(pair[1].GetVector3Position);
			Func<Vector3> to = () => Camera.main.WorldToScreenPoint(pair[0].GetVector3Position);


			tutorialHand.gameObject.SetActive(true);
			tutorialHand.transform.position = Camera.main.WorldToScreenPoint(pair[1].GetVector3Position);
			tutorialHand.CreateExampleCat(pair[1].transform);
			tutorialHand.Merging(pair[1].transform, pair[0].transform, from, to);
			return true;
		}
		return false;
	}

	private bool isCatsOnLocation() => GameController.Instance.CatController.GetAllActiveCats().Count > 0;

	private void SetCatClickHint(List<Cat> cats) 
	{
		// Expects a nonempty list. It picks the cat with the highest id and keeps the earliest one
		// on ties.
		Cat maxLevel = cats[0];
		for(int i = 1; i < cats.Count; i++)
		{
			if(cats[i].GetId > maxLevel.GetId)
				maxLevel = cats[i];
		}
		tutorialHand.transform.position = maxLevel.transform.position;
		tutorialHand.StartMoveTotransformAndClicking(maxLevel.transform);
	}
}
