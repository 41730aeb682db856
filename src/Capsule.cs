/*
 * Drives one tappable capsule: it places the capsule, can drop it from above before it becomes
 * clickable, and fades it out. Fading and depth sorting are handed to CapsuleRenderingLogic, whose
 * parameterless hidden notification is passed on with this capsule attached. Init must run before
 * Show, because Show uses the transform cached there. The fallen and opened events lose their
 * subscribers once they fire, so callers subscribe again for each use.
 */
using UnityEngine;
using System;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Capsule : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<Capsule> CapsuleHidEvent;
    public event Action<Capsule> CapsuleFallenEvent;
    public event Action<Capsule> CapsuleOpenedEvent;

    int indexCapsule;

    [SerializeField] SkeletonAnimation skeletonAnimationOfCapsule;
    [SerializeField] CapsuleRenderingLogic capsuleRenderingLogic;
    [SerializeField] BoxCollider2D collider;
    [SerializeField] SoundName openCapsuleSound;

    Transform myTransform;
    Tweener fallingTween;
    Tween landingCall;

    public void Init()
    {
        myTransform = transform;


        capsuleRenderingLogic.Init();

        // Passes this capsule along so that listeners can tell which capsule finished fading.
        capsuleRenderingLogic.CapsuleHidEvent += () =>
        {

            if (CapsuleHidEvent!=null)
            {
                CapsuleHidEvent(this);
            }
        };
    }

    public int GetIndexCapsule
    {
        get
        {
            return indexCapsule;
        }
    }

    //hide
    public void HideCapsule(float timeHidding)
    {
        // Disable input before fading so a hiding capsule cannot be opened, and stop its fall and
        // landing so they cannot show it again.
        collider.enabled = false;
        if (fallingTween != null)
            fallingTween.Kill();
        if (landingCall != null)
            landingCall.Kill();

        capsuleRenderingLogic.Hide(timeHidding);
    }

    //show
    public void Show(int index, Vector3 position, bool withAnim = false)
    {
        // Stored so that the landing callback can show the capsule again under the same index.
        indexCapsule = index;
        myTransform.localPosition = position;

        myTransform.localScale = Vector3.one;

        capsuleRenderingLogic.Show();

        collider.enabled = true;

        // Without animation, the capsule is clickable at once and its idle animation loops.
        if (withAnim==false)
        {
            skeletonAnimationOfCapsule.state.ClearTracks();
            skeletonAnimationOfCapsule.state.SetAnimation(0, "idle", true);
        }
        else
        {
            // The collider stays off for the whole fall. The landing callback turns it back on
            // when it calls Show without animation, 0.5 seconds after landing.
            collider.enabled = false;
            skeletonAnimationOfCapsule.state.ClearTracks();
            skeletonAnimationOfCapsule.state.SetAnimation(0, "idle", false);


            // The target height is kept before the capsule is moved up to its starting point.
            var currentYPosition = myTransform.localPosition.y;

            // The fall starts at a local Y of 1.5 times the orthographic size; for example, a size
            // of 5 gives 7.5.
            myTransform.localPosition = myTransform.localPosition.SetY(Camera.main.orthographicSize * 1.5f);

            // InCubic starts slow and speeds up over the 0.8 seconds, so the capsule hits the
            // target at full speed.
            fallingTween = myTransform.DOLocalMoveY(currentYPosition, 0.8f, false).SetEase(Ease.InCubic).OnComplete(EndAnimationFalling);
        }
    }

    void EndAnimationFalling()
    {
        skeletonAnimationOfCapsule.state.SetAnimation(0, "landing", false);

        // The delay runs in unscaled time. The handle is kept so that HideCapsule can cancel the
        // re-show.
        landingCall = DOVirtual.DelayedCall(0.5f, () => {  Show(indexCapsule, myTransform.localPosition); }, true);

        fallingTween = null;

        if (CapsuleFallenEvent!=null)
        {
            CapsuleFallenEvent(this);
        }

        // Clearing the subscribers makes the fallen notification fire at most once for each
        // subscription.
        CapsuleFallenEvent = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);

        if (CapsuleOpenedEvent!=null)
        {
            CapsuleOpenedEvent(this);
        }

        // Click and drag start both open the capsule. Whichever comes first raises the event, and
        // later input only plays the sound.
        CapsuleOpenedEvent = null;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);

        if (CapsuleOpenedEvent != null)
        {
            CapsuleOpenedEvent(this);
        }

        CapsuleOpenedEvent = null;
    }

    /// <summary>
    /// This method is empty, but implementing IDragHandler lets the event system pick this object
    /// as the drag target, so OnBeginDrag is delivered.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
