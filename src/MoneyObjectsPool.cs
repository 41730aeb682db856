using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Coins and diamonds that come out of cats. A coin rises, flies to the coin icon of the money
/// panel and is paid there; a diamond plays its jump and is paid by DiamondObjectScript.
/// Objects are kept for reuse.
/// </summary>
public class MoneyObjectsPool : MonoBehaviour
{
    [SerializeField]
    private GameObject coinPrefab;
    [SerializeField]
    private DiamondObjectScript diamondPrefab;

    private static MoneyObjectsPool instance;

    private readonly Stack<GameObject> freeCoins = new Stack<GameObject>();
    private readonly Stack<DiamondObjectScript> freeDiamonds = new Stack<DiamondObjectScript>();

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Position is in world space; coins of 0 only fly.
    /// </summary>
    public static void ShowCoin(Vector3 position, double coins)
    {
        instance.FlyCoin(position, coins);
    }

    public static void ShowDiamond(Vector3 position, bool addToDiamonds)
    {
        instance.JumpDiamond(position, addToDiamonds);
    }

    private void FlyCoin(Vector3 position, double coins)
    {
        GameObject coin = freeCoins.Count > 0 ? freeCoins.Pop() : Instantiate(coinPrefab, transform);
        coin.SetActive(true);
        coin.transform.position = position;

        // The panel is on the screen-space canvas, so its icon is placed in screen coordinates.
        Vector3 target = Camera.main.ScreenToWorldPoint(GuiController.Instance.MainGameWindow.MoneyInformationPanel.IconCoin.transform.position);
        target.z = position.z;

        Sequence flight = DOTween.Sequence();
        flight.Append(coin.transform.DOMove(position + Vector3.up * 0.5f, 0.2f));
        flight.Append(coin.transform.DOMove(target, 0.5f));
        flight.OnComplete(() =>
        {
            if (coins > 0)
            {
                PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin, true);
            }
            coin.SetActive(false);
            freeCoins.Push(coin);
        });
    }

    private void JumpDiamond(Vector3 position, bool addToDiamonds)
    {
        DiamondObjectScript diamond;
        if (freeDiamonds.Count > 0)
        {
            diamond = freeDiamonds.Pop();
        }
        else
        {
            diamond = Instantiate(diamondPrefab, transform);
            diamond.gameObject.SetActive(true);
            diamond.Init();
            diamond.DiamondShowedAction = freeDiamonds.Push;
        }
        diamond.Show(position, 1, addToDiamonds);
    }
}
