using System;
using UnityEngine;

/// <summary>
/// Name and description fields are text keys for the Localizator.
/// </summary>
[Serializable]
public class CatDBItem
{
    public string Name;
    public string Description;
    public string ChangedName;
    public string ChangedDescription;
    public Sprite CatSprite;
    public Sprite ChangedCatSprite;
    public int IdRegion;
    public float CoinPerSecond;
    public float Meters;
    public int PriceDiamond;

    public float ScaleFactor => Constants.BaseScaleFactor;

    public float ScaleFactorWithMultiply => Constants.BaseScaleFactorMultiplied;
}
