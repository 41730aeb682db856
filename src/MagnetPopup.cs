/*
 * Exposes the magnet use button assigned in the inspector so other code can reach it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class MagnetPopup : FallAnimationPopup
{
	[SerializeField]
	private GameObject useMagnetButton;

	public GameObject GetUseMagnetButton()
	{
		return useMagnetButton;
	}
}
