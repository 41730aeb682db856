using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Makes a cat's coins and diamonds: each appears at a random point of the given box (the cat's
/// collider) and is paid by the money pool when its flight ends. After Dispose nothing new is made;
/// money already flying is still paid.
/// </summary>
public class CatMoneyGeneratorLogic : IDisposable
{
    private readonly CatDBItem catInfo;
    private bool disposed;

    public CatMoneyGeneratorLogic(CatDBItem catInfo)
    {
        this.catInfo = catInfo;
    }

    /// <summary>
    /// A coin worth the cat's income times bonusMultiply seconds; a rain coin (a combo's show) is
    /// not paid, as the combo pays its reward itself.
    /// </summary>
    public void GenerateCoin(Vector3 min, Vector3 max, float bonusMultiply, bool rain = false)
    {
        if (disposed)
        {
            return;
        }
        double coins = rain ? 0 : catInfo.CoinPerSecond * bonusMultiply;
        MoneyObjectsPool.ShowCoin(RandomPoint(min, max), coins);
    }

    /// <summary>
    /// One diamond; it is credited only when addToDiamonds is true (a restart shows its diamonds and
    /// credits them itself).
    /// </summary>
    public void GenerateDiamond(Vector3 min, Vector3 max, bool addToDiamonds)
    {
        if (disposed)
        {
            return;
        }
        MoneyObjectsPool.ShowDiamond(RandomPoint(min, max), addToDiamonds);
    }

    public void Dispose()
    {
        disposed = true;
    }

    private static Vector3 RandomPoint(Vector3 min, Vector3 max)
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), min.z);
    }
}
