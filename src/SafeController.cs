using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The safe on the main screen: every diamond the player earns puts one more in the safe, and the
/// safe popup pays the kept diamonds out after a rewarded video.
/// </summary>
public class SafeController : MonoBehaviour
{
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private GameObject marker;
    [SerializeField]
    private Text diamondsText;

    private static SafeController instance;

    public int SafeDiamonds => (int)PlayerData.PlayerResourcesData.SafeDiamonds;

    public void Init()
    {
        instance = this;
        PlayerData.PlayerResourcesData.AddMoneyEvent += (count, typeMoney) =>
        {
            // The safe's own payout is counted too; SafePopup empties the safe right after it.
            if (typeMoney != TypeMoney.Diamond)
                return;
            PlayerData.PlayerResourcesData.AddSafeDiamond(count);
            CheckMarker();
        };
        ShowButton();
        CheckMarker();
    }

    /// <summary>
    /// The marker is off while the safe is being emptied.
    /// </summary>
    public static void StartPurchase()
    {
        instance.marker.SetActive(false);
    }

    public static void FinishPurchase()
    {
        instance.CheckMarker();
    }

    public void ShowButton()
    {
        button.SetActive(true);
    }

    public void HideButton()
    {
        button.SetActive(false);
    }

    public void CheckMarker()
    {
        marker.SetActive(SafeDiamonds > 0);
        diamondsText.text = SafeDiamonds.ToString();
    }
}
