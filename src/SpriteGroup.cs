/*
 * Applies one alpha, sorting layer or sorting order to the SpriteRenderers in this object and its
 * children, collected in Awake; OnValidate recollects them and reapplies alpha when inspector
 * values change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour
{
	private SpriteRenderer[] sprites;

	[SerializeField]
	[Range(0f, 1f)]
	private float alpha = 1;

	public float Alpha
	{
		get { return alpha; }
		set
		{
			alpha = Mathf.Clamp01(value);
			SetNewAlpha(alpha);
		}
	}

	private void Awake()
	{
		sprites = GetComponentsInChildren<SpriteRenderer>();
	}

	private void SetNewAlpha(float alpha)
	{
		foreach (var _sprite in sprites)
			_sprite.color = _sprite.color.SetAlpha(Alpha);
	}

	public void SetOrderLayerId(int layer)
	{
		foreach (var _sprite in sprites)
			_sprite.sortingLayerID = layer;
	}

	public void SetOrder(int order, bool isAddOrder = false)
	{
		foreach (var _sprite in sprites)
			_sprite.sortingOrder = isAddOrder ? _sprite.sortingOrder + order : order;
	}

	private void OnValidate()
	{
		Awake();
		SetNewAlpha(alpha);
	}
}
