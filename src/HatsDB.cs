using System.Linq;
using UnityEngine;

/// <summary>
/// The hats of Resources/HatsDB.json, by id. Hat 0 is the bare head: no sprite, owned by every cat.
/// </summary>
public class HatsDB : ScriptableObject
{
    static HatsDB current;

    static HatsDB Current
    {
        get
        {
            if (current == null)
            {
                current = Resources.Load<HatsDB>("HatsDB");
            }

            return current;
        }
    }

    public HatInfo[] Hats;

    public static HatInfo GetOrganicHatInfo(int index)
    {
        return Current.Hats[index];
    }

    public static Sprite[] GetSpriteArrayOfOrganicHats()
    {
        return Current.Hats.Select(x => x.HatSprite).ToArray();
    }
}
