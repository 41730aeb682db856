/*
 * Slides the popup window in from one parent height above down to y = -60 when shown, and out to
 * one parent height below when closed. Each tween starts before the base popup logic runs.
 */
using DG.Tweening;
using UnityEngine;

public class FallAnimationPopup : BasePopup
{
    protected override void Show()
    {
        this.PopupWindowRectTransform.anchoredPosition =
            this.PopupWindowRectTransform.anchoredPosition.SetY(this.parentRectTransform.sizeDelta.y);

        this.PopupWindowRectTransform.DOAnchorPosY(-60F, this.AnimTimeAppear)
            .SetEase(this.EasyShow);

        base.Show();
    }

    public override void Close()
    {
        this.PopupWindowRectTransform.DOAnchorPosY(-this.parentRectTransform.sizeDelta.y, this.AnimTimeDisappear)
            .SetEase(this.EasyClose);

        base.Close();
    }
}
