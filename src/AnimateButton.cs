/*
 * Plays a tap sound and a squash-and-bounce of the object's scale on each press, or on demand
 * through HardStartAnimation while the object is active in the hierarchy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class AnimateButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Sequence down;

    private Transform myTransform;
    private Vector3 myLocalScale;

    private void Awake()
    {
        myTransform = transform;
        // The rest scale is captured once, so every press settles back to the same size even when
        // a bounce is interrupted.
        myLocalScale = myTransform.localScale;
    }

    public void HardStartAnimation()
    {
        if (gameObject.activeInHierarchy)
            OnPointerDown(null);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TapSourceSingleton.PlayTap();
        
        // A new press kills the running sequence and starts from the current scale: 0.1 s to 1.1x
        // width and 0.8x height, then a 0.5 s bounce back to rest.
        if (down != null)
            down.Kill();
        down = DOTween.Sequence();
        down.Append(myTransform.DOScaleX(myLocalScale.x * 1.1f, 0.1f).SetEase(Ease.Linear));
        down.Join(myTransform.DOScaleY(myLocalScale.y * 0.8f, 0.1f).SetEase(Ease.Linear));
        down.Append(myTransform.DOScale(myLocalScale, 0.5f).SetEase(Ease.OutBounce));
        down.OnComplete(() =>
        {
            down = null;
        });
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
