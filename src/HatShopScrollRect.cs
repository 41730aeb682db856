using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Carousel of sprites in a row: the active element sits in the middle at full size, the others
/// smaller beside it. Next and Prev wrap around; every change is reported once the row settles
/// (an empty row reports index 0 with no sprite).
/// </summary>
public class HatShopScrollRect : MonoBehaviour
{
    public event Action<int, Sprite> ElementChangedEvent;

    [SerializeField]
    private HatShopScrollElement elementTemplate;
    [SerializeField]
    private float spacing = 200f;
    [SerializeField]
    private float sideScale = 0.6f;
    [SerializeField]
    private float moveTime = 0.2f;

    private HatShopScrollElement[] elements;
    private int activeIndex;
    private bool needSort;

    /// <summary>
    /// With needSort the active element is drawn above its neighbours.
    /// </summary>
    public void Init(Sprite[] arraySprites, bool needSort)
    {
        this.needSort = needSort;
        elements = new HatShopScrollElement[arraySprites.Length];
        for (int i = 0; i < arraySprites.Length; i++)
        {
            elements[i] = Instantiate(elementTemplate, transform);
            elements[i].gameObject.SetActive(true);
            elements[i].Init();
            elements[i].Sprite = arraySprites[i];
        }
    }

    public void HardSetActiveItem(int index)
    {
        activeIndex = Math.Max(0, Math.Min(index, elements.Length - 1));
        Place(0);
    }

    public void Next()
    {
        Move(1);
    }

    public void Prev()
    {
        Move(-1);
    }

    private void Move(int step)
    {
        if (elements.Length > 0)
            activeIndex = (activeIndex + step + elements.Length) % elements.Length;
        Place(moveTime);
    }

    private void Place(float time)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            Transform element = elements[i].transform;
            float x = (i - activeIndex) * spacing;
            float scale = i == activeIndex ? 1f : sideScale;
            if (time > 0)
            {
                Tween move = element.DOLocalMoveX(x, time);
                element.DOScale(scale, time);
                if (i == activeIndex)
                    move.OnComplete(RaiseChanged);
            }
            else
            {
                element.localPosition = element.localPosition.SetX(x);
                elements[i].Scale = scale;
            }
        }

        if (needSort && elements.Length > 0)
            elements[activeIndex].SetAsLastInOrder();

        if (time <= 0 || elements.Length == 0)
            RaiseChanged();
    }

    private void RaiseChanged()
    {
        ElementChangedEvent?.Invoke(activeIndex, elements.Length > 0 ? elements[activeIndex].Sprite : null);
    }
}
