/*
 * Lets a UI element move under another parent and back while keeping its own layout; Init records
 * the default parent, scale, anchored position, size and pivot, and must run before either
 * reparenting method.
 */
using UnityEngine;

/// <summary>
/// 恢复UI元素
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UnblurUiElement : MonoBehaviour
{
	public void Init()
	{
		myRectTransform = GetComponent<RectTransform>();

		parentDefault = myRectTransform.parent;
		scale = myRectTransform.localScale;
		position = myRectTransform.anchoredPosition;
		size = myRectTransform.sizeDelta;
		pivot = myRectTransform.pivot;
	}

	/// <summary>
	/// 设置新的父元素
	/// </summary>
	/// <param name="newParent"></param>
	public void SetNewParent(Transform newParent)
	{
		// 去重
		if (newParent == myRectTransform.parent) return;

		// SetParent keeps the world position by default, which changes the local values, so the
		// recorded ones are written back.
		myRectTransform.SetParent(newParent);
		myRectTransform.localScale = scale;
		myRectTransform.anchoredPosition = position;
		myRectTransform.sizeDelta = size;
		myRectTransform.pivot = pivot;
	}

	/// <summary>
	/// 设置默认的父元素
	/// </summary>
	public void SetDefaultParent()
	{
		SetNewParent(parentDefault);
	}

	private RectTransform myRectTransform;

	private Transform parentDefault;
	private Vector3 scale;
	private Vector2 position;
	private Vector2 size;
	private Vector2 pivot;
}
