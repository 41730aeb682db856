using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a cat looks like: its sprite, hat, light, shadow and level label, the fade when it hides,
/// and a report when it has moved.
/// </summary>
public class CatsRenderingLogic : MonoBehaviour
{
    public event Action ChangedPositionEvent;

    [SerializeField]
    private SpriteRenderer catSpriteRenderer;
    [SerializeField]
    private SpriteRenderer hatSpriteRenderer;
    [SerializeField]
    private GameObject lightObject;
    [SerializeField]
    private GameObject shadowObject;
    [SerializeField]
    private Text levelText;

    private Vector3 lastPosition;
    private Tween hidingTween;

    public SpriteRenderer CatRenderingSpriteRenderer
    {
        get { return catSpriteRenderer; }
    }

    public Sprite CatSprite
    {
        set { catSpriteRenderer.sprite = value; }
    }

    /// <summary>
    /// Hat 0 has no sprite, so a cat without a hat shows none.
    /// </summary>
    public Sprite HatSprite
    {
        set
        {
            hatSpriteRenderer.sprite = value;
            hatSpriteRenderer.enabled = value != null;
        }
    }

    public bool VisibleHat
    {
        set { hatSpriteRenderer.enabled = value; }
    }

    public bool VisibleLight
    {
        set { lightObject.SetActive(value); }
    }

    public bool VisibleShadow
    {
        set { shadowObject.SetActive(value); }
    }

    public bool VisibleText
    {
        set { levelText.gameObject.SetActive(value); }
    }

    public string LevelText
    {
        set { levelText.text = value; }
    }

    /// <summary>
    /// Called each time the cat object is taken into use; earlier subscribers are dropped.
    /// </summary>
    public void Init()
    {
        ChangedPositionEvent = null;
        lastPosition = transform.localPosition;
    }

    public void ShowCat()
    {
        hidingTween?.Kill();
        SetAlpha(1f);
    }

    public void HideCat(float time, Action onComplete)
    {
        hidingTween = DOVirtual.Float(1f, 0f, time, SetAlpha).OnComplete(() =>
        {
            hidingTween = null;
            onComplete?.Invoke();
        });
    }

    private void SetAlpha(float alpha)
    {
        catSpriteRenderer.color = catSpriteRenderer.color.SetAlpha(alpha);
        hatSpriteRenderer.color = hatSpriteRenderer.color.SetAlpha(alpha);
    }

    private void Update()
    {
        if (transform.localPosition == lastPosition)
        {
            return;
        }
        lastPosition = transform.localPosition;
        // Lower cats are drawn over higher ones, as capsules are.
        catSpriteRenderer.sortingOrder = 20000 - Mathf.RoundToInt(lastPosition.y * 1000);
        hatSpriteRenderer.sortingOrder = catSpriteRenderer.sortingOrder + 1;
        ChangedPositionEvent?.Invoke();
    }
}
