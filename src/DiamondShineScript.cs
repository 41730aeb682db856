/*
 * Makes a sparkle pop. After delayTime it grows from zero while rotating to startRotate, then
 * shrinks back to zero while rotating to endRotate, each half taking animationTime / 2. It repeats
 * unless Init turned repetition off. Enabling the object restarts it, and disabling kills it and
 * leaves it hidden.
 */
using DG.Tweening;
using UnityEngine;

public class DiamondShineScript : MonoBehaviour
{
    [SerializeField]
    private Transform myTransform;

    [SerializeField]
    private float delayTime;

    [SerializeField] private Ease easyStart = Ease.OutQuad;
    [SerializeField]
    private Ease easyEnd = Ease.OutQuad;

    [SerializeField]
    private float animationTime;

    [SerializeField]
    private Vector3 startRotate;

    [SerializeField]
    private Vector3 endRotate;

    private Sequence shiningSequence;

    private bool isRepeate = true;

    /// <summary>
    /// Only positive delay or time values replace the serialized ones. Clearing willRepeate lets an
    /// already running sequence finish its cycle without starting another.
    /// </summary>
    public void Init(bool willRepeate, float delay = -1, float animationTime = -1)
    {
        isRepeate = willRepeate;
        if (delay > 0)
            delayTime = delay;
        if(animationTime > 0)
            this.animationTime = animationTime;
    }

    public void StopShine()
    {
        OnDisable();
    }

    public void PlayShine()
    {
        StartShine();
    }

    private void Awake()
    {
        // Zero scale hides the sparkle and resets its rotation before any cycle begins.
        myTransform.localScale = myTransform.localEulerAngles = Vector3.zero;
        if(isRepeate)
            StartShine();
    }

    private void StartShine()
    {
        if (shiningSequence != null)
            shiningSequence.Kill();
        myTransform.localScale = myTransform.localEulerAngles = Vector3.zero;
        shiningSequence = DOTween.Sequence();
        shiningSequence.AppendInterval(delayTime);
        shiningSequence.Append(myTransform.DOScale(1, animationTime / 2).SetEase(easyStart));
        // FastBeyond360 rotates by the full amount given rather than the shortest way, so angles
        // above 360 spin more than once.
        shiningSequence.Join(myTransform.DOLocalRotate(startRotate, animationTime / 2, RotateMode.FastBeyond360).SetEase(easyStart));

        shiningSequence.Append(myTransform.DOScale(0, animationTime / 2).SetEase(easyEnd));
        shiningSequence.Join(myTransform.DOLocalRotate(endRotate, animationTime / 2, RotateMode.FastBeyond360).SetEase(easyEnd));

        shiningSequence.OnComplete(()=>
            {
                shiningSequence = null;
                if(isRepeate)
                    StartShine();
            });
    }

    private void OnDestroy()
    {
        if (shiningSequence != null)
            shiningSequence.Kill(); 
        shiningSequence = null;
        myTransform.localScale = Vector3.zero;
        myTransform.localEulerAngles = startRotate;
    }

    private void OnDisable()
    {
        // Disabling shares the teardown, and OnEnable reruns Awake, so toggling the object
        // restarts the shine from zero.
        OnDestroy();
    }

    private void OnEnable()
    {
        Awake();
    }
}
