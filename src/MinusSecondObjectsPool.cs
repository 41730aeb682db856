using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The "-1 s" sign that rises from the capsule timer when a tap takes a second off. Signs start at
/// the pool's own position.
/// </summary>
public class MinusSecondObjectsPool : MonoBehaviour
{
    [SerializeField]
    private GameObject minusSecondPrefab;

    private static MinusSecondObjectsPool instance;

    private readonly Stack<GameObject> freeObjects = new Stack<GameObject>();

    public void Init()
    {
        instance = this;
    }

    public static void Activate()
    {
        instance.Rise();
    }

    private void Rise()
    {
        GameObject item = freeObjects.Count > 0 ? freeObjects.Pop() : Instantiate(minusSecondPrefab, transform);
        item.SetActive(true);
        item.transform.localPosition = Vector3.zero;
        item.transform.DOLocalMoveY(60f, 0.6f).OnComplete(() =>
        {
            item.SetActive(false);
            freeObjects.Push(item);
        });
    }
}
