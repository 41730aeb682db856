/*
 * Serializable data holder pairing a TypeImprovement value with an ImprovementLevelInfo array.
 */
using System;

[Serializable]
public class ImprovementDBItem
{
    public TypeImprovement Type;
    public ImprovementLevelInfo[] InfoLevels;

    public ImprovementDBItem()
    {
    }
}
