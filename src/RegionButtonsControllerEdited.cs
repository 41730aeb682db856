using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Main controller for region buttons
/// </summary>
public class RegionButtonsControllerEdited : MonoBehaviour
{
    /// <summary>
    /// Gets/Sets clicability for whole buttons;
    /// </summary>
    public bool CanClickOnButton
    {
        get
        {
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
    private RectTransform buttonsLayout;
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
    /// <summary>
    /// Show some amount of buttons
    /// </summary>
    public void ShowButtons(int numberOfButtons)
    {
        for (int i = 0; i < regionButtons.Length; i++)
        {
            regionButtons[i].SetActive(i < numberOfButtons);
        }   
    }
    
    /// <summary>
    /// Returns image
    /// </summary>
    private Image GetImage(GameObject go)
    {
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
            // Only buttons below excludedRegion stay active; the excluded one and all later ones
            // are hidden.
            this.regionButtons[i].SetActive(i < excludedRegion);
        }

        // The layout is rebuilt now so button positions are current before the glow reads them in
        // SetActiveRegionButton.
        LayoutRebuilder.ForceRebuildLayoutImmediate(buttonsLayout);
        SetActiveRegionButton(excludedRegion);        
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
        if (curVisibility != visible)
        {
            this.canvasGroup.alpha = visible ? 1 : 0;
        }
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
            this.glowingTween.Kill(false);
        }
        
        Vector3 prevPos = glow.position;

        // Buttons here are compared on y, so the glow is skipped when already within 0.01 of the
        // target height.
        if (Mathf.Abs(prevPos.y - regionButtons[idRegionButton].transform.position.y) < 0.01f)
        {
            return;
        }

        Vector3 basePos = this.regionButtons[idRegionButton].transform.position;
        this.glow.position = basePos - Vector3.up * 0.01f; // Костыль на костыле
        glow.localScale = Vector3.one;
        
        // If need without animation 
        if (!withAnim)
        {
            return;
        }

        // Else with it
        glow.localScale *= 0.1f;
        // Pop-in from 0.1 to 0.92 scale over 0.5 s with OutBack; the reference is cleared so the
        // next call has nothing to kill.
        glowingTween = glow.DOScale(0.92f, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
        {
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
