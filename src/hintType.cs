/// <summary>
/// none is 0, the default of an unset field.
/// </summary>
public enum hintType
{
    none,
    click,
    merge,
    upgrade,
    bestbuy,
    shop,
    capsule
}
