using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pulses its object's scale forever; the tween is made on first use.
/// </summary>
public class BasicTween : MonoBehaviour
{
    [SerializeField]
    private float scale = 1.1f;
    [SerializeField]
    private float duration = 0.5f;

    private Tween tween;

    public Tween Tween => tween ?? (tween = transform.DOScale(scale, duration).SetLoops(-1, LoopType.Yoyo));
}
