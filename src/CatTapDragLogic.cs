using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Taps and drags on a cat. Input counts only once the cat is set up (SetDraggable was called) and
/// while its collider is on, as Unity's raycaster only hits enabled colliders. A dragged cat
/// follows the pointer through Camera.main.
/// </summary>
public class CatTapDragLogic : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action ClickEvent;
    public event Action StartDragEvent;
    public event Action DragEvent;
    public event Action EndDragEvent;

    /// <summary>
    /// Seconds of the cat's income that one tap pays.
    /// </summary>
    [SerializeField]
    private float bonusMultiply = 1f;

    private CircleCollider2D catCollider;
    private bool isSetUp;
    private bool isDraggable;
    private bool isDragging;

    public float BonusMultiply
    {
        get { return bonusMultiply; }
    }

    /// <summary>
    /// True while the cat is on the field and can be tapped.
    /// </summary>
    public bool IsActive
    {
        get { return isSetUp && catCollider.enabled; }
    }

    /// <summary>
    /// Called each time the cat object is taken into use; earlier subscribers are dropped.
    /// </summary>
    public void Init()
    {
        catCollider = GetComponent<CircleCollider2D>();
        ClickEvent = null;
        StartDragEvent = null;
        DragEvent = null;
        EndDragEvent = null;
        isSetUp = false;
        isDraggable = false;
        isDragging = false;
    }

    public void SetDraggable(bool value)
    {
        isSetUp = true;
        isDraggable = value;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsActive)
        {
            return;
        }
        ClickEvent?.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsActive || !isDraggable)
        {
            return;
        }
        isDragging = true;
        StartDragEvent?.Invoke();
        MoveTo(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        MoveTo(eventData.position);
        DragEvent?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        isDragging = false;
        MoveTo(eventData.position);
        EndDragEvent?.Invoke();
    }

    private void MoveTo(Vector2 screenPosition)
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(screenPosition);
        transform.position = new Vector3(point.x, point.y, transform.position.z);
    }
}
