using System;
using UnityEngine;

/// <summary>
/// Name and Description are text keys. RegionVisualParts fill the images of the region's
/// background, in order.
/// </summary>
[Serializable]
public class PlanetInfo
{
    public string Name;
    public string Description;
    public Sprite PlanetImage;
    public Sprite[] RegionVisualParts;
}
