/*
 * Extends the attention button with a laboratory look. It has an enabled or disabled state that
 * swaps the back sprite and raycast blocking, a glow that marks available purchases, and a Spine
 * head animation. Each of the two purchase thresholds plays that animation at most once until the
 * flags are reset.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class ButtonInLaboratory : ButtonWithAttention
{
    [SerializeField]
    private Image backImageOfButton;
    [SerializeField]
    private CanvasGroup canvasGroupOfButton;
    [SerializeField]
    private Sprite spriteOfActivatedButton;
    [SerializeField]
    private Sprite spriteOfDisabledButton;
    [SerializeField]
    private Image glowing;

    [SerializeField]
    private SkeletonGraphic skeletonAnimationHead;
    private bool isFirstHeadAnimPlayed;
    private bool isSecondHeadAnimPlayed;
    public void SetActivityOfButton(bool value)
    {
        // With raycast blocking off, the button ignores clicks but is still drawn.
        canvasGroupOfButton.blocksRaycasts = value;
        backImageOfButton.sprite = value ? spriteOfActivatedButton : spriteOfDisabledButton;
    }

    public void ResetAnimConditionState()
    {
        isFirstHeadAnimPlayed = false;
        isSecondHeadAnimPlayed = false;
    }

    public void AnimBuyingPossibility()
    {
        // The flags let each head animation fire only once until ResetAnimConditionState. Both
        // play the same clip on track 0, and clearing the tracks first makes it restart from the
        // beginning.
        if (isFirstHeadAnimPlayed)
            return;
        isFirstHeadAnimPlayed = true;
        skeletonAnimationHead.AnimationState.ClearTracks();
        skeletonAnimationHead.AnimationState.SetAnimation(0, "animation", false);
    }
    public void AnimAdditionalBuyingPossibility()
    {
        if (isSecondHeadAnimPlayed)
            return;
        isSecondHeadAnimPlayed = true;
        skeletonAnimationHead.AnimationState.ClearTracks();
        skeletonAnimationHead.AnimationState.SetAnimation(0, "animation", false);
    }

    /// <summary>
    /// One affordable item lights the glow and the first head animation, and two or more also
    /// trigger the second. The result is amount &gt; 0 even when no glowing image is set, in which
    /// case no animation runs.
    /// </summary>
    public bool SetBuiyngPossibility(int amount)
    {
        if (glowing != null)
        {
            glowing.gameObject.SetActive(amount > 0);
            if (glowing.gameObject.activeSelf)
                AnimBuyingPossibility();
            if (amount > 1)
                AnimAdditionalBuyingPossibility();
        }
        return amount > 0;
    }
    /// <summary>
    /// Returns true only when the glow is newly switched on. It returns false when the glow is
    /// missing, already in the requested state, or switched off.
    /// </summary>
    public bool SetGlowing(bool value)
    {
        if (glowing != null)
        {
            if (glowing.gameObject.activeSelf == value)
                return false;
            glowing.gameObject.SetActive(value);
            // annimation
            if (value)
            {
                glowing.transform.DOKill();
                glowing.transform.localScale = Vector3.one;
                // Two yoyo loops scale 1 to 1.2 and back over 0.5 s in total; DOKill first drops
                // any unfinished pulse.
                glowing.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                glowing.transform.DOKill();
                glowing.transform.localScale = Vector3.one;
            }
            return value;
        }
        return false;
    }
}
