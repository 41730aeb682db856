/// <summary>
/// The implicit values follow declaration order, so add new timers at the end.
/// </summary>
public enum TypeTimer
{
    CreateCapsuleTimer,
    UseMagnetTimer,
    DoubleCoinsTimer,
    x4CoinsTimer,
    OfferPurchase1000DiamondTimer
}
