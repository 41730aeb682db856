/*
 * Number of cats bought, counted apart for coins and for diamonds.
 */
using System;

[Serializable]
public class CountBoughtCats
{
    public int ForCoins;
    public int ForDiamonds;
}
