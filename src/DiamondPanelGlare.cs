/*
 * Sweeps a glare across a panel in an endless cycle. Each pass jumps to fromPosition, waits
 * timePause, slides to toPosition over timeMove, then fires one shine and starts again.
 * StopGlaring breaks the cycle and puts the glare back at the start.
 */
using DG.Tweening;
using UnityEngine;

public class DiamondPanelGlare : MonoBehaviour
{
    [SerializeField]
    private Vector2 fromPosition;
    [SerializeField]
    private Vector2 toPosition;
    [SerializeField]
    private float timeMove;
    [SerializeField]
    private float timePause;

    [SerializeField]
    private DiamondShineScript diamondShine;

    private Tweener glaringTween;

    private RectTransform myRectTransform;

    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        if (diamondShine != null)
            diamondShine.Init(false, -1, 0.6f);
        StartGlaring();
    }

    public void StartGlaring()
    {
        // A non-null tween means a cycle is already running, and this guard keeps a second one
        // from starting.
        if (glaringTween != null)
            return;
        myRectTransform.anchoredPosition = fromPosition;
        glaringTween = myRectTransform.DOAnchorPos(toPosition, timeMove).SetDelay(timePause).OnComplete(()=> {
            glaringTween = null;
            if(diamondShine != null)
                diamondShine.PlayShine();
            StartGlaring();
        });
    }

    public void StopGlaring()
    {
        if (glaringTween == null)
            return;
        glaringTween.Kill();
        glaringTween = null;
        if (diamondShine != null)
            diamondShine.StopShine();
        myRectTransform.anchoredPosition = fromPosition;
    }
}
