using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Every Constants.BonusCatDelayTime seconds offers a cat three levels below the newest opened one,
/// when its region has room, once no popup is open.
/// </summary>
public class BonusCatController : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(Offer());
    }

    private IEnumerator Offer()
    {
        while (true)
        {
            yield return new WaitForSeconds(Constants.BonusCatDelayTime);
            while (!GuiController.Instance.CanShowOffer)
                yield return null;

            int idCat = Math.Max(0, PlayerData.PlayerProgressData.GetCountOpenedCats() - 3);
            int idRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).IdRegion;
            int count = (idRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0) + PlayerData.PlayerResourcesData.GetCountCatsByRegion(idRegion);
            if (count < Constants.MaxNumberOfObjectsInRegion)
                GuiController.Instance.OpenBonusCatPopup(idCat);
        }
    }
}
