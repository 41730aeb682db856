/*
 * Manages a row of region buttons under one CanvasGroup: which buttons are active, their unlocked
 * or locked icons from CatsAndUniversesDB, and group-wide clicks and alpha. A separate lock button
 * shows progress toward a region, computed from the cats held in each opened region. A glow
 * transform is moved onto the selected button and can pop in with a DOTween scale tween. That
 * tween is kept in glowingTween so the next selection can finish it first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Main controller for region buttons
/// </summary>
public class RegionButtonsController : MonoBehaviour
{
    /// <summary>
    /// Gets/Sets clicability for whole buttons;
    /// </summary>
    public bool CanClickOnButton
    {
        get
        {
            // Clickability and raycast blocking are the same flag, so SetButtonClickability writes
            // the same state as this setter.
            return canvasGroup.blocksRaycasts;
        }
        set
        {
            this.canvasGroup.blocksRaycasts = value;
        }
    }

    #region Variables
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private LockRegionProgressButton lockButton;
    [SerializeField]
    private GameObject restartGameButton;
    [SerializeField]
    private Transform glow;
    [SerializeField]
    private RectTransform glowRect;

    private Tween glowingTween;

    [SerializeField]
    private GameObject[] regionButtons = new GameObject[Constants.MaxNumberOfRegion];
    #endregion

    #region Main Methods
    private Sprite GetRegionIcon(int regionId)
    {
        // The universe argument is always 0 here and in GetLockedRegionIcon.
        return CatsAndUniversesDB.GetChangingRegionIconEnabled(0, regionId);
    }

    private Sprite GetLockedRegionIcon(int regionId)
    {
        return CatsAndUniversesDB.GetChangingRegionIconDisabled(0, regionId);
    }

    /// <summary>
    /// Show some amount of buttons
    /// </summary>
    public void ShowButtons(int numberOfButtons)
    {
        for (int i = 0; i < regionButtons.Length; i++)
        {
            // Buttons with an index below numberOfButtons are shown: 3 shows indices 0 to 2 and
            // hides the rest, and 0 hides all.
            regionButtons[i].SetActive(i < numberOfButtons);
        }   
    }
    
    /// <summary>
    /// Returns image
    /// </summary>
    private Image GetImage(GameObject go)
    {
        // Expects the icon Image on the button's first child; a button with no children throws
        // here.
        return go.transform.GetChild(0).GetComponent<Image>();
    }

    /// <summary>
    /// Show all buttons except current selected
    /// </summary>
    /// <param name="excludedRegion">Excluded region</param>
    public void ShowButtonsExcept(int excludedRegion)
    {
        for (int i = 0; i < regionButtons.Length; i++)
        {
            if (i != excludedRegion)
            {
                this.regionButtons[i].SetActive(true);

                // Later regions get the locked icon, lose interactivity and get a fully
                // transparent background; earlier ones get the normal icon and an opaque white
                // background. For example, with 5 buttons and excludedRegion 2, buttons 0 and 1
                // are unlocked, 2 is hidden, and 3 and 4 are locked.
                if (i > excludedRegion)
                {
                    GetImage(this.regionButtons[i]).sprite = GetLockedRegionIcon(i);
                    this.regionButtons[i].GetComponent<Button>().interactable = false;
                    this.regionButtons[i].GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
                else
                {
                    GetImage(regionButtons[i]).sprite = GetRegionIcon(i);
                    this.regionButtons[i].GetComponent<Button>().interactable = true;
                    this.regionButtons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
            }
            else
            {
                this.regionButtons[i].SetActive(false);
            }
        }
    }
     
    public void SetButtonClickability(bool value)
    {
        this.canvasGroup.blocksRaycasts = value;
    }

    /// <summary>
    /// Sets own visibility
    /// </summary>
    public void SetButtonsVisibility(bool visible)
    {
        bool curVisibility = canvasGroup.alpha > 0;
        // Any alpha above 0 counts as visible, so a partial alpha is left as it is when visible is
        // true; alpha is written only when the state differs.
        if (curVisibility != visible)
        {
            this.canvasGroup.alpha = visible ? 1 : 0;
        }
    }

    public LockRegionProgressButton GetLockedButton()
    {
        return this.lockButton;
    }

    public void ShowLockButton(int idLockedRegion)
    {
        // An id of -1 means there is no locked region: the lock button is hidden and nothing else
        // is set.
        this.lockButton.gameObject.SetActive(idLockedRegion != -1);

        if (idLockedRegion == -1)
        {
            return;
        }

        this.lockButton.SetRegionSprite(GetRegionIcon(idLockedRegion));
        this.lockButton.SetLockedRegionSprite(GetLockedRegionIcon(idLockedRegion));
        
        UpdateLockState();
    }

    public void UpdateLockState()
    {
        float progress = 0f;

        int countOpenedRegions = PlayerData.PlayerProgressData.GetCountOpenedRegions;
        // The denominator is 2^(CatsInEachRegion × opened regions) − 1; with 4 cats per region and
        // 2 opened regions that is 2^8 − 1 = 255.
        float maxCount = Mathf.Pow(2, Constants.CatsInEachRegion * countOpenedRegions) - 1;

        // Find all cats
        for (int i = 0; i < countOpenedRegions; i++)
        {
            CatItem[] cats = PlayerData.PlayerResourcesData.GetCatsInRegion(i);
            for (int j = 0; j < cats.Length; j++)
            {
                // Each cat adds 2^Id − 1, so cats with ids 1 and 3 add 1 + 7 = 8, and the lock
                // button then gets 8/255.
                progress += Mathf.Pow(2, cats[j].Id) - 1;
            }
        }

        this.lockButton.SetProgress(progress / maxCount);
    }

    /// <summary>
    /// Sets active region button
    /// </summary>
    /// <param name="idRegionButton">Id activated region button</param>
    /// <param name="withAnim">Neeeed animation or not</param>
    public void SetActiveRegionButton(int idRegionButton, bool withAnim = true)
    {
        if (this.glowingTween != null)
        {
            // Kill(true) ends the previous pop-in at its end scale, so a glow that stays put is not
            // left shrunk.
            this.glowingTween.Kill(true);
        }

        Vector3 prevPos = glow.position;

        // An x within 0.01 means the glow is already on this button, so the method returns before
        // resetting position and scale; only x is compared.
        if (Mathf.Abs(prevPos.x - regionButtons[idRegionButton].transform.position.x) < 0.01f)
        {
            return;
        }

        // Snaps the world position to the button, then forces the anchored y to -55 so the glow
        // sits at a fixed height in its parent.
        this.glow.position = this.regionButtons[idRegionButton].transform.position;
        Vector2 anchoredPos = glowRect.anchoredPosition;
        anchoredPos.y = -55;
        glowRect.anchoredPosition = anchoredPos;
        // Scale is reset first so the no-animation path leaves it at 1; the animated path starts
        // from 0.1 and grows to 0.92 over 0.5 s with an overshooting ease.
        glow.localScale = Vector3.one;

        // If need without animation 
        if (!withAnim)
        {
            return;
        }

        // Else with it
        glow.localScale *= 0.1f;
        glowingTween = glow.DOScale(0.92f, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            // Clearing the reference on completion means the next call only kills a tween that is
            // still running.
            this.glowingTween = null;
        });
    }

    /// <summary>
    /// Show restart game button
    /// </summary>
    public void ShowRestartGameButton(bool value)
    {
        this.restartGameButton.SetActive(value);
    }

    /// <summary>
    /// Returns all buttons
    /// </summary>
    public GameObject[] GetButtons()
    {
        return this.regionButtons;
    }

    #endregion
}
