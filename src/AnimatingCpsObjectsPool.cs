using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The "income" sign that flies from a cat to the coins-per-second icon when income changes. It
/// lives on the screen-space canvas, so the cat's world position is turned into a screen point.
/// </summary>
public class AnimatingCpsObjectsPool : MonoBehaviour
{
    [SerializeField]
    private GameObject cpsObjectPrefab;

    private static AnimatingCpsObjectsPool instance;

    private readonly Stack<GameObject> freeObjects = new Stack<GameObject>();

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// pointA is a world position (a cat), pointB a position on the canvas (the icon).
    /// </summary>
    public static void MoveObject(Vector3 pointA, Vector3 pointB)
    {
        instance.Fly(Camera.main.WorldToScreenPoint(pointA), pointB);
    }

    private void Fly(Vector3 from, Vector3 to)
    {
        GameObject item = freeObjects.Count > 0 ? freeObjects.Pop() : Instantiate(cpsObjectPrefab, transform);
        item.SetActive(true);
        item.transform.position = from;
        item.transform.DOMove(to, 0.7f).OnComplete(() =>
        {
            item.SetActive(false);
            freeObjects.Push(item);
        });
    }
}
