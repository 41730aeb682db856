/*
 * Drives two stacked UI fill images, a main fill and a shine fill, either set at once or animated
 * together with DOTween. StartFilling builds one sequence that tweens both fill amounts and can
 * fade the shine image up and back down. When the sequence completes, it snaps to the target
 * through SetFillAmount and clears the stored sequence. StopFilling, and any new StartFilling,
 * kill a running sequence first, and OnValidate copies the inspector value into the images.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for show progress upgrade cat ufo
/// </summary>
[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image fillImage;
    [SerializeField]
    private Image shineFillImage;

    [Header("Debug values")]
    [SerializeField, Range(0f, 1f)]
    private float value;

    [SerializeField]
    private bool showShineFill;
    [SerializeField, Range(0f, 1f)]
    private float shineAlpha;

    private Sequence filling;

    #region Main Methods

    /// <summary>
    /// Sets fill amount for progress bar
    /// </summary>
    public void SetFillAmount(float targetAmount)
    {
        // Both images and the inspector value get the same amount, so the shine is hidden by
        // zeroing its alpha rather than its fill.
        fillImage.fillAmount = shineFillImage.fillAmount = value = targetAmount;
        shineFillImage.color = shineFillImage.color.SetAlpha(0);
    }

    /// <summary>
    /// Start animation fill progress bar for current upgrade
    /// </summary>
    public void StartFilling(float targetAmount, float time, bool withShine, Action callBack = null)
    {
        if (this.filling != null)
        {
            // Kill without completing means the old sequence's OnComplete snap does not run.
            this.filling.Kill();
        }
        filling = DOTween.Sequence().OnComplete(delegate
        {
            this.SetFillAmount(targetAmount);
            filling = null;
        });
        this.filling.Append(this.fillImage.DOFillAmount(targetAmount, time));

        // callBack hangs on the shine fill tween rather than on the sequence, and runs when that
        // tween finishes.
        this.filling.Join(this.shineFillImage.DOFillAmount(targetAmount, time).OnComplete(delegate
            {
                if (callBack != null)
                {
                    callBack.Invoke();
                }
            }));

        if (!withShine)
        {
            return;
        }
        // Both fades are joined at the sequence start; the delay offsets the second, so with time
        // 1 the shine goes to alpha 1 over 0 to 0.5 s and back to 0 over 0.5 to 1 s.
        filling.Join(shineFillImage.DOFade(1, time / 2));
        filling.Join(shineFillImage.DOFade(0, time / 2).SetDelay(time / 2));
    }

    /// <summary>
    /// Stops filling
    /// </summary>
    public void StopFilling()
    {
        if (this.filling != null)
        {
            // Kill(true) completes the sequence first, so its OnComplete snap to the target amount
            // runs before the reference is dropped.
            this.filling.Kill(true);
        }

        this.filling = null;
    }

    #endregion

    /// <summary>
    /// Update editor values
    /// </summary>
    private void OnValidate()
    {
        SetFillAmount(value);
    }

}
