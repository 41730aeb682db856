using UnityEngine;

public class StoreDiamondPopup : FallAnimationPopup {
    [Header("Settings of popup window"), Header("Звуки"), SerializeField]
    SoundName fineBuySound;
    [SerializeField]
    SoundName badBuySound;

    protected override void Init()
    {
        base.Init();
        // GetComponentsInChildren skips inactive children by default, so those StoreElems are not
        // initialized here.
        StoreElem[] storeElems = GetComponentsInChildren<StoreElem>();
        foreach (var elem in storeElems)
            elem.Init();

        // Store sounds are shared. Each popup that uses the store sets its own sounds in Init.
        StoreController.Instance.SetSounds(fineBuySound, badBuySound);
    }
}
