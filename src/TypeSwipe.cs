using System;

/// <summary>
/// Distinct bits, so directions can be combined and tested with masks.
/// </summary>
[Flags]
public enum TypeSwipe
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 4,
    Down = 8,
    UpLeft = 16,
    UpRight = 32,
    DownLeft = 64,
    DownRight = 128
}
