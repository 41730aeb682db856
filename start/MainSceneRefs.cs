// The host's part: the objects of the main scene that its builders share (PopupsBuilder included).
using UnityEngine;

internal sealed class MainSceneRefs
{
    public MainGameController MainGameController;
    public GameController GameController;
    public MainGameWindow MainGameWindow;
    public MoneyInformationPanel MoneyInformationPanel;
    public ResourceAnimator ResourceAnimator;
    public CatController CatController;
    public CapsuleController CapsuleController;
    public TutorialController TutorialController;
    public TutorialHand TutorialHand;
    public TaskController TaskController;
    public SafeController SafeController;
    public ComboTapController ComboTapController;
    public Transform Prefabs;
}
