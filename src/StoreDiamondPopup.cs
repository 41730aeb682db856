using UnityEngine;

public class StoreDiamondPopup : FallAnimationPopup {
    [Header("Settings of popup window"), Header("Звуки"), SerializeField]
    SoundName fineBuySound;
    [SerializeField]
    SoundName badBuySound;

    protected override void Init()
    {
        base.Init();
        // The popup is still inactive here (BasePopup.Init hides it first), so inactive children
        // are included.
        foreach (var elem in GetComponentsInChildren<StoreElem>(true))
            elem.Init();

        // Store sounds are shared. Each popup that uses the store sets its own sounds in Init.
        StoreController.Instance.SetSounds(fineBuySound, badBuySound);
    }
}
