/*
 * Shows a slider value as a rounded percentage on this Text, e.g. 0.456 becomes 46%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {
	public void UpdateLabel(float value)
	{
		Text targetText = GetComponent<Text> ();
		if(targetText != null)
			targetText.text = Mathf.RoundToInt(value*100f) + "%";
	}
}
