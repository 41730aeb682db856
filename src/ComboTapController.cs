/*
 * Runs a tap-combo meter: each tap on a cat adds to a fill bar that drains on its own, and
 * reaching the top pays a coin reward and plays a bonus animation. ClickOnCat raises the fill,
 * picks a text stage for the current level and restarts a 1.5-second timer that hides the text and
 * clears the tap count. FixedUpdate drains the fill and, near zero, turns the meter off. The flags
 * calculate, resetting and active are shared by both paths. Init must run first, because it
 * subscribes to the cat's clicks and fetches the stage table.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Random = UnityEngine.Random;

public class ComboTapController : MonoBehaviour
{
    public event Action ComboDone;
    /// <summary>
    /// The fields below are set in the Inspector; AnimateTextTween falls back to the text's own
    /// BasicTween if none is set.
    /// </summary>
    [SerializeField] private GameObject comboPanel;
    [SerializeField] private Image comboFill;
    [SerializeField] private Text animateText;
    [SerializeField] private BasicTween animateTextTween;
    [SerializeField] private GameObject rewardGroup;
    [SerializeField] private Text rewardTextHeader;
    [SerializeField] private Text rewardTextValue;
    [SerializeField] private Image bonusIcon;

    [Space, SerializeField] private CatController catController;

    [SerializeField] private SoundName GetBonusSound;

    /// <summary>
    /// The reward is computed anew at each read, as 50 seconds of current coin income; at 12 coins
    /// per second it gives 600.
    /// </summary>
    private double rewardValue =>
        PlayerData.PlayerResourcesData.CoinsPerSecond * 50;

    private StageSettings stageSettings;

    /// <summary>
    /// Fill starts growing only from the second tap in a streak, so a single stray tap never shows
    /// the meter.
    /// </summary>
    private int tapStartCount = 2;
    private int tapCount = 0;

    private float currentFill = 0f;

    [Space, SerializeField] private float tapPow;
    [SerializeField] private float downPow;

    private bool resetting = false;
    private bool calculate = false;
    private bool active = true;

    private Stage currentStage;

    private BasicTween AnimateTextTween
    {
        get
        {
            if (!animateTextTween)
                return animateTextTween = animateText.GetComponent<BasicTween>();
            else
                return animateTextTween;
        }
    }

    private bool Active
    {
        set
        {
            // Acts only on a real change, so repeated sets don't restart the icon tween or
            // re-toggle panels.
            if (value == active)
                return;
            active = value;
            VisualSetActive(active);

            if (!active)
            {
                RewardTextActive(false);
            }
        }
        get { return active; }
    }

    /// <summary>
    /// active starts true, so setting it false here passes the change check and hides every visual.
    /// </summary>
    public void Init()
    {
        Subscribe();
        calculate = false;
        Active = false;
        stageSettings = GetComponent<StageSettings>();
    }

    private void Subscribe()
    {
        catController.CatClickAdvanceEvent += ClickOnCat;
    }

    private void UnSubscribe()
    {
        catController.CatClickAdvanceEvent -= ClickOnCat;
    }

    #region Callback

    private void ClickOnCat(Cat cat)
    {
        // While the full meter drains after a reward, taps are ignored, so no second reward can
        // build up.
        if (resetting)
            return;

        tapCount++;

        if (!calculate)
            calculate = true;

        // Example with tapPow 0.3: tap 1 adds nothing, tap 2 brings fill to 0.3 (stage 1), tap 3
        // to 0.6 (stage 2), less any drain between taps.
        if (tapCount >= tapStartCount)
        {
            Active = true;
            currentFill += tapPow;
            ChangeAnimateText(currentFill);
        }

        StartHidingAnimateText();

        // 0.99 rather than 1 lets float sums such as 0.33 + 0.33 + 0.33 count as full.
        if (currentFill > 0.99f)
        {
            GetReward();
            cat.CoinRDRain();

            PlayerData.PlayerStatisticData.ComboBonusCount += 1;

            ComboDone?.Invoke();
        }
    }

    #endregion

    #region AnimateText

    private void StartHidingAnimateText()
    {
        // Stops the pending hide, so each tap gives the text another 1.5 seconds; the streak ends
        // only after 1.5 seconds with no taps.
        StopAllCoroutines();
        if (tapCount >= tapStartCount)
            AnimateTextActive(true);

        StartCoroutine(HideAnimateTextActivity());
    }

    private IEnumerator HideAnimateTextActivity()
    {
        yield return new WaitForSeconds(1.5f);
        AnimateTextActive(false);
        // Clearing the count means the next streak again needs tapStartCount taps before fill is
        // added.
        tapCount = 0;
    }

    #endregion

    private void FixedUpdate()
    {
        if (!calculate)
            return;

        if (Active == false)
            return;
        // Time.deltaTime here returns the fixed step; after a reward the bar drains at half speed,
        // keeping the full bar on screen longer.
        currentFill -= Time.deltaTime * (resetting ? downPow * 0.5f : downPow);
        currentFill = currentFill < 0 ? 0 : currentFill;

        comboFill.fillAmount = currentFill;

        // Below 0.01 the meter counts as empty: all flags are cleared so the next tap starts a new
        // streak.
        if (currentFill < 0.01f)
        {
            calculate = false;
            resetting = false;
            tapCount = 0;
            Active = false;
        }
    }

    private void VisualSetActive(bool activity)
    {
        AnimateTextActive(activity);
        comboPanel.SetActive(activity);
        // Resets the half-transparent tint that GetReward puts on the fill.
        comboFill.color = Color.white;
        BonusIconIdle(activity);
    }

    #region Reward

    private void GetReward()
    {
        // This flag blocks taps and halves the drain until FixedUpdate sees the bar empty.
        resetting = true;
        comboFill.color = Color.white.SetAlpha(0.5f);
        AnimateTextActive(false);
        RewardTextActive(true);
        StartBonusIconShaking();

        SoundController.Play2D(GetBonusSound);
    }

    #endregion

    private void AnimateTextActive(bool activity)
    {
        // Skipping an unchanged state keeps the text tween from being toggled on every call.
        if (activity == animateText.gameObject.activeSelf)
            return;
        animateText.gameObject.SetActive(activity);
        AnimateTextTween.enabled = activity;
    }

    private void RewardTextActive(bool activity)
    {
        rewardGroup.SetActive(activity);
        // A header key is chosen at random from great1 to great19 (Random.Range with ints excludes
        // 20), even when the group is being hidden.
        rewardTextHeader.text = Localizator.localized("great" + Random.Range(1, 20));

        if (!activity)
            return;

        rewardTextValue.text = "" + GameHelper.FormatPrice(rewardValue, true);
        // The coins are paid here, so the reward is granted only when the group is shown.
        PlayerData.PlayerResourcesData.AddMoney(rewardValue, TypeMoney.Coin, true);

        //RewardTween Header
        rewardTextHeader.transform.localScale = Vector3.zero;
        // Killing earlier tweens first lets a new reward restart the animation cleanly. The header
        // pops in over 0.5 s, shakes, then shrinks after 2 s.
        rewardTextHeader.transform.DOKill();
        rewardTextHeader.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)
            .OnComplete(() =>
            {
                rewardTextHeader.transform.DOShakePosition(2.5f, 5, 10)
                    .SetEase(Ease.Linear);
                rewardTextHeader.transform.DOScale(Vector3.zero, 0.5f).SetDelay(2f)
                    .SetEase(Ease.Linear);
            });
        //RewardTween Value
        rewardTextValue.transform.localScale = Vector3.zero;
        rewardTextValue.transform.DOKill();
        // The value follows the header 0.5 s later with the same pop, shake and shrink.
        rewardTextValue.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)
            .SetDelay(0.5f)
            .OnComplete(() =>
            {
                rewardTextValue.transform.DOShakePosition(2.5f, 5, 10)
                    .SetEase(Ease.Linear);
                rewardTextValue.transform.DOScale(Vector3.zero, 0.5f).SetDelay(2f)
                    .SetEase(Ease.Linear);
            });
    }

    #region BonusText

    private Stage CurrentStage
    {
        set
        {
            // SetStage runs only when the stage changes, so the tween's time scale isn't restarted
            // on every tap in the same band.
            if (value == currentStage)
                return;
            SetStage(value);
            currentStage = value;
        }
    }

    private void SetStage(Stage stage)
    {
        animateText.text = Localizator.localized(stage.LocalizedKey);
        AnimateTextTween.Tween.DOTimeScale(stage.Frequency, 0.5f);
        animateText.color = stage.Color;
    }

    /// <summary>
    /// Bands: below 0.3 uses stage 0, 0.3 to under 0.6 stage 1, 0.6 and up stage 2; exactly 0 uses
    /// stage 3.
    /// </summary>
    private void ChangeAnimateText(float fillAmount)
    {
        if (fillAmount == 0)
        {
            CurrentStage = stageSettings.Stage[3];
        }
        else if (fillAmount < 0.3f)
        {
            CurrentStage = stageSettings.Stage[0];
        }
        else if (fillAmount < 0.6f)
        {
            CurrentStage = stageSettings.Stage[1];
        }
        else
        {
            CurrentStage = stageSettings.Stage[2];
        }
    }

    #endregion

    #region BonusIcon

    private void StartBonusIconShaking()
    {
        // Stops the idle wobble and levels the icon before the punch and the squash.
        bonusIcon.transform.DOKill();
        bonusIcon.transform.localRotation = Quaternion.Euler(Vector3.zero);
        
        bonusIcon.transform.DOPunchPosition(Vector3.right * 20, 0.25f, 10);
        // Two yoyo loops stretch the icon to 1.5 in height and back, 0.15 s each way.
        bonusIcon.transform.DOScaleY(1.5f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InCubic);
    }

    private void BonusIconIdle(bool active)
    {
        if (!active)
        {
            bonusIcon.transform.DOKill();
            bonusIcon.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            var startAngle = Vector3.forward * -3;
            var finishAngle = Vector3.forward * 3;
            
            bonusIcon.transform.localRotation = Quaternion.Euler(startAngle);
            
            bonusIcon.transform.DOKill();
            // Wobbles between -3 and 3 degrees, 0.15 s per swing, looping until DOKill.
            bonusIcon.transform.DOLocalRotate(finishAngle, 0.15f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
        }
    }   

    #endregion   
}
