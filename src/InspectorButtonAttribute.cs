/*
 * Marks a field with the name of a method and a button width, which defaults to
 * kDefaultButtonWidth (80).
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class InspectorButtonAttribute : PropertyAttribute
{
    public static float kDefaultButtonWidth = 80;
    public readonly string MethodName;

    /// <summary>
    /// The width is copied from the static at construction, so changing kDefaultButtonWidth later
    /// affects only attributes created afterward.
    /// </summary>
    private float _buttonWidth = kDefaultButtonWidth;

    public InspectorButtonAttribute(string MethodName)
    {
        this.MethodName = MethodName;
    }

    public float ButtonWidth
    {
        get { return _buttonWidth; }
        set { _buttonWidth = value; }
    }
}
