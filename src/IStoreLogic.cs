/*
 * Describes a purchase service that callers initialize, query by key for product title,
 * description and price, and ask to buy, with outcomes reported through events.
 */
using System;

public interface IStoreLogic
{
    event Action InitedEvent;
    event Action BuyProcedureEndEvent;
    /// <summary>
    /// Reports a completed purchase as an int together with a TypeMoney.
    /// </summary>
    event Action<int, TypeMoney> BuyCompliteEvent;

    void Init();
    void BuyGoods(string key);
    void BuyComplite(string key);
    bool IsInitialized();
    string GetProductLocalizedTitleById(string key);
    string GetProductLocalizedDescriptionById(string key);
    string GetProductLocalizedPriceById(string key);
    void SetSounds(SoundName soundFine, SoundName soundFatal);
    void RestorePurchases();
}
