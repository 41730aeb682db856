/*
 * Fades a capsule's Spine skeleton out and back in, and keeps its draw order in step with its
 * height. FixedUpdate watches the local Y, and after a change of more than 0.1 it recomputes the
 * sorting order and Z so that lower capsules draw in front. Init can be called by the owner or run
 * lazily from the first FixedUpdate.
 */
using UnityEngine;
using Spine.Unity;
using System;
using DG.Tweening;

public class CapsuleRenderingLogic : MonoBehaviour
{
    public event Action CapsuleHidEvent;

    [SerializeField] MeshRenderer capsuleMeshRenderer;

    SkeletonAnimation skeletonAnimation;

    float lastYPosition;
    Transform myTransform;

    bool inited;

    public void Init()
    {
        myTransform = transform;

        skeletonAnimation = capsuleMeshRenderer.GetComponent<SkeletonAnimation>();

        inited = true;
    }

    void FixedUpdate()
    {
        if (inited==false)
        {
            Init();
        }

        if (Mathf.Abs( lastYPosition - myTransform.localPosition.y) > 0.1f)
        {
            
            lastYPosition = myTransform.localPosition.y;

            ChangedPosition();
        }
    }

    void ChangedPosition()
    {
        // A lower Y gives a higher order: y 0.5 gives 20004 - 500 = 19504, and y -1 gives 21004.
        capsuleMeshRenderer.sortingOrder = 20004 - Mathf.RoundToInt( lastYPosition * 1000);
        // Z follows the height at 100 units per unit of Y, so y 0.5 gives z 50.
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt( myTransform.localPosition.y * 100 ));
    }

    //hide
    public void Hide(float timeHidding)
    {
        Color skeletonColor = Color.white;

        // Alpha drops linearly from 1 to 0, and the hidden event is raised only when the fade
        // completes.
        DOVirtual.Float(1, 0, timeHidding, (value) =>
        {
            skeletonColor = skeletonColor.SetAlpha(value);

            skeletonAnimation.Skeleton.SetColor(skeletonColor);

        }).SetEase(Ease.Linear).OnComplete(() =>
        {

            if (CapsuleHidEvent != null)
            {
                CapsuleHidEvent();
            }
        });
    }

    //show
    public void Show()
    {
        skeletonAnimation.Skeleton.SetColor(Color.white);
    }
}
