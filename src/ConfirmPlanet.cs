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
        // Store region and planetId before InitInfo runs, because InitInfo reads them.
        this.region = region;
        this.planetId = planetId;
        gameObject.SetActive(true);
        InitInfo();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void InitInfo()
    {
        string namePlanet = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].Name;
        string planetDesctiption = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].Description;
        
        planet.sprite = CatsAndUniversesDB.GetPlanetSystemInfo(0)[region].Planets[planetId].PlanetImage;
        // The local namePlanet hides the field of the same name, so this. is needed to reach the
        // Text.
        this.namePlanet.text = Dordevel.Localizator.localized(namePlanet);
        description.text = Dordevel.Localizator.localized(planetDesctiption);
    }

    public void OnConfirmButtonClick()
    {
        
    }
}
