/*
 * Shows a panel for one planet. Show stores the region and planet indexes, activates the object
 * and fills the image, name and description from planet system 0 of the database, localizing the
 * text. Hide only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPlanet: MonoBehaviour
{
    [SerializeField] private Image planet = null;
    [SerializeField] private Text namePlanet = null;
    [SerializeField] private Text description = null;

    private int region;
    private int planetId;
    
    public void Show(int region, int planetId)
    {
        this.region = region;
        this.planetId = planetId;
        gameObject.SetActive(true);
        // InitInfo reads the indexes set just above, so they must be assigned first.
        InitInfo();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void InitInfo()
    {
        // The region and planet indexes select the entry within system 0. Name and description are
        // looked up here, and the localizer below turns them into display text.
        string planetName = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].Name;
        string planetDescription = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].Description;
        
        planet.sprite = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].PlanetImage;
        this.namePlanet.text = Dordevel.Localizator.localized(planetName);
        description.text = Dordevel.Localizator.localized(planetDescription);
    }

    public void OnConfirmButtonClick()
    {
        
    }
}
