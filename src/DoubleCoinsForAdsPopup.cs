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
            // The shine repeats until StopDiamondShine; a delay and an animation time of -1 keep
            // the script's own.
            diamondShineScript.Init(willRepeate: true, delay: -1f, animationTime: -1f);
        }
    }

    public GameObject GetUseAdsButton()
    {
        return this.useAdsButton;
    }
}
