using System;

/// <summary>
/// Serializable array of the planets that make up one system.
/// </summary>
[Serializable]
public class PlanetSystemInfo
{
    public PlanetInfo[] Planets;
}
