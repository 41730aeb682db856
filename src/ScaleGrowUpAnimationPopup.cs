/*
 * Gives a popup a grow-and-shrink animation: Init sets 0.25-second appear and disappear times
 * before the base Init runs, Show snaps the window to startScale and scales it up to 1, and Close
 * scales it back down.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleGrowUpAnimationPopup : BasePopup
{
    [Header("Settings of popup window"), SerializeField]
    float startScale = 0.05f;

    protected override void Init()
    {
        AnimTimeAppear = AnimTimeDisappear = 0.25f;
        base.Init();
    }

    protected override void Show()
    {
        PopupWindowRectTransform.localScale = new Vector3(startScale, startScale, startScale);
        PopupWindowRectTransform.DOScale(1, AnimTimeAppear).SetEase(EasyShow);
        base.Show();
    }

    public override void Close()
    {
        PopupWindowRectTransform.DOScale(startScale, AnimTimeDisappear).SetEase(EasyClose);

        base.Close();
    }
}
