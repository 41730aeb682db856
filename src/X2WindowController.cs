using System.Collections;
using UnityEngine;

/// <summary>
/// Every Constants.X2windowDelayTime seconds after the x2 lesson offers double coins, once no
/// popup is open.
/// </summary>
public class X2WindowController : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(Offer());
    }

    private IEnumerator Offer()
    {
        while (true)
        {
            yield return new WaitForSeconds(Constants.X2windowDelayTime);
            while (!GuiController.Instance.CanShowOffer)
                yield return null;

            if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.X2Enable))
                GuiController.Instance.OpenDoubleCoinsForAdsPopup();
        }
    }
}
