/*
 * Provides a full-screen, invisible UI overlay that listens to the swipe detection of SwipeScript.
 * It raises SwipedToLeftEvent for swipes in any left direction. It also creates two child anchor
 * points 150 units on either side of the center, which callers can use as positions for the
 * tutorial hand. Init must run before the getters or OnDestroy, because they use the objects Init
 * creates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSwipeScript : SwipeScript
{
    /// <summary>
    /// The flags combine the three leftward directions.
    /// </summary>
    private const TypeSwipe LeftSwipe = TypeSwipe.Left | TypeSwipe.UpLeft | TypeSwipe.DownLeft;

    public event Action SwipedToLeftEvent;

    RectTransform rectTransform;
    Canvas canvas;
    Image img;
    RectTransform right;
    RectTransform left;

    public void Init(RectTransform example)
    {
        rectTransform = this.gameObject.AddComponent<RectTransform>();
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.sizeDelta = Vector2.zero;

        right = new GameObject("right").AddComponent<RectTransform>();
        right.SetParent(rectTransform);
        right.localScale = Vector3.one;
        right.anchoredPosition = Vector2.zero.SetX(150f);

        left = new GameObject("left").AddComponent<RectTransform>();
        left.SetParent(rectTransform);
        left.localScale = Vector3.one;
        left.anchoredPosition = Vector2.zero.SetX(-150f);

        // A sorting override on the Canvas draws the overlay on the Clouds layer at order 100.
        canvas = this.gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "Clouds";
        canvas.sortingOrder = 100;
        img = this.gameObject.AddComponent<Image>();
        img.color = Color.white.SetAlpha(0);
        SwipedEvent += Swiped;
    }

    private void Swiped(TypeSwipe swipeValue)
    {
        // The test passes only when every flag in swipeValue belongs to LeftSwipe. For example,
        // UpLeft passes but Up does not.
        if ((swipeValue & LeftSwipe) == swipeValue)
        {
            if (SwipedToLeftEvent != null)
                SwipedToLeftEvent();
        }

    }

    public Transform GetRightTransform()
    {
        return right;
    }

    public Transform GetLeftTransform()
    {
        return left;
    }

    /// <summary>
    /// The created anchor children are destroyed explicitly along with this object.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(left.gameObject);
        Destroy(right.gameObject);
        Destroy(gameObject);
    }
}
