using System.Linq;
using UnityEngine;

/// <summary>
/// The first lesson. A new player gets capsules to open; the hand taps a capsule while there is no
/// pair of equal cats, then drags one cat onto its twin. The first merge passes the lesson.
/// </summary>
public class DragMergeScenario : TutorialScenario
{
    [SerializeField]
    private TutorialHand tutorialHand;
    [SerializeField]
    private CatController catController;
    [SerializeField]
    private CapsuleController capsuleController;

    private Transform shownTarget;

    public override TypeTutorialScenario GetTypeTutorialScenario
    {
        get { return TypeTutorialScenario.DragMerge; }
    }

    public override void StartScenario()
    {
        // Set first, so the hint controller leaves the hand to the lesson.
        tutorialHand.isUsingForTutorial = true;
        // The capsule timer stands still during the lesson, so its indicator is out of use until it passes.
        GuiController.Instance.MainGameWindow.GetCapsuleProgress.gameObject.SetActive(false);
        capsuleController.CapsuleOpenedEvent += CapsuleOpened;
        BasePopup.CountPopupsChangedEvent += PopupsChanged;
        CatController.CatsMergedEvent += CatsMerged;
        ShowNextStep();
    }

    private void CapsuleOpened(Capsule capsule)
    {
        ShowNextStep();
    }

    private void PopupsChanged(int countPopups)
    {
        if (countPopups == 0)
        {
            ShowNextStep();
        }
    }

    /// <summary>
    /// Waits while a popup is open: a new cat is ready only after its popup has closed.
    /// </summary>
    private void ShowNextStep()
    {
        if (BasePopup.GetCountPopups > 0)
        {
            return;
        }
        var cats = catController.GetAllActiveCats();
        Cat[] twins = cats.GroupBy(cat => cat.GetId).Where(level => level.Count() > 1).Select(level => level.ToArray()).FirstOrDefault();
        if (twins != null)
        {
            ShowMerge(twins[0], twins[1]);
            return;
        }
        if (capsuleController.GetActiveCapsules().Count == 0)
        {
            // Two capsules on an empty field, else one more for the cat already there; a capsule cat
            // of another level only leads here again.
            GameController.Instance.CreateNewStaticCapsule();
            if (cats.Count == 0)
            {
                GameController.Instance.CreateNewStaticCapsule();
            }
        }
        ShowCapsuleTap(capsuleController.GetActiveCapsules()[0]);
    }

    private void ShowCapsuleTap(Capsule capsule)
    {
        if (MoveHandTo(capsule.transform))
        {
            tutorialHand.StartMoveTotransformAndClicking(capsule.transform);
        }
    }

    private void ShowMerge(Cat from, Cat to)
    {
        if (!MoveHandTo(from.transform))
        {
            return;
        }
        tutorialHand.CreateExampleCat(from.transform);
        tutorialHand.Merging(from.transform, to.transform,
            () => Camera.main.WorldToScreenPoint(from.transform.position),
            () => Camera.main.WorldToScreenPoint(to.transform.position));
    }

    /// <summary>
    /// Puts the hand on a new target, stopping what it showed before; false when it already shows it.
    /// The stop comes before a merge's example cat is made: stopping a merge destroys that cat.
    /// </summary>
    private bool MoveHandTo(Transform target)
    {
        if (shownTarget == target)
        {
            return false;
        }
        shownTarget = target;
        tutorialHand.StopCurrentAction();
        tutorialHand.gameObject.SetActive(true);
        tutorialHand.transform.position = Camera.main.WorldToScreenPoint(target.position);
        return true;
    }

    private void CatsMerged(int idNewCat)
    {
        capsuleController.CapsuleOpenedEvent -= CapsuleOpened;
        BasePopup.CountPopupsChangedEvent -= PopupsChanged;
        CatController.CatsMergedEvent -= CatsMerged;
        tutorialHand.StopCurrentAction();
        tutorialHand.gameObject.SetActive(false);
        tutorialHand.isUsingForTutorial = false;
        GuiController.Instance.MainGameWindow.GetCapsuleProgress.gameObject.SetActive(true);
        FinishScenario();
        // Tasks start once this lesson is passed (TaskController checks it only at start-up).
        TaskController.Instance.StartTask();
    }
}
