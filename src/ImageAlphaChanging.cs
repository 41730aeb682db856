/*
 * Pulses an Image's alpha back and forth between fromAlpha and toAlpha forever, in edit mode as
 * well as at runtime.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageAlphaChanging : MonoBehaviour
{
    [SerializeField]
    private float fromAlpha;
    [SerializeField]
    private float toAlpha;
    [SerializeField]
    private float time;
    [SerializeField]
    private Ease easy;

    private Image image;
    private Tweener alphaChanging;

    private void Awake()
    {
        image = GetComponent<Image>();
        alphaChanging = DOVirtual.Float(fromAlpha, toAlpha, time, (value) =>
        {
            // Each tweened value is passed to SetAlpha on the image's current color.
            image.color = image.color.SetAlpha(value);
        }).SetEase(easy).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnValidate()
    {
        // Rebuilds the tween whenever inspector values change, so a new range, time or ease takes
        // effect.
        OnDestroy();
        Awake();
    }

    private void OnDestroy()
    {
        alphaChanging.Kill();
        alphaChanging = null;
    }
}
