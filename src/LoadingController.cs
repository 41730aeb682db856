using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of scene 0: loads the save, starts the store, applies the saved volumes, then opens the
/// comics on the first run and the main scene afterwards. The comic returns here when it ends.
/// </summary>
public class LoadingController : MonoBehaviour
{
    private const int ComicsSceneIndex = 1;
    private const int MainSceneIndex = 2;

    private void Start()
    {
        PlayerData.Init();
        StoreController.Instance.Init();
        SoundController.Volume = PlayerData.SoundVolume;
        MainMusicController.Volume = PlayerData.MusicVolume;
        SceneManager.LoadScene(PlayerData.PlayerStatisticData.IsComicsShown ? MainSceneIndex : ComicsSceneIndex);
    }
}
