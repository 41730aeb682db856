using System;
using UnityEngine;

/// <summary>
/// A double kept in a private serialized field, converted both ways implicitly.
/// </summary>
[Serializable]
public struct SDouble
{
    [SerializeField]
    private double value;

    public static implicit operator SDouble(double value)
    {
        return new SDouble { value = value };
    }

    public static implicit operator double(SDouble s)
    {
        return s.value;
    }
}
