/*
 * Holds one capsule's index and position as a serializable value.
 */
using System;

[Serializable]
public struct CapsuleItem
{
    public int Index;
    public MyVector3 Position;
}
