/*
 * Shows one cat's detail card in the wiki and slides it in from the left or right, depending on
 * whether the requested id is at or below the last one shown. Init loads the current universe's
 * cat list and clamps the opened count. SetCat fills the card with real data for opened cats and
 * placeholders for the rest, then records the id in a static field that NextCat and PrevCat step
 * from.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

/// <summary>
/// Window about specificity cats
/// </summary>
public class WikiDetailPopup : ScaleGrowUpAnimationPopup
{
    #region Variables
    [Header("Settings of popup window")]
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Image catImage;
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private Text Text;
    [SerializeField]
    private Text metersText;
    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private GameObject leftButton;
    [SerializeField]
    private GameObject rightButton;

    [SerializeField]
    private Sprite defaultCatSprite;

    /// <summary>
    /// Being static, it carries across popup instances; it is -1 before any cat has been shown.
    /// </summary>
    private static int lastIdCat = -1;
    private CatDBItem[] cats;
    private int openedCats;

    private Sequence sequence;

    private Vector3 baseImagePosition;
    #endregion

    #region Main Methods
    protected override void Init()
    {
        base.Init();
        this.rectTransform.gameObject.SetActive(false);
        cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        // Clamping keeps the opened count within the list, so ids past the end are never treated
        // as opened.
        openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);
        baseImagePosition = rectTransform.anchoredPosition;
    }

    public void SetCat(int idCat)
    {
        // If opened
        bool opened = idCat < openedCats;

        if (opened)
        {
            PlayerData.PlayerProgressData.SetCatAsShowedInWiki(idCat);
        }

        // curCat stays null for unopened cats; each of the following lines checks opened before
        // using it.
        CatDBItem curCat = !opened ? null : CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);

        this.nameText.text = !opened ? "???" : curCat.Name.Translate();
        this.catImage.sprite = !opened ? this.defaultCatSprite : curCat.CatSprite;
        this.Text.text = !opened ? "?" : GameHelper.FormatPrice(curCat.CoinPerSecond, true);
        this.metersText.text = !opened ? "?" : string.Format("{0}m", curCat.Meters);
        this.descriptionText.text = !opened ? "???" : curCat.Description.Translate();

        // Alpha is set to 0 so the fade in the sequence starts from invisible.
        catImage.color = catImage.color.SetAlpha(0);

        this.rectTransform.gameObject.SetActive(true);

        // Reset sequence
        ResetSequence();

        // Recalc rectTransform position
        rectTransform.anchoredPosition = baseImagePosition.SetX(idCat <= lastIdCat ? -200 : 200);

        // Create sequence
        sequence = DOTween.Sequence();
        {
            // The card starts at x -200 when idCat is at or below the last shown id and at +200
            // otherwise, then slides to 0 while fading in over 0.2 s; the first card shown, with
            // lastIdCat -1, comes from the right.
            sequence.Append(rectTransform.DOAnchorPosX(0, 0.2f));
            sequence.Join(catImage.DOFade(1, 0.2f));
        }

        // The arrows hide at the ends, so NextCat and PrevCat are not offered before index 0 or
        // past the last index.
        this.leftButton.SetActive(idCat != 0);
        this.rightButton.SetActive(idCat != cats.Length - 1);

        lastIdCat = idCat;
    }

    private void ResetSequence()
    {
        if (this.sequence != null)
        {
            // Killing without completing leaves the previous card mid-slide; SetCat then
            // overwrites its position.
            this.sequence.Kill();
        }

        this.sequence = null;
    }

    public void NextCat()
    {
        this.SetCat(lastIdCat + 1);
    }

    public void PrevCat()
    {
        this.SetCat(lastIdCat - 1);
    }
    #endregion
}
