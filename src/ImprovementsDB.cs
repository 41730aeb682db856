using System;
using UnityEngine;

/// <summary>
/// The upgrade levels of Resources/ImprovementsDB.json. Level 0 is the level every player starts
/// at; its price is never paid.
/// </summary>
public class ImprovementsDB : ScriptableObject
{
    static ImprovementsDB current;

    static ImprovementsDB Current
    {
        get
        {
            if (current == null)
            {
                current = Resources.Load<ImprovementsDB>("ImprovementsDB");
            }

            return current;
        }
    }

    public ImprovementDBItem[] Improvements;

    /// <summary>
    /// Null past the last level, which is how callers tell the maximum.
    /// </summary>
    public static ImprovementLevelInfo GetImprovementLevelInfo(TypeImprovement type, int level)
    {
        ImprovementLevelInfo[] levels = Array.Find(Current.Improvements, x => x.Type == type).InfoLevels;

        return level < levels.Length ? levels[level] : null;
    }

    /// <summary>
    /// True when the player can pay the next level of some upgrade that is opened in the shop.
    /// </summary>
    public static bool IsEnoughMoneyForBuySomething()
    {
        foreach (ImprovementDBItem item in Current.Improvements)
        {
            if (!PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(item.Type))
            {
                continue;
            }

            ImprovementLevelInfo next = GetImprovementLevelInfo(item.Type, PlayerData.PlayerProgressData.GetImprovementData(item.Type).Level + 1);

            if (next != null && PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(next.Price, next.TypeMoney))
            {
                return true;
            }
        }

        return false;
    }
}
