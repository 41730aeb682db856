/// <summary>
/// Saved as (int)type, and old saves import levels into ids 0, 1 and 2, so keep this order.
/// </summary>
public enum TypeImprovement
{
    CreatingCapsuleTime,
    AutoCollectCoins,
    StartCatLevel,
    UseMagnetTime,
    ChanceToGetHigherCatLevel
}
