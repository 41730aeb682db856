/*
 * Each public method names one event and passes its fields to Send as alternating key and value
 * arguments. Send builds a single text value from them and hands it, with the event name, to the
 * services plugin. No state is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Globalization;
using System.Text;
using Dordevel;

/// <summary>
/// Sends the game's analytics events through the services plugin. The event name is a Key
/// constant; the value lists "key=value" pairs joined by ';'.
/// </summary>
public static class Analitics
{
    public static void AdsRequestFreeCat(int idCat) => Send(Key.AdRequest, Key.Type, Key.FreeCat, Key.CatType, idCat);

    public static void AdsRequestFreeDiamond() => Send(Key.AdRequest, Key.Type, Key.FreeDiamond);

    public static void AdsShowBonusCat() => Send(Key.AdShow, Key.Type, Key.bonusCat);

    public static void AdsShowBonusEvolve() => Send(Key.AdShow, Key.Type, Key.bonusEvolve);

    public static void AdsShowFreeCat(int idCat) => Send(Key.AdShow, Key.Type, Key.FreeCat, Key.CatType, idCat);

    public static void AdsShowFreeDiamond() => Send(Key.AdShow, Key.Type, Key.FreeDiamond);

    public static void AdsShowNoCoins() => Send(Key.AdShow, Key.Type, Key.coins);

    public static void AdsShowX2(double coins) => Send(Key.AdShow, Key.Type, Key.X2, Key.Money, coins);

    public static void CatWasOpened(int idCat) => Send(Key.CatOpen, Key.CatType, idCat);

    public static void HatShopTryBuy(string action, int catId, int hatId) => Send(Key.HatShopPurchase, Key.Result, action, Key.CatType, catId, Key.HatType, hatId);

    public static void OfferPurchasePopupOpened() => Send(Key.OfferPurchasePopupOpened);

    public static void PlanetChosen(int levelUniverse, int region, int planetId) => Send(Key.PlanetChosen, Key.Universe, levelUniverse, Key.Region, region, Key.Planet, planetId);

    public static void RegionWasOpened(int idRegion) => Send(Key.WorldOpen, Key.Region, idRegion);

    public static void TaskScenarioPassed(TypeTaskScenario scenario) => Send(Key.Task, Key.Type, scenario);

    public static void TruBuyImprovement(string type, int level, bool success) => Send(Key.UpgradePurchase, Key.Type, type, Key.Level, level, Key.Result, Result(success));

    public static void TryBuyCat(TypeMoney typeMoney, int idCat, int countBought, bool success) => Send(Key.CatShopPurchase, Key.TypeMoney, typeMoney, Key.CatType, idCat, Key.Count, countBought, Key.Result, Result(success));

    public static void TryBuyInappDiamonds(string key, int count, bool success = true) => Send(Key.InapShopPurchase, Key.IdProduct, key, Key.Count, count, Key.Result, Result(success));

    public static void TutorialScenarioPassed(TypeTutorialScenario scenario) => Send(Key.Tutorial, Key.Type, scenario);

    /// <summary>
    /// True gives Key.Yes and false gives Key.NotEnough, so every failed purchase or upgrade is
    /// reported the same way.
    /// </summary>
    private static string Result(bool success) => success ? Key.Yes : Key.NotEnough;

    private static void Send(string name, params object[] pairs)
    {
        var value = new StringBuilder();
        // pairs[i] is read as a key and pairs[i + 1] as its value. With an odd count the last
        // argument has no partner and is skipped, and with no pairs the value is an empty string.
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            // The separator goes only between pairs, so PlanetChosen(1, 2, 3) gives three pairs
            // with two separators between them.
            if (value.Length > 0)
                value.Append(';');
            // The invariant culture writes a double such as 2.5 with a point in every device
            // locale, and enums are written by name.
            value.Append(pairs[i]).Append('=').Append(Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture));
        }
        DordevelLocator.getPlugin().SendEvent(name, value.ToString());
    }
}
