using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Spine.Unity;
using DG.Tweening;

public class PeriodicMagnetController : MonoBehaviour
{
	[SerializeField]
	private Transform catsTransform;
	[SerializeField]
	private GameObject bubbleCatPrefab;
	[SerializeField]
	private Transform magnetParent;

	[SerializeField]
	private SkeletonAnimation skeletonAnimationHole;
	[SerializeField]
	private SoundName magnetSound;
	/// <summary>
	/// The hole enters from x = -5 and leaves toward x = +5, which are world and local X offsets
	/// used as off-screen positions.
	/// </summary>
	private float screenBordersShift = 5f;

	/// <summary>
	/// These are fallback phase lengths in seconds; StartMagnetProcess overwrites them from the
	/// Spine data.
	/// </summary>
	private float inAnimLength = 0.666f;
	private float mainAnimLength = 1.5f;
	private float outAnimLength = 0.666f;

	private BubbleCat first;
	private BubbleCat second;
	private bool magnetActivated;
	/// <summary>
	/// This flag makes sure the merged cat is created only once per run, whether by the tween
	/// callback or by MagnetWorkCompleted.
	/// </summary>
	private bool isNewCatBorn;
	private Sequence magnetProcess;

	public event System.Action FinishUsingPeriodicMagnetEvent;

	private Transform catsParent;

	private int newCatId;
	private Vector3 newCatPos;

	public bool GetMagnetActivatingState()
	{
		return magnetActivated;
	}

	public bool SetMergingPairFromActiveCats(List<Cat> cats)
	{
		// The handler is taken off before it is added, so repeated calls keep one; it goes at destroy.
		CatsLifeZone.LifeZoneCalculatedEvent -= LifeZoneCalculated;
		CatsLifeZone.LifeZoneCalculatedEvent += LifeZoneCalculated;

		System.Random rnd = new System.Random();

		// Only ids that have at least two cats are kept, because a merge needs a pair.
		var catsById = cats.GroupBy(x => x.GetId).Where(g => g.Count() >= 2).ToDictionary(t => t.Key, t => t.ToList());
		foreach (var id in catsById.Keys.ToList())
		{
			// Ids above 22 are dropped, so they are never picked for the magnet.
			if (id > 22)
			{
				catsById.Remove(id);
			}
		}

		if (catsById.Count > 0)
		{
			// The lowest eligible level is picked. For example, with cats of ids 3, 3, 5, 5 and 7,
			// id 3 is picked.
			int catId = catsById.Keys.Min();

			// No pair is made when catId + 1 is a multiple of CatsInEachRegion and no region
			// beyond the current one is open. For example, with 12 per region, id 11 gives 12 % 12
			// == 0.
			if ((catId + 1) % Constants.CatsInEachRegion == 0 && PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions)
				return false;

			// Ordering by random keys shuffles the cats, so Take(2) gives two different random
			// cats of that id.
			Cat[] catsList = catsById[catId].OrderBy(x => rnd.Next()).Take(2).ToArray();

			first = Instantiate(bubbleCatPrefab).GetComponent<BubbleCat>();
			first.Init(catsList[0].GetPosition, catsList[0].GetId);
			first.Refresh();
			first.transform.SetParent(catsTransform);
			// The real cats are removed as soon as their bubble copies exist, so the bubbles stand
			// in for them during the animation.
			catsList[0].KillMagnetedCat();
			second = Instantiate(bubbleCatPrefab).GetComponent<BubbleCat>();
			second.Init(catsList[1].GetPosition, catsList[1].GetId);
			second.Refresh();
			second.transform.SetParent(catsTransform);
			catsList[1].KillMagnetedCat();
			return true;
		}
		else
		{
			return false;
		}
	}

	private void LifeZoneCalculated()
	{
		Vector3 center = CatsLifeZone.GetCenterOfZone;
		// The hole and magnet parent follow the centre of the life zone each time it is
		// recalculated.
		this.skeletonAnimationHole.transform.localPosition = center;
		magnetParent.localPosition = center;
	}

	private void OnDestroy()
	{
		CatsLifeZone.LifeZoneCalculatedEvent -= LifeZoneCalculated;
	}

	private void ResetCats()
	{
		Destroy(first.gameObject);
		Destroy(second.gameObject);
	}

