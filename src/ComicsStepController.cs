/*
 * Each time the object is enabled, it turns its image black and plays a one-second sequence in
 * which its child text slides up from y -100 to 100 while fading in. Disabling kills the sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComicsStepController : MonoBehaviour
{
	
	private DG.Tweening.Sequence _sequence;
	
	private void OnEnable()
	{
		var image = GetComponent <Image>();
		var text = GetComponentInChildren<Text>();
		var textRect = text.GetComponent<RectTransform>();

		image.color = new Color(0,0,0);
		
		textRect.anchoredPosition = new Vector2(0, -100);
		text.color = new Color(1,1,1,0);

		// Killing the old sequence keeps a quick re-enable from running two tweens on the same
		// text.
		if (_sequence != null)
		{
			_sequence.Kill();
			_sequence = null;
		}

		_sequence = DG.Tweening.DOTween.Sequence();

		_sequence.Append(textRect.DOAnchorPos(new Vector2(0, 100), 1f));
		// Join runs the fade at the same time as the slide.
		_sequence.Join(text.DOColor(new Color(1,1,1), 1f));
		
		_sequence.Play();
	}

	private void OnDisable()
	{
		if (_sequence != null)
		{
			_sequence.Kill();
			_sequence = null;
		}
	}
}
