/*
 * Holds the player's coins, diamonds and safe diamonds, owned cats and capsules, and the hats
 * bought for each cat per universe, on top of the saved resource data. The constructor replaces
 * null lists with empty ones and copies the three money amounts into SDouble fields. All money
 * changes act on those fields, and RefreshSaveMoney has to be called to write them back into the
 * saved data. AddMoney and RemoveMoney raise their events only when visual is true and a listener
 * exists. Each cat's hats are kept as a list in which slot 0 is the hat currently worn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerResourcesDataWrapper
{
    public event Action CoinsPerSecondChangedEvent;
    public event Action<double, TypeMoney> AddMoneyEvent;
    public event Action<double, TypeMoney> RemoveMoneyEvent;

    float coinsPerSecond;
    readonly PlayerResourcesData playerResourcesData;
    /// <summary>
    /// Working copies of the saved amounts; the saved fields stay stale until RefreshSaveMoney
    /// runs.
    /// </summary>
    SDouble sCoins, sDiamond, sSafeDiamond;

    public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData)
    {
        this.playerResourcesData = playerResourcesData;

        if (playerResourcesData.Capsules == null)
        {
            playerResourcesData.Capsules = new List<CapsuleItem>();
        }

        if (playerResourcesData.Cats == null)
        {
            playerResourcesData.Cats = new List<CatItem>();
        }

        if (playerResourcesData.BoughtHatsForEachCatInUniverse == null)
        {
            playerResourcesData.BoughtHatsForEachCatInUniverse = new List<HatsOfCatItem>();
        }

        sCoins = playerResourcesData.Money;
        sDiamond = playerResourcesData.Diamonds;
        sSafeDiamond = playerResourcesData.SafeDiamonds;
    }

    public float CoinsPerSecond
    {
        get => coinsPerSecond;

        set
        {
            // The stored rate is multiplied by PlayerData.GetBonusCoinFactor, so the getter
            // returns the scaled value, and assigning that value back would apply the factor
            // twice.
            coinsPerSecond = value * PlayerData.GetBonusCoinFactor;
            CoinsPerSecondChangedEvent?.Invoke();
        }
    }

    public void RemoveAllCatsAndCapsules()
    {
        playerResourcesData.Cats.Clear();
        playerResourcesData.Capsules.Clear();
    }

    public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond += count;
                break;
            case TypeMoney.Coin:
                sCoins += count;
                break;
        }

        if (AddMoneyEvent != null)
        {
            if (visual)
            {
                AddMoneyEvent(count, typeGoods);
            }
        }
    }

    /// <summary>
    /// A normal removal returns false and changes nothing when the balance is short; hardRemove
    /// skips that check and always returns true.
    /// </summary>
    public bool RemoveMoney(double count, TypeMoney typeGoods, bool visual = true, bool hardRemove = false)
    {
        if (hardRemove)
        {
            HardRemoveMoney(count, typeGoods, visual);
            return true;
        }

        if (!IsEnoughtMoneyForRemove(count, typeGoods))
        {
            return false;
        }

        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond -= count;
                break;
            case TypeMoney.Coin:
                sCoins -= count;
                break;
        }

        if (RemoveMoneyEvent != null)
        {
            if (visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
        }

        return true;
    }

    /// <summary>
    /// Subtracts and then floors the balance at 0, so removing 50 from 30 coins leaves 0. The event
    /// still reports the full requested amount, not the amount actually taken.
    /// </summary>
    private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond -= count;

                if (sDiamond <= 0)
                {
                    sDiamond = 0;
                }
                break;
            case TypeMoney.Coin:
                sCoins -= count;

                if (sCoins <= 0)
                {
                    sCoins = 0;
                }
                break;
        }

        if (RemoveMoneyEvent != null)
        {
            if (visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
        }
    }

    public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond: return sDiamond >= count;
            case TypeMoney.Coin: return sCoins >= count;
        }

        // Any currency other than Diamond or Coin counts as not enough.
        return false;
    }

    public double Coins => sCoins;

    /// <summary>
    /// The cast to ulong drops any fractional part, and RefreshSaveMoney stores diamonds the same
    /// way, so 2.7 diamonds are saved as 2.
    /// </summary>
    public ulong Diamonds => (ulong)(double)sDiamond;

    public ulong SafeDiamonds => (ulong)(double)sSafeDiamond;

    public void RefreshSaveMoney()
    {
        playerResourcesData.Diamonds = (ulong)(double)sDiamond;
        playerResourcesData.SafeDiamonds = (ulong)(double)sSafeDiamond;
        playerResourcesData.Money = sCoins;
    }

    /// <summary>
    /// Safe diamonds change with no balance check and no events.
    /// </summary>
    public void AddSafeDiamond(double count)
    {
        sSafeDiamond += count;
    }

    public void RemoveSafeDiamond(double count)
    {
        sSafeDiamond -= count;
    }

    public void ResetSafeDiamond()
    {
        sSafeDiamond = 0;
    }

    public void AddNewCapsule(CapsuleItem capsule)
    {
        playerResourcesData.Capsules.Add(capsule);
    }

    /// <summary>
    /// Returns the first capsule with that index, or null when none matches; with withRemove, every
    /// capsule with that index is removed, not only the one returned.
    /// </summary>
    public CapsuleItem GetCapsule(int index, bool withRemove = false)
    {
        CapsuleItem capsuleItem = playerResourcesData.Capsules.FirstOrDefault(x => x.Index == index);

        if (withRemove)
        {
            playerResourcesData.Capsules.RemoveAll(x => x.Index == index);
        }

        return capsuleItem;
    }

    public CapsuleItem[] GetCapsulesArray()
    {
        return playerResourcesData.Capsules.ToArray();
    }

    public int GetCountCapsules => playerResourcesData.Capsules.Count;

    public void AddNewCat(CatItem cat)
    {
        playerResourcesData.Cats.Add(cat);
    }

    public void RemoveCat(CatItem cat)
    {
        playerResourcesData.Cats.Remove(cat);
    }

    public void RemoveAllCatsInRegion(int idRegion)
    {
        playerResourcesData.Cats.RemoveAll(x => x.IdRegion == idRegion);
    }

    public CatItem[] GetCatsInRegion(int idRegion)
    {
        return playerResourcesData.Cats.Where(x => x.IdRegion == idRegion).ToArray();
    }

    public int GetCountCatsById(int idCat)
    {
        return playerResourcesData.Cats.Count(x => x.Id == idCat);
    }

    public int GetCountCatsByRegion(int idRegion)
    {
        int countCat = 0;

        for (int i = 0; i < playerResourcesData.Cats.Count; i++)
        {
            if (playerResourcesData.Cats[i].IdRegion == idRegion)
            {
                countCat++;
            }
        }
        return countCat;
    }

    public string GetListOfIdCatsInRegion(int idRegion)
    {
        const string SEPARATOR = " | ";

        // Lists the ids of the owned cats in the region in list order, separated by " | ", with an
        // id repeated once for each cat that has it.
        return String.Join(SEPARATOR, playerResourcesData.Cats.Where(x => x.IdRegion == idRegion).Select(x => x.Id.ToString()).ToArray());
    }

    public bool IsHatBoughtForCat(int idCat, int idHat)
    {
        return IsHatBoughtForCat(PlayerData.PlayerProgressData.GetActualUniverse, idCat, idHat);
    }

    public bool IsHatBoughtForCat(int idUniverse, int idCat, int idHat)
    {
        // Hat 0 counts as bought for every cat, even one with no entry yet.
        if (idHat == 0)
        {
            return true;
        }

        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        return hatsOfCatItem != null && hatsOfCatItem.BoughtHats.Contains(idHat);
    }

    /// <summary>
    /// A new entry starts with hat 0 in slot 0, so that hat stays worn until SetHatAsActualForCat
    /// changes it. The same hat can be added more than once.
    /// </summary>
    public void AddHatForCat(int idUniverse, int idCat, int idHat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);

        if (hatsOfCatItem == null)
        {
            hatsOfCatItem = new HatsOfCatItem { IdUniverse = idUniverse, IdCat = idCat, BoughtHats = new List<int> { 0 } };
            playerResourcesData.BoughtHatsForEachCatInUniverse.Add(hatsOfCatItem);
        }

        hatsOfCatItem.BoughtHats.Add(idHat);
    }

    private HatsOfCatItem GetHatsOfCatItem(int idUniverse, int idCat)
    {
        return playerResourcesData.BoughtHatsForEachCatInUniverse.FirstOrDefault(x => x.IdUniverse == idUniverse && x.IdCat == idCat);
    }

    /// <summary>
    /// Swaps the chosen hat into slot 0: with [0, 3, 5], choosing 5 gives [5, 3, 0]. The cat needs
    /// an existing entry, and a hat missing from it throws UnityException.
    /// </summary>
    public void SetHatAsActualForCat(int idUniverse, int idCat, int idHat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        int index = hatsOfCatItem.BoughtHats.FindIndex(x => x == idHat);

        if (index == -1)
        {
            throw new UnityException("PlayerResourcesDataWrapper.SetHatAsActualForCat method. Index not found.");
        }

        int buffer = hatsOfCatItem.BoughtHats[index];
        hatsOfCatItem.BoughtHats[index] = hatsOfCatItem.BoughtHats[0];
        hatsOfCatItem.BoughtHats[0] = buffer;
    }

    public int GetActualHatOfCat(int idUniverse, int idCat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);

        // A cat with no entry wears hat 0.
        return hatsOfCatItem != null ? hatsOfCatItem.BoughtHats[0] : 0;
    }
}
