using System;
using UnityEngine;

/// <summary>
/// A Vector3 that the save's JsonUtility writes as x, y, z.
/// </summary>
[Serializable]
public class MyVector3
{
    public float x;
    public float y;
    public float z;

    public static implicit operator MyVector3(Vector3 v)
    {
        return new MyVector3 { x = v.x, y = v.y, z = v.z };
    }

    public static implicit operator Vector3(MyVector3 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }
}
