/*
 * Lets the player pick one of three planets in the planet system that matches their progress and
 * confirm it. The choice is stored before the caller's onClose callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePlanetPopup : ScaleGrowUpAnimationPopup
{
    [SerializeField]
    private ConfirmPlanet confirmPlanetWindow;
    [SerializeField]
    private SoundName moneyCashSound;

    private int region;
    private int planetId;
    private Action onClose;


    [Header("Settings of popup window")]
    [SerializeField]
    private Button[] planetButton = new Button[3];


    public void InitPopup(Action onClose)
    {
        int openedCatCount = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // Integer division: with a constant of 6, 13 opened cats give region 2.
        this.region = openedCatCount / Constants.CatsInEachRegion;//6 кошек на систему.
        for (int i = 0; i < this.planetButton.Length; i++)
        {
            // Planet images always come from universe 0.
            this.planetButton[i].image.sprite = CatsAndUniversesDB.GetPlanetSystemInfo(0)[this.region].Planets[i].PlanetImage;
        }
        this.onClose = onClose;
    }

    public void ClickOnPlanet(int id)
    {
        this.planetId = id;
        this.confirmPlanetWindow.Show(this.region, this.planetId);
    }

    public void ChoosePlanet()
    {
        // The choice is saved before Close, which then invokes the callback given to InitPopup.
        PlayerData.PlayerStatisticData.SetChosenPlanetOnSystem(this.region, this.planetId);
        Close();
        Analitics.PlanetChosen(PlayerData.PlayerProgressData.GetLevelOfUniverse(0), region, planetId);
    }


    protected override void OnPressYes()
    {
        base.OnPressYes();
        SoundController.Play2D(this.moneyCashSound);
    }


    public override void Close()
    {
        base.Close();
        this.onClose.Invoke();
    }
}
