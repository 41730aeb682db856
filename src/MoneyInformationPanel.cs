/*
 * Keeps the money bar in step with the player's resources. Awake subscribes to coin, diamond,
 * coins-per-second and universe-level events and paints every value once. A coroutine retries
 * every 0.25 s until GameController.Instance exists, then hooks cat clicks, which flash the coin
 * text and icon. A coins-per-second change can also fly a pooled object from the last cat to the
 * rate icon.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MoneyInformationPanel : MonoBehaviour
{
    [SerializeField]
    private Image iconCoin;
    [SerializeField]
    private Image iconDiamond;

    [SerializeField]
    private Text nowCoinsInfoText;
    [SerializeField]
    private Transform nowCoinsInfoIcon;
    [SerializeField]
    private Image coinsPerSecondInfoIcon;
    [SerializeField]
    private Text coinsPerSecondInfoText;
    [SerializeField]
    private GameObject animateCPSParticle;

    [SerializeField]
    private Text diamondsInfoText;

    [SerializeField]
    private GameObject universeInfoObject;
    [SerializeField]
    private Text universeInfoText;

    public Image IconCoin
    {
        get
        {
            return iconCoin;
        }
    }

    public Image IconDiamond
    {
        get
        {
            return iconDiamond;
        }
    }

    private void Awake()
    {
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent += RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent += MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent += MoneyChanged;
        PlayerData.PlayerProgressData.LevelUniverseUppedEvent += RefreshUniverseLevel;
        StartCoroutine(Subscribe());

        RefreshNowCoins();
        RefreshNowDiamonds();
        RefreshUniverseLevel();
        RefreshCoinsPerSecond();
    }

    /// <summary>
    /// Each retry starts a fresh coroutine after the wait, so the panel subscribes once the
    /// controller appears.
    /// </summary>
    private IEnumerator Subscribe()
    {
        if (GameController.Instance)
        {
            GameController.Instance.CatController.CatClickEvent += ChangeReaction;
        }
        else
        {
            yield return new WaitForSeconds(.25f);
            StartCoroutine(Subscribe());
        }
    }

    /// <summary>
    /// The click handler is removed only if the controller still exists.
    /// </summary>
    private void OnDestroy()
    {
        if (GameController.Instance)
            GameController.Instance.CatController.CatClickEvent -= ChangeReaction;
    }

    /// <summary>
    /// Money types other than coins and diamonds do not change the display.
    /// </summary>
    private void MoneyChanged(double countChanged, TypeMoney typeMoney)
    {
        switch(typeMoney)
        {
            case TypeMoney.Diamond:
                RefreshNowDiamonds();
                break;
            case TypeMoney.Coin:
                RefreshNowCoins();
                break;
            default:
                break;
        }
    }

    private void RefreshNowCoins()
    {
        nowCoinsInfoText.text = GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Coins, true);
    }

    private void RefreshNowDiamonds()
    {
        diamondsInfoText.text = string.Format("x {0}", GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Diamonds));
    }

    private void RefreshCoinsPerSecond()
    {
        coinsPerSecondInfoText.text = GameHelper.FormatPrice(PlayerData.PlayerResourcesData.CoinsPerSecond, true);

        if (GameController.Instance && GameController.Instance.AnimateCPSChanging)
        {
            ShowAnimateCPS();
        }
    }

    private void ShowAnimateCPS()
    {
        // The flying animation is skipped while any popup is open, once more than two cats are
        // opened, and when there is no last cat.
        if (BasePopup.GetCountPopups > 0 || PlayerData.PlayerProgressData.GetCountOpenedCats() > 2)
        {
            return;
        }

        if (!GameController.Instance.CatController.lastCat)
        {
            return;
        }

        var pointA = GameController.Instance.CatController.lastCat.transform.position;
        var pointB = coinsPerSecondInfoIcon.transform.position;
        AnimatingCpsObjectsPool.MoveObject(pointA, pointB);
    }

    private void RefreshUniverseLevel()
    {
        int level = PlayerData.PlayerProgressData.GetLevelOfUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        // At universe level 0 the universe info is hidden; otherwise the localized
        // "universe_level" text gets the level as its {0}.
        universeInfoObject.SetActive(level != 0);
        universeInfoText.text = string.Format(Dordevel.Localizator.Translate("universe_level"), level);
    }

    private void ChangeReaction()
    {
        // Killing the running tweens first lets repeated clicks restart from yellow and 1.25 scale
        // instead of stacking animations.
        nowCoinsInfoText.DOKill();
        nowCoinsInfoText.color = Color.yellow;
        nowCoinsInfoText.DOColor(Color.white, 1.0f);

        nowCoinsInfoIcon.DOKill();
        nowCoinsInfoIcon.localScale = 1.25f * Vector3.one;
        nowCoinsInfoIcon.DOScale(1.0f, 0.25f);
    }

    void Update ()
    {
	    // Checked every frame: once ads are removed, it disables an image and deactivates an
	    // object found by fixed child indices under this panel.
	    if (AdUtils.getIsRemoveAd())
	    {
	        this.gameObject.transform.GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().enabled = false;
	        this.gameObject.transform.GetChild(1).GetChild(2).GetChild(3).gameObject.SetActive(false);
	    }
	}
}
