/*
 * Offers to evolve the most recently created cat, paid for with diamonds or by watching a rewarded
 * video. The loading flow is the same as the bonus cat popup. InitPopup runs the parameterless
 * Init, shows the price and, while no video is loaded, shows a loader and disables a grayed video
 * button. The coroutine started in Start polls every half second and re-enables the button once a
 * video loads. SetCatsIcons only fills in the before and after images. The evolution itself always
 * targets the last created cat, and the popup closes afterwards.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Dordevel;

public class BonusEvolvePopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private GameObject loader;
    [SerializeField] private Button videoButton;
    [SerializeField] private Image videoButtonImage;
    [SerializeField] private Sprite videoButtonGreen;
    [SerializeField] private Sprite videoButtonGray;
    [SerializeField] private Text offeredAmountTitle;
    [SerializeField] private int diamondAmount;
    [SerializeField] private Image diamondButton;
    [SerializeField] private Text diamondAmountText;
    [SerializeField] private Image catBeforeEvolve;
    [SerializeField] private Image catAfterEvolve;

    /// <summary>
    /// Read fresh from the plugin each time it is used.
    /// </summary>
    private bool IsAdsLoaded => DordevelLocator.getPlugin().IsRewardedVideoLoaded;

    private void Initialization()
    {
        Init();
        SetCoinsDiamonds();
        videoButton.gameObject.SetActive(true);

        if (IsAdsLoaded)
            return;

        loader.SetActive(true);
        offeredAmountTitle.gameObject.SetActive(false);
        videoButtonImage.sprite = videoButtonGray;
        videoButton.interactable = false;
    }

    public void InitPopup()
    {
        Initialization();
    }

    private void LaunchSliding(GameObject target)
    {
        var targetPositionY = Random.Range(5f, 15f);
        var moveTime = Random.Range(1f, 2f);

        target.transform.DOLocalMoveY(target.transform.localPosition.y + targetPositionY, moveTime).
            SetLoops(-1, LoopType.Yoyo);
    }

    private void Start()
    {
        StartCoroutine(AdsDebug());
    }

    private IEnumerator SlidingDelay(float time, GameObject target)
    {
        yield return new WaitForSeconds(time);
        LaunchSliding(target);
    }

    private void SetCoinsDiamonds()
    {
        diamondAmountText.text = diamondAmount.ToString();
        // Forces the button to resize to the new price text immediately rather than on the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(diamondButton.rectTransform);
    }

    private IEnumerator AdsDebug()
    {
        // Polls every 0.5 seconds; the UI stays in its loading state until a video is reported
        // loaded.
        while (!IsAdsLoaded)
            yield return new WaitForSeconds(0.5f);

        videoButton.gameObject.SetActive(IsAdsLoaded);
        offeredAmountTitle.gameObject.SetActive(true);
        videoButtonImage.sprite = videoButtonGreen;
        loader.SetActive(false);
        videoButton.interactable = true;
    }

    public void EvolvebyDiamonds()
    {

        // Evolution happens only when RemoveMoney returns true; otherwise the diamond button
        // shakes.
        if (PlayerData.PlayerResourcesData.RemoveMoney(diamondAmount, TypeMoney.Diamond))
            EvolveAndClosePopup();
        else
            AnimateButton();

    }

    public void EvolveByAds()
    {        
            // Evolution and the Analitics call run only when ShowRewardInterstitial invokes this
            // callback.
            System.Action getBonusEvolve = () =>
            {
                EvolveAndClosePopup();
                Analitics.AdsShowBonusEvolve();
            };

            AdsBehaviour.ShowRewardInterstitial(getBonusEvolve);      
    }

    private void EvolveAndClosePopup()
    {
        // Ignores the id passed to SetCatsIcons and evolves whichever cat the controller created
        // last.
        GameController.Instance.CatController.LastCreatedCatEvolving();
        Close();
    }

    private void AnimateButton()
    {
        // Finishing earlier tweens first keeps repeated taps from drifting the button away from
        // its resting position.
        diamondButton.transform.DOKill(true);
        diamondButton.transform.DOShakePosition(0.25f, Vector3.left, 10);
        diamondButton.sprite = videoButtonGray;
    }

    public void SetCatsIcons(int idCatBeforeEvolve)
    {
        int universeID = PlayerData.PlayerProgressData.GetActualUniverse;

        catBeforeEvolve.sprite = CatsAndUniversesDB.GetCatInfo(universeID, idCatBeforeEvolve).ChangedCatSprite;
        // The evolved form is taken to be the next id: for example, id 3 shows cat 3 before and
        // cat 4 after.
        catAfterEvolve.sprite = CatsAndUniversesDB.GetCatInfo(universeID, idCatBeforeEvolve + 1).ChangedCatSprite;
    }
}
