/*
 * Plays a one-shot Spine "expl" animation at the given local position and scale. Its renderer is
 * enabled 0.01 s later, and at 0.5 s Reset hides it again and raises CloudShowedAction with this
 * instance. Init must run first to cache the renderer.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class MergeCloudObjectScript : MonoBehaviour
{
	public Action<MergeCloudObjectScript> CloudShowedAction;

	[SerializeField]
	private SkeletonAnimation skeletonAnimationOfDiamond;

	private MeshRenderer meshRenderer;
	private Transform myTransform;

	public void Init()
	{
		myTransform = transform;
		meshRenderer = skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
	}

	public void Show(Vector3 position, Vector3 scale)
	{
		myTransform.localPosition = position;
		myTransform.localScale = scale;

		skeletonAnimationOfDiamond.state.ClearTrack(0);
		skeletonAnimationOfDiamond.state.SetAnimation(0, "expl", false);

		DOVirtual.DelayedCall(0.01f, () => meshRenderer.enabled = true);
		DOVirtual.DelayedCall(0.5f, Reset);
	}

	private void Reset()
	{
		meshRenderer.enabled = false;

		CloudShowedAction?.Invoke(this);
	}
}
