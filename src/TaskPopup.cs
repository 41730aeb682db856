/*
 * Shows either a no-task panel or the current task with its header, text, progress and reward, and
 * sets its button to start or claim. SetInfo fills everything from a TaskInfo and keeps that info
 * for TaskAction. When the task is done, TaskAction flies the reward icon and calls
 * TaskController's GetReward at the end; otherwise it closes. Close stops the progress bar filling
 * first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class TaskPopup : FallAnimationPopup
{
    [Header("Settings of popup window"), SerializeField]
    GameObject ActiveTaskPanel;
    [SerializeField]
    GameObject NoActiveTaskPanel;

    [Space, SerializeField]
    Text headerLabel;
    [SerializeField]
    Text taskLabel;
    [SerializeField]
    ProgressBar progress;
    [SerializeField]
    Text progressText;

    [SerializeField]
    Text rewardLabel;
    [SerializeField]
    Image rewardIcon;
    [SerializeField]
    Sprite coins;
    [SerializeField]
    Sprite diamond;

    [SerializeField]
    Text buttonLabel;
    [SerializeField]
    Button button;
    [SerializeField]
    Sprite buttonStartTask;
    [SerializeField]
    Sprite buttonFinishTask;

    [SerializeField]
    Color coinTextColor;
    [SerializeField]
    Color diamondTextColor;

    TaskInfo currentInfo;
    bool isTaskShown = false;

    bool hasActiveTask = false;
    /// <summary>
    /// Setting this shows exactly one of the two panels.
    /// </summary>
    public bool HasActiveTask
    {
        get { return hasActiveTask; }
        set
        {
            hasActiveTask = value;
            ActiveTaskPanel.SetActive(hasActiveTask);
            NoActiveTaskPanel.SetActive(!hasActiveTask);
        }
    }

    public void SetInfo(TaskInfo info = null)
    {
        if (info == null)
        {
            HasActiveTask = false;
            AnimateNewTask(NoActiveTaskPanel.transform);
        } else
        {
            currentInfo = info;
            int count = info.CurrentCount;
            HasActiveTask = true;

            headerLabel.text = Localizator.localized(info.HeaderLocalizationKey);
            // The task text's format slot receives MaxCount.
            taskLabel.text = string.Format(Localizator.localized(info.TaskTextLocalizationKey), info.MaxCount);
            // Float division gives the progress fraction, so 3 of 10 becomes 0.3.
            progress.SetFillAmount(count / (float)info.MaxCount);
            // The shown count is capped, so 12 of 10 reads "10/10".
            progressText.text = string.Format("{0}/{1}", count <= info.MaxCount ? count : info.MaxCount, info.MaxCount);

            rewardLabel.color = info.CurrentTypeMoney == TypeMoney.Coin ? coinTextColor : diamondTextColor;
            UpdateRewardInfo(info);

            button.transform.localScale = Vector3.one;
            // Reaching MaxCount switches both the label and the sprite to the claim state.
            buttonLabel.text = count >= info.MaxCount ? Localizator.localized("reward_pick_up") : Localizator.localized("taskstart");
            button.image.sprite = count >= info.MaxCount ? buttonFinishTask : buttonStartTask;

            // The pop animation plays only from the second task shown onward; the first call only
            // sets the flag.
            if (isTaskShown)
                AnimateNewTask(ActiveTaskPanel.transform);

            isTaskShown = true;
        }
    }
    private void UpdateRewardInfo(TaskInfo info)
    {
        rewardLabel.text = GameHelper.FormatPrice(info.RewardValue);

        rewardIcon.sprite = info.CurrentTypeMoney == TypeMoney.Coin ? coins : diamond;

        // Forces layout immediately so the new reward text size applies this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rewardLabel.GetComponentInParent<RectTransform>());
    }

    private void AnimateNewTask(Transform panel)
    {
        // Starts from zero scale; DOKill stops any earlier pop on the panel so the new 0.25-second
        // grow is the only one running.
        panel.localScale = Vector3.zero;
        panel.DOKill();
        panel.DOScale(Vector3.one, .25f).SetEase(Ease.OutCubic);
    }

    public void TaskAction()
    {
        if (TaskController.Instance.TaskDone)
        {
            GuiController.Instance.ResourceAnimator.SetAnimation(rewardIcon, currentInfo.CurrentTypeMoney, TaskController.Instance.GetReward, 5, 0.25f, .1f, true)
                .AddTextVisual(rewardLabel, currentInfo.RewardValue)
                .AddSound();
            // The completed-task counter rises right away, not after the animation.
            PlayerData.PlayerStatisticData.TaskCompleteCount++;
        }
        else
            Close();
    }

    public override void Close()
    {
        progress.StopFilling();
        base.Close();
    }
}
