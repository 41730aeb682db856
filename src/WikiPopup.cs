/*
 * Builds the wiki list of cat buttons for the current universe, one per cat. It marks the first
 * openedCats buttons as opened and gives each one PressYes as its callback. The scroll offset is
 * saved in a static field on Close and restored on the next Init.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Core;

/// <summary>
/// Main window Wiki
/// </summary>
public class WikiPopup : FallAnimationPopup
{
    #region Variables
    [Header("Settings of popup window")]
    [SerializeField]
    private GameObject wikiCatButtonPrefab;
    [SerializeField]
    private Transform parentForCatButtons;
    [SerializeField]
    private Text openText;
    private RectTransform scrollPanel;
    private static float lastYPositionOfScrollPanel;
    #endregion

    #region Main Methods
    protected override void Init()
    {
        base.Init();

        this.scrollPanel = parentForCatButtons.GetComponent<RectTransform>();

        // Restores the last saved y, which is 0 before any Close.
        this.scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);

        CatDBItem[] cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        int openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);

        for (int i = 0; i < cats.Length; i++)
        {
            Transform catButton = Instantiate(wikiCatButtonPrefab, this.parentForCatButtons).transform;
            catButton.localScale = Vector3.one;
            catButton.GetComponent<WikiCatButtonScript>().Init(i, i < openedCats, PressYes);
            // The same label is written on every pass; with 3 of 10 cats opened it reads the
            // translated "open" followed by 3/10.
            openText.text = string.Format("{0} {1}/{2}", Localizator.Translate("open"), openedCats, cats.Length);
        }
    }

    /// <summary>
    /// Closes popup window
    /// </summary>
    public override void Close()
    {
       base.Close();

       // The offset is read after base.Close(), so scrollPanel must still be reachable at that
       // point.
       lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
    #endregion
}
