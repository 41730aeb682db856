using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference script for all popup windows
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class BasePopup: MonoBehaviour, IDisposable
{
    protected RectTransform parentRectTransform;

    private static int countPopups;

    [Header("Animation settings")]
    [SerializeField]
    protected RectTransform PopupWindowRectTransform;
    [SerializeField]
    protected Ease EasyShow = Ease.InOutQuad;
    [SerializeField]
    protected Ease EasyClose = Ease.InOutQuad;

    public static Tweener blurTween;

    // Canvas group for controlling the transparency of the window
    private Spine.Unity.SkeletonAnimation[] skeletonAnimations;
    protected CanvasGroup Cg;

    /// <summary>
    /// Init method is called when the game starts, closes any windows and initializes values
    /// </summary>
    public void Init(RectTransform parentRectTransform)
    {
        Cg = GetComponent<CanvasGroup>();
        skeletonAnimations = GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();
        Cg.alpha = 0;
        Cg.blocksRaycasts = false;
        gameObject.SetActive(false);

        this.parentRectTransform = parentRectTransform;

        Init();
    }

    public static int GetCountPopups => countPopups;
    public static event Action<int> CountPopupsChangedEvent;
    public static event Action BlurChangedEvent;

    public event Action YesEvent;                // Call this method when you press button Yes
    public event Action NoEvent;                 // Call this method when you press button No
    public event Action OpenedEvent;             // Call this method when a window is open
    public event Action<BasePopup> ClosedEvent;  // Call this method when the window is closed

    protected float AnimTimeAppear = 0.15f;
    protected float AnimTimeDisappear = 0.15f;

    /// <summary>
    /// Opening an already active window does nothing, so the popup counter is raised once per
    /// visible window.
    /// </summary>
    public void SafeShow()
    {
        if (gameObject.activeInHierarchy)
            return;

        // Input is blocked from reaching the game but the window's own buttons stay disabled until
        // the fade-in completes.
        Cg.blocksRaycasts = true;
        Cg.interactable = false;
        gameObject.SetActive(true);
        countPopups++;
        CountPopupsChangedEvent?.Invoke(countPopups);

        // Only the first open window starts the tint and pauses the game; later windows queue
        // their Show until any running tint tween finishes.
        if (countPopups == 1)
        {
            if (blurTween != null)
                blurTween.Kill();

            var start = 0f;
            var end = 1f;
            var animationTime = 0.3f;
            // The tint goes from 0 to 1 over 0.3 seconds, and Show runs only when BlurChangedEvent
            // fires on completion.
            blurTween = DOVirtual.Float(start, end, animationTime, ScreenEffect.SetTint).OnComplete(onChageBlurComplite);
            BlurChangedEvent += Show;
        } else
        {
            // A tint tween still running, including a fade-out, makes this window wait for it; the
            // early return also skips the pause call.
            if (blurTween != null)
            {
                BlurChangedEvent += Show;
                return;
            }
            else
                Show();
        }
        GameController.Instance.SetPauseGame(true);
    }

    /// <summary>
    /// Replaced by Init()
    /// </summary>
    protected virtual void Init()
    {
    }
    /// <summary>
    /// Show the window and doing show animation
    /// </summary>
    protected virtual void Show()
    {        
        // Show unsubscribes itself so a later tint completion does not show this window a second
        // time.
        BlurChangedEvent -= Show;

        DOVirtual.Float(0, 1, AnimTimeAppear, (value) =>
        {        
            foreach (var skeletonAnimation in skeletonAnimations)
            {
                skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
            }
        });
        // SetUpdate(true) makes the fade ignore time scale, so it still runs while the game is
        // paused.
        Cg.DOFade(1, AnimTimeAppear).SetUpdate(true).OnComplete(OnOpenWindowComplete);
    }

    /// <summary>
    /// Hide the window and doing close animation
    /// </summary>
    public virtual void Close()
    {
        if (!gameObject.activeInHierarchy)
            return;
        
        // During the fade-out the window keeps swallowing input but its buttons cannot be pressed
        // again.
        Cg.blocksRaycasts = true;
        Cg.interactable = false;

        DOVirtual.Float(1, 0, AnimTimeDisappear, (value) =>
        {        
            foreach (var skeletonAnimation in skeletonAnimations)
            {
                skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
            }
        });
        Cg.DOFade(0, AnimTimeDisappear).SetUpdate(true).OnComplete(OnCloseWindowComplete);
    }

    /// <summary>
    /// Replaced on OpenedEvent
    /// </summary>
    protected virtual void OnOpenWindowComplete()
    {
        Cg.blocksRaycasts = true;
        Cg.interactable = true;
        OpenedEvent?.Invoke();
        // Opened and closed handlers are cleared after firing, so each subscription runs for one
        // open or close only.
        OpenedEvent = null;
        GC.Collect();
    }

    /// <summary>
    /// Replaced on ClosedEvent
    /// </summary>
    private void OnCloseWindowComplete()
    {
        ClosedEvent?.Invoke(this);
        ClosedEvent = null;
        gameObject.SetActive(false);
        // The last window to close unpauses the game and fades the tint from 1 back to 0.
        countPopups--;
        CountPopupsChangedEvent?.Invoke(countPopups);
        if (countPopups != 0) return;
        GameController.Instance.SetPauseGame(false);

        if (blurTween != null)
            blurTween.Kill();

        var start = 1f;
        var end = 0f;
        var animationTime = 0.3f;
        blurTween = DOVirtual.Float(start, end, animationTime, ScreenEffect.SetTint).OnComplete(onChageBlurComplite);
    }
    /// <summary>
    /// A cached static delegate is used so every tint tween shares the same completion callback.
    /// </summary>
    private static TweenCallback onChageBlurComplite = onChageBlurCompliteMethod;
    private static void onChageBlurCompliteMethod()
    {
        BlurChangedEvent?.Invoke();
        // Clearing the tween marks the tint as idle, which SafeShow checks before deciding to
        // wait.
        blurTween = null;
    }

    protected virtual void OnPressYes()
    {
    }

    /// <summary>
    /// Press button Yes
    /// </summary>
    public void PressYes()
    {
        // Subclass handling runs before the Yes listeners are notified and before the window
        // starts closing.
        OnPressYes();
        YesEvent?.Invoke();
        Close();
    }

    protected virtual void OnPressNo()
    {
    }

    /// <summary>
    /// Press button No
    /// </summary>
    public void PressNo()
    {
        OnPressNo();
        NoEvent?.Invoke();
        Close();
    }

    public void Dispose()
    {
        YesEvent = null;
        NoEvent = null;
        ClosedEvent = null;
        OpenedEvent = null;
    }
}
