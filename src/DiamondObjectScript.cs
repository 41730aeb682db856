/*
 * Plays a diamond pickup effect. Show places the object, mirrors it and starts a Spine jump
 * animation; 0.9 s later the skeleton is swapped for an info display that rises, flashes a shine
 * and fades, optionally crediting the stored amount. When that sequence ends, Reset hides
 * everything and raises DiamondShowedAction with this instance. Init must run before Show.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class DiamondObjectScript : MonoBehaviour
{
	public Action<DiamondObjectScript> DiamondShowedAction;

	[SerializeField]
	private SkeletonAnimation skeletonAnimationOfDiamond;

	[SerializeField]
	private Transform diamondBoneTransform;

	[SerializeField]
	private GameObject diamondInfoGameObject;

	[SerializeField]
	private Transform shineTransform;

	[SerializeField]
	private SoundName diamondSound;

	private MeshRenderer diamondMeshRenderer;
	private GameObject skeletonAnimationGameObject;
	private Transform diamondInfoTranform;
	private Transform myTransform;
	private SpriteGroup spriteGroup;
	private Vector3 baseScale;
	/// <summary>
	/// Amount passed to Show, kept until the delayed swap credits it, then cleared to 0.
	/// </summary>
	private ulong pendingDiamonds;

	public void Init()
	{
		skeletonAnimationGameObject = skeletonAnimationOfDiamond.gameObject;
		diamondInfoTranform = diamondInfoGameObject.transform;
		spriteGroup = diamondInfoGameObject.GetComponent<SpriteGroup>();
		myTransform = transform;
		// Captured once so each Show starts from this scale, not one already mirrored by an
		// earlier Show.
		baseScale = myTransform.localScale;
		diamondMeshRenderer = skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
	}

	public void Show(Vector3 position, ulong diamonds, bool addToDiamonds)
	{
		pendingDiamonds = diamonds;

		skeletonAnimationGameObject.SetActive(true);
		diamondInfoGameObject.SetActive(false);

		myTransform.position = position;
		var scale = baseScale;
		myTransform.localScale = scale;

		// Outside the safe zone, x is mirrored when local x is above 0 (x = 2 gives -1, x = -2
		// keeps 1); inside it, the mirror is a coin flip.
		if (!CatsLifeZone.IsPointInSafeZone(myTransform.localPosition))
			scale.x *= myTransform.localPosition.x > 0 ? -1 : 1;
		else
			scale.x *= UnityEngine.Random.value > 0.5f ? -1 : 1;

		myTransform.localScale = scale;

		skeletonAnimationOfDiamond.state.ClearTrack(1);
		skeletonAnimationOfDiamond.state.SetAnimation(1, "coin_jump", false);

		DOVirtual.DelayedCall(0.05f, () => diamondMeshRenderer.enabled = true);
		DOVirtual.DelayedCall(0.9f, () => StartShowAniamtionDiamond(addToDiamonds));
	}

	private void StartShowAniamtionDiamond(bool addToDiamonds)
	{
		skeletonAnimationGameObject.SetActive(false);
		diamondInfoGameObject.SetActive(true);

		diamondInfoTranform.position = diamondBoneTransform.position;

		if (addToDiamonds)
			PlayerData.PlayerResourcesData.AddMoney(pendingDiamonds, TypeMoney.Diamond, true);

		pendingDiamonds = 0;

		SoundController.Play2D(diamondSound);

		Sequence sequence = DOTween.Sequence();
		// The appended and joined tweens start together: the info rises 1 unit over 1 s. The shine
		// grows to 6 by 0.25 s, shrinks to 0.1 by 0.5 s and turns 90 degrees meanwhile. Alpha
		// fades from 1 to 0 between 0.5 and 1 s.
		sequence.Append(diamondInfoTranform.DOLocalMoveY(diamondInfoTranform.localPosition.y + 1, 1f, false));
		sequence.Join(shineTransform.DOScale(6f, 0.25f));
		sequence.Join(shineTransform.DOLocalRotate(new Vector3(0, 0, 90f), 0.5f, RotateMode.LocalAxisAdd));
		sequence.Join(shineTransform.DOScale(0.1f, 0.25f).SetDelay(0.25f));
		sequence.Join(DOVirtual.Float(1f, 0f, 0.5f, alpha => spriteGroup.Alpha = alpha).SetDelay(0.5f));
		sequence.OnComplete(Reset);
	}

	private void Reset()
	{
		spriteGroup.Alpha = 1;
		skeletonAnimationGameObject.SetActive(false);
		diamondInfoGameObject.SetActive(false);
		diamondMeshRenderer.enabled = false;
		shineTransform.localEulerAngles = Vector3.zero;

		DiamondShowedAction?.Invoke(this);
	}
}
