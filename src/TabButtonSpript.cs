/*
 * Slides a tab along X between a shown and a hidden anchored position with a linear DOTween move;
 * Init must run first to cache the components and park the tab hidden with raycasts off.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TabButtonSpript : MonoBehaviour
{
    [SerializeField]
    private float showedXPosition;

    [SerializeField]
    private float hiddenXPosition;

    [SerializeField]
    private float animationTime;


    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;
    private Tween animationTween;

    public event Action TabOpenedEvent;
    public event Action TabHiddenEvent;

    public void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();

        rectTransform.anchoredPosition = rectTransform.anchoredPosition.SetX(hiddenXPosition);
        canvasGroup.blocksRaycasts = false;
    }

    public void ShowButton()
    {
        // Raycasts switch at once, before the slide finishes.
        canvasGroup.blocksRaycasts = true;
        Reset();
        animationTween = rectTransform.DOAnchorPosX(showedXPosition, animationTime).SetEase(Ease.Linear).OnComplete
        (
            () =>
            {
                if (TabOpenedEvent != null) TabOpenedEvent();
                // Handlers run once: the event is cleared after a completed slide.
                TabOpenedEvent = null;
            }
        );
    }

    public void HideButton()
    {
        canvasGroup.blocksRaycasts = false;
        Reset();
        animationTween = rectTransform.DOAnchorPosX(hiddenXPosition, animationTime).SetEase(Ease.Linear).OnComplete
        (
            () =>
            {
                if (TabHiddenEvent != null) TabHiddenEvent();
                TabHiddenEvent = null;
            }
        );
    }

    private void Reset()
    {
        // Killing the running tween lets a new slide start from where the tab is; a killed tween
        // does not run its OnComplete, so its handlers stay subscribed.
        if (animationTween != null) animationTween.Kill();
    }
}