	public void MagnetWorkCompleted()
	{
		// The guard makes a second call, from the sequence end or from outside, do nothing once a
		// run has completed.
		if (!magnetActivated)
			return;

		skeletonAnimationHole.AnimationState.ClearTracks();
		skeletonAnimationHole.gameObject.SetActive(false);

		// If this runs before the main-phase callback, the cat is still created, but with willShow
		// false.
		if (!isNewCatBorn)
			BornNewCat(false);

		ResetCats();

		if (FinishUsingPeriodicMagnetEvent != null)
			FinishUsingPeriodicMagnetEvent();

		magnetActivated = false;
		isNewCatBorn = false;
	}

	public void StartMagnetProcess()
	{
		magnetActivated = true;

		//set current animation length
		float timeScale = skeletonAnimationHole.timeScale;

		// Durations are divided by timeScale to get real playback time. For example, a 1.0 s clip
		// at timeScale 2 takes 0.5 s.
		inAnimLength = skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("in").duration / timeScale;
		mainAnimLength = skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("main").duration / timeScale;
		outAnimLength = skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("out").duration / timeScale;

		magnetProcess = DOTween.Sequence();

		SoundController.Play2D(magnetSound);

		// The merged cat is one level above the pair, placed at the midpoint of the two bubbles.
		// For example, bubbles at (0,0) and (2,0) give (1,0).
		newCatId = first.GetId() + 1;
		newCatPos = (first.GetPos() + second.GetPos()) / 2;

		// The hole starts off to the left at x = -5, 1 unit above the midpoint.
		skeletonAnimationHole.gameObject.transform.position = new Vector3(screenBordersShift * -1, newCatPos.y + 1, newCatPos.z);
		skeletonAnimationHole.gameObject.SetActive(true);
		skeletonAnimationHole.AnimationState.SetAnimation(0, "in", false);
		skeletonAnimationHole.AnimationState.AddAnimation(0, "main", false, 0);
		skeletonAnimationHole.AnimationState.AddAnimation(0, "out", false, 0);

		magnetProcess.OnComplete(MagnetWorkCompleted);
		// Each AppendInterval adds a phase of that length, and the Join calls that follow run in
		// parallel with it.
		magnetProcess.AppendInterval(inAnimLength);
		// In the in phase, the bubbles move to 0.5 left and 0.5 right of the midpoint and 0.5
		// below it.
		magnetProcess.Join(first.transform.DOLocalMove(new Vector3(newCatPos.x - 0.5f, newCatPos.y - 0.5f, newCatPos.z), inAnimLength));
		magnetProcess.Join(second.transform.DOLocalMove(new Vector3(newCatPos.x + 0.5f, newCatPos.y - 0.5f, newCatPos.z), inAnimLength));
		magnetProcess.Join(skeletonAnimationHole.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y + 1, newCatPos.z), inAnimLength));
		magnetProcess.AppendInterval(mainAnimLength);
		// In the main phase, both bubbles meet at the midpoint and shrink to zero while the hole
		// drops to 0.5 above it.
		magnetProcess.Join(first.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y, newCatPos.z), mainAnimLength));
		magnetProcess.Join(second.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y, newCatPos.z), mainAnimLength));
		magnetProcess.Join(first.transform.DOScale(0, mainAnimLength));
		magnetProcess.Join(second.transform.DOScale(0, mainAnimLength));
		magnetProcess.Join(skeletonAnimationHole.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y + 0.5f, newCatPos.z), mainAnimLength).OnComplete(() =>
		{
			// The new cat appears and the merge cloud plays exactly when the main phase ends,
			// before the out phase starts.
			BornNewCat(true);
			MergeCloudObjectScript mergeCloud = MergeCloudObjectsPool.GetMergeCloud();
			mergeCloud.Show(newCatPos, Vector3.one * 0.3f);
		}));
		magnetProcess.AppendInterval(outAnimLength);
		// In the out phase, the hole leaves to x = +5; when the whole sequence completes,
		// MagnetWorkCompleted runs.
		magnetProcess.Join(skeletonAnimationHole.transform.DOLocalMove(new Vector3(screenBordersShift, newCatPos.y + 1, newCatPos.z), outAnimLength));
	}

	private void BornNewCat(bool willShow)
	{
		// The cat is created 1 unit below the merge point and at the same depth.
		GameController.Instance.CreateCat(newCatId, new Vector3(newCatPos.x, newCatPos.y - 1, newCatPos.z), false, willShow);
		isNewCatBorn = true;
	}



}
