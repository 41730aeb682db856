/*
 * Runs the tutorial as an ordered chain of scenario types, served by scenarios found among this
 * object's children. Init must be called first. CanStartNormalGame then tries the first unpassed
 * type. Each scenario's finish handler records progress, saves, reports analytics, and then either
 * tries the next type or raises TutorialFinishedEvent. A scenario that cannot start yet is tracked
 * through its started event instead.
 */
using UnityEngine;
using System;
using System.Linq;
public class TutorialController : MonoBehaviour
{
    public static event Action TutorialFinishedEvent;
    public static event Action TutorialScenarioFinishedEvent;

    [SerializeField]
    private TutorialHand tutorialHand;
    private static TutorialController instance;
    public static TutorialController Instance => instance;
    TypeTutorialScenario activeTutorialScenario;

    TypeTutorialScenario[] allTutorialScenarios;
    private TutorialScenario[] TutorialScenarios => tutorialScenarios;
    TutorialScenario[] tutorialScenarios;

    public void Init()
    {
        instance = this;
        // Holds all declared enum values except the first, in declaration order; with four
        // declared values the array holds the last three.
        allTutorialScenarios = Enum.GetValues(typeof(TypeTutorialScenario)).Cast<TypeTutorialScenario>().Skip(1).ToArray();
        tutorialScenarios = GetComponentsInChildren<TutorialScenario>();
        tutorialHand.Init();
    }

    public bool CanStartNormalGame()
    {
        if (IsTutorialPass())
        {
            return true;
        }

        // Only the first unpassed type is tried; if it does not start, true is returned and later
        // types wait.
        foreach (var scenario in allTutorialScenarios)
        {
            if (!PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(scenario))
            {
                // False means a scenario started and the tutorial holds the game; true also covers
                // a type with no matching child scenario.
                return !this.TryStartScenario(scenario);
            }
        }

        return true;
    }

    public bool IsTutorialPass()
    {
        // Counts as passed only when the saved count equals the number of types in
        // allTutorialScenarios exactly.
        return PlayerData.PlayerProgressData.GetCountPassedTutorialScenarios() == allTutorialScenarios.Length;
    }

    public bool IsTutorialActive()
    {
        return activeTutorialScenario != TypeTutorialScenario.None;
    }

    public TypeTutorialScenario GetActiveTypeTutorialScenario
    {
        get { return activeTutorialScenario; }
    }

    private bool TryStartScenario(TypeTutorialScenario scenario)
    {
        Debug.Log($"TUTORIAL: Try to start scenario: {scenario}");
        // The first child whose type matches is used; any later match is ignored.
        TutorialScenario currentScenario = tutorialScenarios.FirstOrDefault(x => x.GetTypeTutorialScenario == scenario);
        if (currentScenario == null)
            return false;
        var isStarted = currentScenario.TryToActivateTutorialScenario();
        if (isStarted)
        {
            activeTutorialScenario = scenario;
        }
        else
        {
            // Removed and then added, so repeated failed attempts leave one started handler, which
            // later records the scenario as active.
            currentScenario.TutorialScenarioStartedEvent -= TutorialScenarioStarted;
            currentScenario.TutorialScenarioStartedEvent += TutorialScenarioStarted;
        }

        // Removed before it is added, so a scenario retried more than once keeps one finish
        // handler.
        currentScenario.TutorialScenarioFinishedEvent -= TutorialScenarioFinished;
        currentScenario.TutorialScenarioFinishedEvent += TutorialScenarioFinished;
        return isStarted;
    }

    void TutorialScenarioFinished(TypeTutorialScenario scenario)
    {
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(scenario);
        activeTutorialScenario = TypeTutorialScenario.None;
        PlayerData.Save();

        Analitics.TutorialScenarioPassed(scenario);
        
        TutorialScenarioFinishedEvent?.Invoke();
        if (!IsTutorialPass())
        {
            CanStartNormalGame();
        }
        else
        {
            TutorialFinishedEvent?.Invoke();
        }
    }

    void TutorialScenarioStarted(TypeTutorialScenario scenario)
    {
        PlayerData.Save();
        activeTutorialScenario = scenario;
    }
}
