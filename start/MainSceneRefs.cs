// The host's part: the objects of the main scene that its builders share.
using UnityEngine.UI.Extensions;

/// <summary>
/// Each field stays null until the builder that creates that object has run. For example,
/// CatController is set in BuildField and TutorialHand in BuildWindow, so the call order in Build
/// decides what each builder can read.
/// </summary>
internal sealed class MainSceneRefs
{
    public MainGameController MainGameController;
    public GameController GameController;
    public MainGameWindow MainGameWindow;
    public MoneyInformationPanel MoneyInformationPanel;
    public CatController CatController;
    public CapsuleController CapsuleController;
    public TutorialController TutorialController;
    public TutorialHand TutorialHand;
    public TaskController TaskController;
    public SafeController SafeController;
    public ComboTapController ComboTapController;
    public BackGroundChangerScript Background;
    /// <summary>
    /// Set in BuildBackground; MainGameWindow reads it as hhs.
    /// </summary>
    public HorizontalScrollSnap Pager;
    public RegionButtonsController Regions;
    public DoubleCoinsInfoTimer DoubleCoins;
    public LaboratoryPanel Laboratory;
    public CapsuleProgress CapsuleProgress;
}
