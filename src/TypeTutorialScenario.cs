/// <summary>
/// Lessons run in this order; None must stay first, as TutorialController skips it, and every
/// other value needs a scenario, since the tutorial ends only when all of them are passed.
/// </summary>
public enum TypeTutorialScenario
{
    None,
    DragMerge,
    CatShopEnable,
    UpgradeShop,
    X2Enable
}
