/*
 * Wraps one hat image in a scroll list, exposing its sprite, a uniform scale and its draw order
 * among siblings. Init must run first because it caches the transform that Scale and both order
 * methods use.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatShopScrollElement : MonoBehaviour
{
    [SerializeField] private Image image;

    private Transform myTransform;

    public void Init()
    {
        myTransform = transform;
    }

    #region parameters

    public Sprite Sprite
    {
        get { return image.sprite; }
        set { image.sprite = value; }
    }

    public float Scale
    {
        // Reads only x because the setter always writes the same value to all three axes.
        get { return myTransform.localScale.x; }
        set { myTransform.localScale = new Vector3(value, value, value); }
    }
    #endregion

    public void SetAsFirstInOrder()
    {
        myTransform.SetAsFirstSibling();
    }

    public void SetAsLastInOrder()
    {
        myTransform.SetAsLastSibling();
    }
}
