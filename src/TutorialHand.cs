/*
 * Drives an on-screen tutorial hand that plays one scripted action at a time: a tweened move,
 * repeated click pulses, a looping drag-to-merge demo with a see-through copy of a cat, or
 * following a transform every physics step. Each public action first calls StopCurrentAction,
 * which runs the stop method saved in StopAction, so starting one action cancels the one before
 * it. DoingNow records the running action. While an action runs, the hand's visibility follows the
 * popup count reported through the BasePopup event, which Init subscribes to and OnDestroy
 * removes. World targets are turned into screen points with the main camera before the hand moves.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TutorialHand : MonoBehaviour
{
    [SerializeField]
    private Transform simpleHandTransform;
    [SerializeField]
    private GameObject clickHandGameObject;

    private Doing doingNow;
    private Sequence clickingSequence;
    private Sequence slidingSequence;
    private Tween moveTween;
    private Bounds cameraBounds;
    private Action StopAction;

    private Transform tempCat;

    public bool isUsingForTutorial;

    private bool movingToTransform;
    private Transform targetTransform;
    private float smooth = 10f;

    /// <summary>
    /// Setting nothing hides only the click overlay. Any other value shows the hand only when no
    /// popups are open.
    /// </summary>
    private Doing DoingNow
    {
        get => doingNow; 
        set
        {
            doingNow = value;

            if (doingNow == Doing.nothing)
                clickHandGameObject.SetActive(false);
            else
            ChangeVisible(BasePopup.GetCountPopups);
        }
    }

    public void Init()
    {
        doingNow = Doing.nothing;
        this.Subscribe();
        // The bounds are centered on the camera and are half again as tall as the visible view,
        // which is twice the orthographic size. For example, a size of 5 on a 1920x1080 screen
        // gives a height of 15 and a width of about 26.7.
        float height = Camera.main.orthographicSize * 3f;
        float width = height * Screen.width / Screen.height;
        this.cameraBounds = new Bounds(Camera.main.transform.position, new Vector3(width, height, 0f));
        // Going through the property here hides the click overlay without changing whether the
        // whole hand is active.
        this.DoingNow = Doing.nothing;

    }

    private void Subscribe()
    {
        BasePopup.CountPopupsChangedEvent += ChangeVisible;
    }

    private void UnSubscribe()
    {
        BasePopup.CountPopupsChangedEvent -= ChangeVisible;
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    /// <summary>
    /// An idle hand is left alone. Otherwise, zero popups activate the hand and one or more
    /// deactivate it.
    /// </summary>
    private void ChangeVisible(int count)
    {
        if (DoingNow != Doing.nothing)
        {
            this.gameObject.SetActive(count < 1);
            Debug.Log("ChangeVisible: active = " + (count < 1));
        }
    }

    /// <summary>
    /// Picks a random point on the edge of cameraBounds. Half the time it uses the left or right
    /// edge with a random y, and otherwise the top or bottom edge with a random x. The point is
    /// returned in screen coordinates.
    /// </summary>
    public Vector3 GetFarPosition()
	{
		float x;
		float y;
		if (UnityEngine.Random.value < 0.5f)
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				x = this.cameraBounds.min.x;
			}
			else
			{
				x = this.cameraBounds.max.x;
			}
			y = UnityEngine.Random.Range(this.cameraBounds.min.y, this.cameraBounds.max.y);
		}
		else
		{
			x = UnityEngine.Random.Range(this.cameraBounds.min.x, this.cameraBounds.max.x);
			if (UnityEngine.Random.value < 0.5f)
			{
				y = this.cameraBounds.min.y;
			}
			else
			{
				y = this.cameraBounds.max.y;
			}
		}
		return Camera.main.WorldToScreenPoint(new Vector3(x, y));
	}

    

    public void CreateExampleCat(Transform cat)
    {
        // The copy shares the original's parent. The gameplay components are stripped so that it
        // serves only as a visual for the merge demo.
        tempCat = Instantiate(cat, cat.parent);
        Destroy(tempCat.GetComponentInChildren<Cat>());
        Destroy(tempCat.GetComponentInChildren<Rigidbody2D>());
        Destroy(tempCat.GetComponentInChildren<CircleCollider2D>());
        Destroy(tempCat.GetComponentInChildren<CatTapDragLogic>());
        Destroy(tempCat.GetComponentInChildren<CatsRenderingLogic>());
        // прозрачность
        tempCat.gameObject.AddComponent<SpriteGroup>().SetOrder(10000, true);
        tempCat.gameObject.AddComponent<SpriteGroup>().Alpha = 0.5f;
        // The copy stays hidden until Merging's press step shows it.
        tempCat.gameObject.SetActive(false);
    }

    #region Actions


    /// <summary>
    /// onComplete runs only if the tween finishes, because Kill in StopMove skips OnComplete.
    /// DoingNow stays move after the tween finishes, until something stops it.
    /// </summary>
    public void Move(Vector3 position, float time, bool isWorldCoords = true, Action onComplete = null)
    {
        this.StopCurrentAction();
        DoingNow = Doing.move;
        StopAction = StopMove;
        Vector3 end = position;
        if (isWorldCoords)
        {
            end = Camera.main.WorldToScreenPoint(position);
        }
        moveTween = transform.DOMove(end, time).OnComplete(() =>
        {
            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// With no tween, the method returns before resetting DoingNow.
    /// </summary>
    public void StopMove()
    {
        if (this.moveTween == null)
        {
            return;
        }
        moveTween.Kill();
        moveTween = null;
        DoingNow = Doing.nothing;
    }

    

    public void Clicking(int times, Action onComplete = null)
    {
        this.StopCurrentAction();
        DoingNow = Doing.click;
        StopAction = StopClicking;
        ClickingDoing(times, () =>
        {
            if (onComplete != null)
                onComplete();
        });
    }

    public void StopClicking()
    {
        if (clickingSequence == null)
            return;
        clickingSequence.Kill();
        clickingSequence = null;
        DoingNow = Doing.nothing;
        simpleHandTransform.localScale = Vector3.one * 0.75f;
    }

    /// <summary>
    /// One loop shrinks the hand from 0.75 to 0.7 over 0.3s, flashes the click overlay for 0.1s,
    /// grows back over 0.3s and waits 0.1s, so each click takes 0.8s and 3 clicks take 2.4s. A
    /// times of -1 loops without end.
    /// </summary>
    private void ClickingDoing(int times, Action onComplete = null)
    {
        simpleHandTransform.localScale = Vector3.one * 0.75f;
        clickingSequence = DOTween.Sequence().SetLoops(times).SetEase(Ease.Linear);
        clickingSequence.Append(simpleHandTransform.DOScale(0.7f, 0.3f).OnStepComplete(() => clickHandGameObject.SetActive(true)));
        clickingSequence.Append(DOVirtual.DelayedCall(0.1f, () => clickHandGameObject.SetActive(false)));
        clickingSequence.Append(simpleHandTransform.DOScale(0.75f, 0.3f));
        clickingSequence.AppendInterval(0.1f);
        clickingSequence.OnComplete(() => {
            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// One pass lasts about 1.91s: press over 0.15s and show the cat copy, start the 1s slide to
    /// the second position after 0.1s, hide both after 1.1s, release over 0.15s, then return to the
    /// first position within 0.31s. OnComplete restarts the pass, so the demo loops until
    /// StopMerging kills it.
    /// </summary>
    public void Merging(Transform fromPosition, Transform toPosition, Func<Vector3> getFirstPosition, Func<Vector3> getSecondPosition)
    {
        this.StopCurrentAction();
        DoingNow = Doing.merge;
        StopAction = StopMerging;

        TweenCallback enableCatAction = () =>
        {
            clickHandGameObject.SetActive(true);
            if (tempCat != null)
                tempCat.gameObject.SetActive(true);
        };
        TweenCallback disableCatAction = () =>
        {
            clickHandGameObject.SetActive(false);
            if (tempCat != null)
                tempCat.gameObject.SetActive(false);
        };
        // Both position tweens are paused and kept alive so they can be rewound and replayed on
        // every pass. Their end points are read once here and refreshed each update.
        var toFirstPositionTween = transform.DOMove(getFirstPosition(), 0.3f).SetAutoKill(false).Pause();
        var toSecondPositionTween = transform.DOMove(getSecondPosition(), 1).SetAutoKill(false).Pause();
        slidingSequence = DOTween.Sequence().SetEase(Ease.Linear).SetAutoKill(false);
        slidingSequence.Append(simpleHandTransform.DOScale(0.7f, 0.15f).OnStepComplete(enableCatAction));
        slidingSequence.Append(DOVirtual.DelayedCall(0.1f, () => toSecondPositionTween.Play()));
        slidingSequence.Append(DOVirtual.DelayedCall(1.1f, disableCatAction));
        slidingSequence.Append(simpleHandTransform.DOScale(1, 0.15f));
        slidingSequence.Append(DOVirtual.DelayedCall(0.1f, () => {
            toSecondPositionTween.Rewind();
            toFirstPositionTween.Play();
        }));
        slidingSequence.AppendInterval(0.31f);
        // Every update keeps the cat copy just above the hand, converted to world space. It also
        // retargets whichever position tween is playing, so the hand follows targets that move.
        slidingSequence.OnUpdate(() =>
        {
            if (tempCat != null)
            {
                var targetPoint = this.transform.position + Vector3.up * 0.3f;
                tempCat.position = Camera.main.ScreenToWorldPoint(targetPoint);
            }
            if (toFirstPositionTween.IsPlaying())
                toFirstPositionTween.ChangeEndValue(getFirstPosition(), -1, true).Play();
            if (toSecondPositionTween.IsPlaying())
                toSecondPositionTween.ChangeEndValue(getSecondPosition(), -1, true).Play();
        });
        slidingSequence.OnComplete(()=> {
            toFirstPositionTween.Rewind();
            slidingSequence.Restart();
        });
        // Killing the sequence also kills the two standalone position tweens, which would
        // otherwise stay alive.
        slidingSequence.OnKill(() => {
            toFirstPositionTween.Kill();
            toSecondPositionTween.Kill();
        });
    }

    /// <summary>
    /// This destroys the cat copy, so a later Merging shows no copy until CreateExampleCat runs
    /// again.
    /// </summary>
    public void StopMerging()
    {
        if (tempCat != null)
        {
            Destroy(tempCat.gameObject);
        }
        simpleHandTransform.localScale = Vector3.one;
        if (slidingSequence != null)
            slidingSequence.Kill();
        DoingNow = Doing.nothing;
    }

    /// <summary>
    /// The movement itself happens in FixedUpdate while movingToTransform is set.
    /// </summary>
    public void StartMoveTotransform(Transform target)
    {
        this.StopCurrentAction();
        DoingNow = Doing.moveToTransform;
        StopAction = StopMoveTotransform;
        this.movingToTransform = true;
        this.targetTransform = target;
        Debug.Log("TutorHand: Start MoveTotransform");
    }

    public void StartMoveTotransformAndClicking(Transform target)
    {
        this.StopCurrentAction();
        DoingNow = Doing.moveToTransformWithClick;
        StopAction = StopMoveTotransformAndClicking;
        this.movingToTransform = true;
        this.targetTransform = target;
        // The clicks loop without end until StopClicking kills them.
        ClickingDoing(-1);
        Debug.Log("TutorHand: Start MoveTotransformAndClicking");

    }

    /// <summary>
    /// If the target is missing or destroyed, the highest-level cat becomes the new target and
    /// movement resumes on the next step. The lerp factor is deltaTime times 10, so a 0.02s step
    /// closes 20% of the remaining distance.
    /// </summary>
    private void FixedUpdate()
    {
        if (!this.movingToTransform)
        {
            return;
        }
        if (!targetTransform)
        {
            targetTransform = GameController.Instance.CatController.FindHighestLevelCat().transform;
            return;
        }
        this.transform.position = Vector3.Lerp(this.transform.position, Camera.main.WorldToScreenPoint(this.targetTransform.position), Time.deltaTime * this.smooth);
    }

    public void StopMoveTotransform()
    {
        this.movingToTransform = false;
        this.targetTransform = null;
        DoingNow = Doing.nothing;
        Debug.Log("TutorHand: Stop MoveTotransform");
    }

    public void StopMoveTotransformAndClicking()
    {
        this.movingToTransform = false;
        this.targetTransform = null;
        this.StopClicking();
        DoingNow = Doing.nothing;
        Debug.Log("TutorHand: Stop MoveTotransformAndClicking");
    }

    /// <summary>
    /// Clearing StopAction after calling it stops the same stop method from running twice.
    /// </summary>
    public void StopCurrentAction()
    {
        if (StopAction != null)
        {
            StopAction();
            StopAction = null;
        }
    }
    #endregion
}
