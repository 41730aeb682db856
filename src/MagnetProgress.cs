/*
 * Shows the magnet timer. Init hides the panel with alpha 0 until the UseMagnetTime improvement
 * has a nonzero level. SetFillAmmount fills the image by the timer's progress at the current time
 * and prints the whole seconds left, and SetComplete sets the label to "0".
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnetProgress : MonoBehaviour
{
    [SerializeField]
    private Image filledMagnet;
    [SerializeField]
    private Text timeTextImage;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Image timeBack;

    public void Init()
    {
        if (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0)
        {
            canvasGroup.alpha = 1f;
            return;
        }
        canvasGroup.alpha = 0f;
    }

    public void SetFillAmmount(TimerObject magnetTimer)
    {
        int magnetInterval = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level;
        float progress = magnetTimer.GetProgress(TimeController.Instance.GetCurrentTime());

        // Each level shortens the interval by one from 10. For example, level 3 gives 7; at
        // progress 0.5 that is 7 − 3.5 = 3.5, truncated to 3, plus 1, so "4".
        int secondsLeft = (int)(magnetInterval - magnetInterval * progress) + 1;
        timeTextImage.text = secondsLeft.ToString();
        filledMagnet.fillAmount = magnetTimer.GetProgress(TimeController.Instance.GetCurrentTime());
    }

    public void SetComplete()
    {
        if (timeTextImage.text != "0")
        {
            timeTextImage.text = "0";
        }
    }
}
