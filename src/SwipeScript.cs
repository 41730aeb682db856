/*
 * Turns a UI drag into one of nine directions and reports it when the drag ends. Each drag frame
 * overwrites the stored direction from that frame's movement alone, so the reported value reflects
 * the last movement before release rather than the whole path, and SwipedEvent fires even with
 * None.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 交换脚本
/// </summary>
public class SwipeScript :MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private void Awake()
    {
    }

    public event Action<TypeSwipe> SwipedEvent; // 交换事件

    private TypeSwipe currentSwipe; // 当前交换类型

    /// <summary>
    /// 开始拖拽处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData) => currentSwipe = TypeSwipe.None;

    /// <summary>
    /// 对拖放处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // 数据预处理
        Vector2 delta = eventData.delta.normalized;

        // Each component of the unit-length frame delta becomes 0 inside ±0.35 and its sign
        // otherwise. Example: a move of (3, 4) normalizes to (0.6, 0.8) and becomes (1, 1),
        // UpRight; (10, 1) gives (0.995, 0.0995) and becomes (1, 0), Right.
        if(delta.x > -RoundValue && delta.x < RoundValue) delta = delta.SetX(0.0f); else delta = delta.SetX(Math.Sign(delta.x));
        if(delta.y > -RoundValue && delta.y < RoundValue) delta = delta.SetY(0.0f); else delta = delta.SetY(Math.Sign(delta.y));

        // 更新滑动数据
        RefreshCurrentSwipe(delta);
        
    }

    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // 如果有滑动的话,调用函数
        if(SwipedEvent != null) SwipedEvent(currentSwipe);
        
    }

    /// <summary>
    /// 刷新当前的Swipe数据
    /// </summary>
    /// <param name="delta"></param>
    private void RefreshCurrentSwipe(Vector2 delta)
    {
        // Components are already -1, 0 or 1, so the casts are exact and the nine cases cover every
        // input.
        switch ((int)delta.x)
        {
            case -1:
            {
                switch ((int)delta.y)
                {
                    case -1: currentSwipe = TypeSwipe.DownLeft; break;
                    case 0: currentSwipe = TypeSwipe.Left; break;
                    case 1: currentSwipe = TypeSwipe.UpLeft; break;
                }
            }
            break;

            case 0:
            {
                switch ((int)delta.y)
                {
                    case -1: currentSwipe = TypeSwipe.Down; break;
                    case 0: currentSwipe = TypeSwipe.None; break;
                    case 1: currentSwipe = TypeSwipe.Up; break;
                }
            }
            break;

            case 1:
            {
                switch ((int)delta.y)
                {
                    case -1: currentSwipe = TypeSwipe.DownRight; break;
                    case 0: currentSwipe = TypeSwipe.Right; break;
                    case 1: currentSwipe = TypeSwipe.UpRight; break;
                }
            }
            break;
        }
    }

    /// <summary>
    /// A component reaches 0.35 once the move is about 20.5 degrees off an axis, which is where a
    /// drag starts counting as diagonal.
    /// </summary>
    private const float RoundValue = 0.35f; // 近似值
}
