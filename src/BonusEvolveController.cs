using System.Collections;
using UnityEngine;

/// <summary>
/// Every Constants.BonusEvolveDelayTime seconds offers to evolve the last created cat into the
/// next opened level, once no popup is open.
/// </summary>
public class BonusEvolveController : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(Offer());
    }

    private IEnumerator Offer()
    {
        while (true)
        {
            yield return new WaitForSeconds(Constants.BonusEvolveDelayTime);
            while (!GuiController.Instance.CanShowOffer)
                yield return null;

            Cat lastCat = GameController.Instance.CatController.lastCat;
            if (lastCat && lastCat.gameObject.activeInHierarchy && lastCat.GetId + 1 < PlayerData.PlayerProgressData.GetCountOpenedCats())
                GuiController.Instance.OpenBonusEvolvePopup(lastCat.GetId);
        }
    }
}
