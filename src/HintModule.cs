using System;
using UnityEngine;

/// <summary>
/// Tells the laboratory buttons which one a lesson highlights.
/// </summary>
public class HintModule : MonoBehaviour
{
    public event Action<ButtonType, bool> HighlightOnButtonEvent;

    public void SetHighlightOnButton(ButtonType type, bool active)
    {
        HighlightOnButtonEvent?.Invoke(type, active);
    }
}
