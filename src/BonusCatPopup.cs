/*
 * Offers the player a bonus cat, paid for either with diamonds or by watching a rewarded video.
 * InitPopup runs the parameterless Init and writes the diamond price. If no rewarded video is
 * loaded yet, it shows a loader and grays out and disables the video button. Start launches a
 * coroutine that polls every half second until a video is loaded and then undoes those changes.
 * SetCatsIcons stores the cat id that GetCat later uses to create the cat. Both payment paths end
 * by creating that cat and then closing the popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Dordevel;

public class BonusCatPopup : FallAnimationPopup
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
    [SerializeField] private Image cat;

    private int currentCatId;

    /// <summary>
    /// The plugin is queried on every read, so the result can change between two checks.
    /// </summary>
    private bool IsAdsLoaded => DordevelLocator.getPlugin().IsRewardedVideoLoaded;

    private void Initialization()
    {
        Init();
        SetCoinsDiamonds();
        videoButton.gameObject.SetActive(true);

        // With a video already loaded, the button keeps its current look and the loader is left
        // alone.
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
        // For example, an offset of 8 and a time of 1.5 moves the target 8 units up over 1.5
        // seconds and back, looping forever (-1) in yoyo mode.
        float targetPositionY = Random.Range(5f, 15f);
        float moveTime = Random.Range(1f, 2f);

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
        // Rebuilds the layout at once so the button fits the new price text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(diamondButton.rectTransform);
    }

    private IEnumerator AdsDebug()
    {
        // Never finishes if no video ever loads; when it does finish, IsAdsLoaded has just been
        // true.
        while (!IsAdsLoaded)
            yield return new WaitForSeconds(0.5f);

        videoButton.gameObject.SetActive(IsAdsLoaded);
        offeredAmountTitle.gameObject.SetActive(true);
        videoButtonImage.sprite = videoButtonGreen;
        loader.SetActive(false);
        videoButton.interactable = true;
    }

    public void GetbyDiamonds()
    {
        // When RemoveMoney reports false, the button shakes instead and no cat is created.
        if (PlayerData.PlayerResourcesData.RemoveMoney(diamondAmount, TypeMoney.Diamond))
            GetBonusCatAndClosePopup();
        else
            AnimateButton();
    }

    public void GetByAds()
    {
        // Creating the cat and logging to Analitics happen only if and when ShowRewardInterstitial
        // invokes this callback.
        System.Action getBonusCat = () =>
        {
            GetBonusCatAndClosePopup();
            Analitics.AdsShowBonusCat();
        };

        AdsBehaviour.ShowRewardInterstitial(getBonusCat);
    }

    private void GetBonusCatAndClosePopup()
    {
        GetCat();
        Close();
    }

    private void GetCat()
    {
        Vector2 position = CatsLifeZone.GetRandomVector2;
        GameController.Instance.CreateCat(currentCatId, position, true, true);
        GameController.Instance.CatController.StartLightingActiveCats();
    }

    private void AnimateButton()
    {
        // Passing true completes any running shake first, so a new shake starts from the resting
        // position.
        diamondButton.transform.DOKill(true);
        diamondButton.transform.DOShakePosition(0.25f, Vector3.left, 10);
        diamondButton.sprite = videoButtonGray;
    }

    public void SetCatsIcons(int catId)
    {
        // The sprite is looked up in the player's current universe, under the id that GetCat will
        // later use.
        int universeID = PlayerData.PlayerProgressData.GetActualUniverse;
        currentCatId = catId;
        cat.sprite = CatsAndUniversesDB.GetCatInfo(universeID, currentCatId).ChangedCatSprite;
    }
}
