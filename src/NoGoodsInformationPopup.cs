/*
 * Popup whose message is set by SetText, which translates the given key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoGoodsInformationPopup : ScaleGrowUpAnimationPopup
{
	[Header("Settings of popup window")]
	[SerializeField]
	private Text message;

	public void SetText(string text)
	{
		message.text = Localizator.Translate(text);
	}
}
