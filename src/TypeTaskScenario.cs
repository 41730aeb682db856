/// <summary>
/// Tasks run in this order; None must stay first, as TaskController skips it.
/// </summary>
public enum TypeTaskScenario
{
    None,
    Tap25Times,
    Open2Capsules,
    Merge5Cats,
    Buy2CatsInShop,
    Do2ComboBonus,
    Research3Upgrades,
    Buy2CatsDiamond,
    Open2Locations
}
