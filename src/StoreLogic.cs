using System;

/// <summary>
/// IStoreLogic over the static Store.
/// </summary>
public class StoreLogic : IStoreLogic
{
    /// <summary>
    /// Handlers are added to Store's static event. They are shared by every StoreLogic and stay
    /// after the instance is gone.
    /// </summary>
    public event Action InitedEvent
    {
        add { Store.InitedEvent += value; }
        remove { Store.InitedEvent -= value; }
    }

    public event Action BuyProcedureEndEvent
    {
        add { Store.BuyProcedureEndEvent += value; }
        remove { Store.BuyProcedureEndEvent -= value; }
    }

    public event Action<int, TypeMoney> BuyCompliteEvent
    {
        add { Store.BuyCompliteEvent += value; }
        remove { Store.BuyCompliteEvent -= value; }
    }

    /// <summary>
    /// Store.Init never raises InitedEvent itself, so it is raised here.
    /// </summary>
    public void Init()
    {
        Store.Init();
        // Raised right after Init returns. Handlers see whatever state Init left.
        Store.InitedEvent?.Invoke();
    }

    public void BuyGoods(string key) => Store.BuyGoods(key);

    public void BuyComplite(string key) => Store.BuyComplite(key);

    public bool IsInitialized() => Store.IsInitialized();

    public string GetProductLocalizedTitleById(string key) => Store.GetProductLocalizedTitleById(key);

    public string GetProductLocalizedDescriptionById(string key) => Store.GetProductLocalizedDescriptionById(key);

    public string GetProductLocalizedPriceById(string key) => Store.GetProductLocalizedPriceById(key);

    /// <summary>
    /// The sounds are stored on the static Store, so they apply to every instance.
    /// </summary>
    public void SetSounds(SoundName soundFine, SoundName soundFatal)
    {
        Store.SoundFine = soundFine;
        Store.SoundFatal = soundFatal;
    }

    public void RestorePurchases() => Store.RestorePurchases();
}
