using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A cat's own behaviour: a usual cat rests a moment, then walks to a random point of the life zone,
/// again and again; the universe's last cat stays where it is. Both hop when they give a coin.
/// </summary>
public class CatAI
{
    public event Action CatGivesCoinEvent;

    private readonly Transform transform;
    private readonly TypeAI type;
    private readonly Cat cat;
    /// <summary>
    /// Bigger cats walk faster: two of their base scales a second.
    /// </summary>
    private readonly float speed;

    private Sequence walking;
    private bool paused;
    private bool disposed;

    public CatAI(Transform transform, TypeAI type, Vector3 scale)
    {
        this.transform = transform;
        this.type = type;
        cat = transform.GetComponent<Cat>();
        speed = scale.x * 2f;
    }

    public void StartAI()
    {
        Walk();
    }

    public void Pause()
    {
        paused = true;
        StopWalking();
    }

    public void Resume()
    {
        if (!paused || disposed)
        {
            return;
        }
        paused = false;
        Walk();
    }

    /// <summary>
    /// Every call gives its own coin when its hop ends, so quick taps are all paid.
    /// </summary>
    public void StartGiveCoinAnimate()
    {
        float y = transform.localPosition.y;
        Sequence hop = DOTween.Sequence();
        hop.Append(transform.DOLocalMoveY(y + 0.15f, 0.1f));
        hop.Append(transform.DOLocalMoveY(y, 0.1f));
        hop.OnComplete(() => CatGivesCoinEvent?.Invoke());
    }

    public void Dispose()
    {
        disposed = true;
        StopWalking();
        CatGivesCoinEvent = null;
    }

    private void Walk()
    {
        if (paused || disposed || type == TypeAI.Astronomical)
        {
            return;
        }
        Vector3 target = CatsLifeZone.GetRandomVector2;
        target.z = transform.localPosition.z;
        float duration = (target - transform.localPosition).magnitude / speed;

        walking = DOTween.Sequence();
        walking.AppendInterval(Random.Range(1f, 3f));
        walking.Append(transform.DOLocalMove(target, duration).SetEase(Ease.Linear));
        walking.OnUpdate(StopWhenGone);
        walking.OnComplete(Walk);
    }

    /// <summary>
    /// A merging cat is moved by its merge, and a cat object switched off from outside (a restart
    /// hides all cats) is no longer this AI's.
    /// </summary>
    private void StopWhenGone()
    {
        if (cat.IsMergingCat || !transform.gameObject.activeInHierarchy)
        {
            Dispose();
        }
    }

    private void StopWalking()
    {
        if (walking != null)
        {
            walking.Kill();
            walking = null;
        }
    }
}
