/*
 * Shows a capsule timer as a filled image with a countdown number, swaps in a "full" marker,
 * squashes the capsule icon on each capsule click, and can play an intro sequence with a spinning
 * shine. Start runs a coroutine that polls every 0.1 s until GameController.Instance exists. Only
 * then does it subscribe to the click event, and only if CanCapsuleDecrementTime is true. It also
 * records the icon's resting scale, which the click squash returns to, so AnimateCapsuleProgress
 * depends on StartInit having finished. Callers drive the display through SetFillAmmount,
 * SetTimeVisibility and SetFullImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CapsuleProgress : MonoBehaviour
{

    [SerializeField]
    private Transform capsuleIcon;

    [SerializeField] private GameObject fullTextImage;
    [SerializeField] private Image filledCapsule;

    [SerializeField] private Image shineImage;
    [SerializeField] private Text timeTextImage;
    [SerializeField] private Image timeBack;

    /// <summary>
    /// Caches the last state given to SetFullImage so repeated calls with the same value leave the
    /// objects alone.
    /// </summary>
    private bool currentFullState = false;

    private Vector3 capsuleNormalScale;

    void Start()
    {
        StartCoroutine(StartInit());
    }

    IEnumerator StartInit()
    {
        while(!GameController.Instance)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (GameController.Instance.CanCapsuleDecrementTime)
        {
            GameController.Instance.ClickOnCapsuleEvent += AnimateCapsuleProgress;
        }
        // The resting scale is captured only after GameController exists, so the click squash is
        // measured from this value.
        capsuleNormalScale = capsuleIcon.localScale;

    }

    public void SetFillAmmount(TimerObject capsuleTimer)
    {
        // The displayed count starts at 10 minus the CreatingCapsuleTime improvement level and
        // falls as progress grows. Example: level 3 gives a base of 7, and progress 0.5 gives
        // (int)(7 - 3.5) + 1 = 4. Progress 0 shows 8 and progress 1 shows 1, because the cast
        // truncates and one is added.
        int baseTimeCount = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level;
        float progress = capsuleTimer.GetProgress(TimeController.Instance.GetCurrentTime());
        int leftTimeCount = (int)(baseTimeCount - baseTimeCount * progress) + 1;
        timeTextImage.text = leftTimeCount.ToString();

        filledCapsule.fillAmount = progress;
    }

    public void SetTimeVisibility(bool visible)
    {
        timeBack.gameObject.SetActive(visible);
        timeTextImage.gameObject.SetActive(visible);

    }
    public void TurnFullStateOff()
    {
        fullTextImage.SetActive(false);
    }
    public void SetFullImage(bool value)
    {
        // Toggling only on change means the time text stays as SetTimeVisibility left it until the
        // full state actually flips.
        if(value != currentFullState)
        {
            timeBack.gameObject.SetActive(!value);
            timeTextImage.gameObject.SetActive(!value);
            fullTextImage.SetActive(value);
            currentFullState = value;
        }
    }

    private void AnimateCapsuleProgress()
    {
        // Kills any running tween on the icon first, so an earlier scale tween cannot fight the
        // new one on rapid clicks.
        capsuleIcon.DOKill();

        // Sets the height 0.05 below the resting scale, then eases it back up over 0.5 s.
        capsuleIcon.localScale = capsuleNormalScale + Vector3.down * 0.05f;
        capsuleIcon.DOScaleY(capsuleNormalScale.y, 0.5f);
    }

    [ContextMenu("ShowAnim")]
    public void ShowAnimation()
    {
        float animationTime = 0.7f;

        shineImage.color = shineImage.color.SetAlpha(0);

        shineImage.gameObject.SetActive(true);
        timeTextImage.gameObject.SetActive(true);
        timeTextImage.text = "10s";

        timeTextImage.transform.localScale = Vector3.one * 0.1f;
        timeTextImage.color = timeTextImage.color.SetAlpha(0);

        // With -1 loops the shine spins forever at 2.1 s per turn, so the sequence's OnComplete
        // must kill it.
        var shineRotation = shineImage.transform.DOLocalRotate(new Vector3(0, 0, -360), animationTime * 3, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

        // With animationTime 0.7 the timeline is: shine fades in 0.7 s, waits about 0.47 s, text
        // fades and grows 0.7 s (then reads "9s"), holds 1.05 s, shrinks and fades 0.7 s, waits
        // about 0.47 s, shine fades out 0.7 s. That is about 4.8 s in total.
        Sequence showSequence = DOTween.Sequence();
        showSequence.Append(shineImage.DOFade(1, animationTime));
        showSequence.AppendInterval(animationTime / 1.5f);
        showSequence.Append(timeTextImage.DOFade(1, animationTime).SetEase(Ease.InOutQuint));
        showSequence.Join(timeTextImage.transform.DOScale(1, animationTime).SetEase(Ease.InOutQuint).OnComplete(() => { timeTextImage.text = "9s"; }));

        showSequence.AppendInterval(animationTime * 1.5f);

        showSequence.Append(timeTextImage.DOFade(0, animationTime).SetEase(Ease.InOutQuint));
        showSequence.Join(timeTextImage.transform.DOScale(0.1f, animationTime));

        showSequence.AppendInterval(animationTime / 1.5f);
        showSequence.Append(shineImage.DOFade(0, animationTime));

        showSequence.OnComplete(() => { shineRotation.Kill(); shineImage.gameObject.SetActive(false); timeTextImage.gameObject.SetActive(false); });

    }

    private void OnDestroy()
    {
        GameController.Instance.ClickOnCapsuleEvent -= AnimateCapsuleProgress;
    }
}
