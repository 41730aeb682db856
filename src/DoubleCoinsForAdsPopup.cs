using UnityEngine;

/// <summary>
/// Offer to double coins in exchange for watching an ad, with shining diamond decorations.
/// </summary>
public class DoubleCoinsForAdsPopup : FallAnimationPopup
{

    [SerializeField]
    private GameObject useAdsButton;

    [SerializeField]
    DiamondShineScript[] diamonds;

    public void StopDiamondShine()
    {
        foreach (DiamondShineScript diamondShineScript in diamonds)
        {
            diamondShineScript.StopShine();
        }
    }

    public void InitDiamondsShine()
    {
        foreach (DiamondShineScript diamondShineScript in diamonds)
        {
            // Negative begin and end values are passed as given; the shine repeats until
            // StopDiamondShine.
            diamondShineScript.Init(willRepeate: true, delay: -1f, animationTime: -1f);
        }
    }

    public GameObject GetUseAdsButton()
    {
        return this.useAdsButton;
    }
}
