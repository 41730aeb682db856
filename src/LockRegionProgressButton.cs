/*
 * Shows a region's unlock progress as fills on the region, button and lock images, plus a percent
 * label, and animates each change over two seconds with a DOTween tween. SetProgress starts the
 * tween from the stored value, and each tween update writes the field and repaints. It also runs
 * in the editor, where inspector edits start an animation through OnValidate.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LockRegionProgressButton : MonoBehaviour
{
    [SerializeField, Range(0, 1)]
    private float progress;
    [SerializeField]
    private Image regionImage;
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Image lockImage;
    [SerializeField]
    private Text progressTextInfo;
    private Tween tweenProgress;

    /// <summary>
    /// Setting Progress only stores the value; the images and label change through the tween or
    /// SetProgressValue.
    /// </summary>
    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            this.progress = value;
        }
    }

    public void SetProgress(float progress)
    {
        SetAnimateProgress(this.progress, progress);
    }

    public void SetAnimateProgress(float from, float to)
    {
        // The previous tween is stopped first, so two never compete over the field.
        if (this.tweenProgress != null)
        {
            this.tweenProgress.Kill();
        }
        this.tweenProgress = DOTween.To(() => this.progress, x => this.progress = x, to, 2f);
        this.tweenProgress.OnUpdate(() =>
        {
            this.SetProgressValue(this.progress);
        });
    }

    /// <summary>
    /// The fills take the raw value, with the lock fill as its complement. The label is capped at
    /// 100% and shows two decimals, so 0.456 gives "45.60%".
    /// </summary>
    private void SetProgressValue(float progress)
    {
        this.progress = progress;
        regionImage.fillAmount = buttonImage.fillAmount = progress;
        lockImage.fillAmount = 1 - regionImage.fillAmount;

        if(progress > 1.0f)
        {
            progress = 1.0f;
        }

        this.progressTextInfo.text = string.Format("{0:F}%", progress * 100);
    }

    public void SetLockedRegionSprite(Sprite sprite)
    {
        lockImage.sprite = sprite;
    }

    public void SetRegionSprite(Sprite sprite)
    {
        regionImage.sprite = sprite;
    }

    /// <summary>
    /// Inspector edits tween the field to its own value, which repaints the images and label with
    /// it.
    /// </summary>
    private void OnValidate()
    {
        SetProgress(this.progress);
    }
}
