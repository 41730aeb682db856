/*
 * Scales the object endlessly back and forth between its current scale and startScale times
 * koefEndScale.
 */
using DG.Tweening;
using UnityEngine;

public class Pulse : MonoBehaviour {

    [SerializeField] Vector3 startScale = Vector3.one;
    [SerializeField] float koefEndScale = 1.2f;
    [SerializeField] float koefSpeed = 1;

    void Start () {
        // koefSpeed is the duration in seconds of each half-cycle.
        transform.DOScale(startScale * koefEndScale, 1 * koefSpeed).SetLoops(-1, LoopType.Yoyo).Play();
    }

    void OnDestroy() {
        transform.DOKill();
    }

}
