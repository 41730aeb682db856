/*
 * Toggles sound and music volume between 0 and 1, stores each value in PlayerData, pushes it to
 * the matching controller and redraws the on/off labels and sprites through Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : FallAnimationPopup
{
    [Header("Settings of popup window"), SerializeField]
    Text soundState;
    [SerializeField]
    Text musicState;
    [SerializeField]
    Image buttonSound;
    [SerializeField]
    Image buttonMusic;
    [SerializeField]
    Sprite activeSprite;
    [SerializeField]
    Sprite disableSprite;

    protected override void Init()
    {
        base.Init();
        Refresh();
    }

    public void ToggleSound()
    {
        // Any positive volume turns off, so 0.5 becomes 0, while 0 becomes 1.
        PlayerData.SoundVolume = PlayerData.SoundVolume > 0 ? 0 : 1;
        SoundController.Volume = PlayerData.SoundVolume;
        Refresh();
    }

    public void ToggleMusic()
    {
        PlayerData.MusicVolume = PlayerData.MusicVolume > 0 ? 0 : 1;
        MainMusicController.Volume = PlayerData.MusicVolume;
        Refresh();
    }

    void Refresh()
    {
        // Each label shows the localized on or off text in upper case.
        soundState.text = (PlayerData.SoundVolume > 0 ? Dordevel.Localizator.Translate("on") : Dordevel.Localizator.Translate("off")).ToUpper();
        buttonSound.sprite = PlayerData.SoundVolume > 0 ? activeSprite : disableSprite;

        musicState.text = (PlayerData.MusicVolume > 0 ? Dordevel.Localizator.Translate("on") : Dordevel.Localizator.Translate("off")).ToUpper();
        buttonMusic.sprite = PlayerData.MusicVolume > 0 ? activeSprite : disableSprite;


        // Hides the third child two levels below the first child on every refresh; the path is
        // fixed by index, so reordering the hierarchy changes which object is hidden.
        gameObject.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
    }

    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:Sample+Studio");
    }
}
