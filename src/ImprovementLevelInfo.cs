/*
 * One upgrade level: its value and its price in the given currency.
 */
using System;

[Serializable]
public class ImprovementLevelInfo
{
    public float Value;
    public double Price;
    public TypeMoney TypeMoney;
}
