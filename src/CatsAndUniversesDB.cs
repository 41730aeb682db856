using System.Linq;
using UnityEngine;

/// <summary>
/// The cats, planet systems and region icons of Resources/CatsAndUniversesDB.json. The data holds
/// one universe, so the universe arguments are not read. A cat's index is its id; region = id / 6.
/// </summary>
public class CatsAndUniversesDB : ScriptableObject
{
    static CatsAndUniversesDB current;

    static CatsAndUniversesDB Current
    {
        get
        {
            if (current == null)
            {
                current = Resources.Load<CatsAndUniversesDB>("CatsAndUniversesDB");
            }

            return current;
        }
    }

    public CatDBItem[] Cats;
    public PlanetSystemInfo[] PlanetSystems;
    public Sprite[] RegionIconsEnabled;
    public Sprite[] RegionIconsDisabled;

    public static CatDBItem[] GetAllCatInfos(int universe)
    {
        return Current.Cats;
    }

    public static CatDBItem GetCatInfo(int universe, int idCat)
    {
        return Current.Cats[idCat];
    }

    public static int GetCountCatsInUniverse(int universe)
    {
        return Current.Cats.Length;
    }

    public static bool IsLastCatInUniverse(int universe, CatDBItem cat)
    {
        return cat == Current.Cats[Current.Cats.Length - 1];
    }

    /// <summary>
    /// The cats that wear hats: all but the universe's last one.
    /// </summary>
    public static CatDBItem[] GetOrganicCatsInfo(int universe)
    {
        return Current.Cats.Take(Current.Cats.Length - 1).ToArray();
    }

    public static PlanetSystemInfo[] GetPlanetSystemInfo(int universe)
    {
        return Current.PlanetSystems;
    }

    public static Sprite GetChangingRegionIconEnabled(int universe, int region)
    {
        return Current.RegionIconsEnabled[region];
    }

    public static Sprite GetChangingRegionIconDisabled(int universe, int region)
    {
        return Current.RegionIconsDisabled[region];
    }
}
