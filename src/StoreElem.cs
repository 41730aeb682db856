/*
 * Shows one store entry for the goods chosen by keyOfGoods and runs its purchase. Paid items show
 * placeholders and a disabled buy button until the store controller is initialised, then their
 * localized title, description and price; free items go through a rewarded ad instead of a store
 * purchase. TryBuy sends a tap to Buy or FailBuy, and the static IsPurchaseProcess flag, cleared
 * by BuyProcedureEndHandler, blocks purchases from every element while one is running.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 一个商店单元
/// </summary>
public class StoreElem : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Image ico;
    [SerializeField]
    private Text price;

    [SerializeField]
    private GameObject buttonBuyAvailable;
    [SerializeField]
    private GameObject buttonBuyUnavailable;

    [SerializeField]
    private Text moneyVisual;

    [SerializeField]
    private StoreGoodsKey keyOfGoods;

    [SerializeField]
    private SoundName failBuySound;

    [SerializeField] 
    private StoreDiamondPopup storeDiamondPopup;

    #region Private fields
    private StoreItems.StoreItem item; // 商店单元数据
    private bool canTakeFreeDiamond=false;
    #endregion

    public static bool IsPurchaseProcess { get; private set; } // 购买处理状态

    private bool available
    {
        get { return FreeDiamondCounterController.GetInstance().IsAvailable(); }
    }

	/// <summary>
	/// Free items return before any text or button is touched. On a rooted device only the text is
	/// filled, so the unavailable button stays active and taps go to FailBuy.
	/// </summary>
	public void Init() {
		item = StoreItems.Get(keyOfGoods);

		if (item.Product == TypeProduct.Free) {
			return;
		}
        
		title.text = description.text = price.text ="???";
		moneyVisual.text = item.CountGoods.ToString();
		
		ResizeImage();
		
		buttonBuyAvailable.SetActive(false);
		buttonBuyUnavailable.SetActive(true);

		if (!StoreController.Instance.IsInitialized()) {
			// Until the controller is ready, ReInit reruns Init when InitedEvent fires.
			StoreController.Instance.InitedEvent += ReInit;
		} else {
			if (PlayerData.Root)
			{
				RefreshText();
			}
			else
			{
				Refresh();
			}
		}
	}

    /// <summary>
    /// 尝试购买
    /// </summary>
    public void TryBuy() {
        if (IsPurchaseProcess) return;

		// Which buy button is active decides between buying and the failure path.
		if (buttonBuyAvailable.activeInHierarchy) {
            if (storeDiamondPopup != null)
            {
                storeDiamondPopup.Close();
            }
            Buy();
		} else {
			FailBuy();
		}
	}

    /// <summary>
    /// 购买处理
    /// </summary>
    private void Buy() {
		Debug.Log("Buy "+item.Key);


		// The flag is set and the end handler subscribed before the purchase starts, so the end
		// event clears the flag.
		IsPurchaseProcess = true;
		StoreController.Instance.BuyProcedureEndEvent += BuyProcedureEndHandler;

		if (item.Product != TypeProduct.Free) {
			Debug.Log("before buygoods");
		    StoreController.Instance.BuyGoods(item.Key);
		    Debug.Log("BuyGoods");
		    return;
		}

		// A completed ad grants the free diamonds and uses up one free-diamond count; closing the
		// ad, watched or not, ends the purchase.
		Action onWatchComplete = () => {
			Debug.Log("onWatchComplete");
			StoreController.Instance.BuyComplite("Diamond_Free");
			Debug.Log("BuyComplite");
			FreeDiamondCounterController.GetInstance().DecrementCounter(1);
			Debug.Log("DecrementCounter");
		};

		Action onClose = () => {
			Debug.Log("onClose");
			BuyProcedureEndHandler();
		};

		// When ads are removed no ad is shown, so onClose runs at once and IsPurchaseProcess is
		// cleared.
		if (!AdUtils.getIsRemoveAd()) {
			AdsBehaviour.ShowRewardInterstitial(onWatchComplete, onClose);
		} else {
			onClose();
		}
    }

    /// <summary>
    /// 失败购买
    /// </summary>
    private void FailBuy() {
        // Taps on a free item that can't be bought are ignored without sound or popup.
        if (item.Product == TypeProduct.Free) return;

		SoundController.Play2D(failBuySound);

	    GuiController.Instance.OpenNoGoodsInformation(PlayerData.Root ? "rooted_device" : "Unavailable_Info");


    }

    private void ReInit() {
		// Unsubscribing first keeps later InitedEvent raises from running Init again.
		StoreController.Instance.InitedEvent -= ReInit;

	    Init();
	}

    private void OnDestroy() {
		StoreController.Instance.InitedEvent -= ReInit;
		item = null;
	}

    /// <summary>
    /// 图片单元尺寸调整
    /// </summary>
    private void ResizeImage() {
		// Keeps the sprite's aspect ratio at the current height: a 200x100 sprite at height 80
		// gets width 160.
		Vector2 spriteSize = ico.sprite.textureRect.size;
		ico.rectTransform.sizeDelta = new Vector2(spriteSize.x / spriteSize.y * ico.rectTransform.sizeDelta.y, ico.rectTransform.sizeDelta.y);
	}

    /// <summary>
    /// 刷新显示
    /// </summary>
    private void Refresh() {
		RefreshPrice();
		RefreshText();
	}

    /// <summary>
    /// 刷新显示价格
    /// </summary>
    private void RefreshPrice() {
		buttonBuyAvailable.SetActive(true);
		buttonBuyUnavailable.SetActive(false);

		// Only the first occurrence of RUB is removed from the localized price.
		price.text = new Regex("RUB").Replace(StoreController.Instance.GetProductLocalizedPriceById(item.Key), string.Empty, 1);
	}

    /// <summary>
    /// 刷新显示文本
    /// </summary>
    private void RefreshText() {
		title.text = StoreController.Instance.GetProductLocalizedTitleById(item.Key);
		description.text = StoreController.Instance.GetProductLocalizedDescriptionById(item.Key);
	}

    /// <summary>
    /// 购买结束处理
    /// </summary>
    private static void BuyProcedureEndHandler()
    {
	    Debug.Log("ok1111");
	    Debug.Log("ok12222");
		// The handler is static, so this removes the subscription whichever element added it.
		StoreController.Instance.BuyProcedureEndEvent -= BuyProcedureEndHandler;
		IsPurchaseProcess = false;
	}

    /// <summary>
    /// 固定化更新
    /// </summary>
    private void FixedUpdate()
    {
	    // Runs every physics step: a missing or paid item keeps all its children hidden, while a
	    // free item gets its label written into the first child of child 4, which the hierarchy
	    // must provide.
	    if (item == null||item.Product!= TypeProduct.Free)
	    {
		    for (int i = 0; i <= gameObject.transform.childCount-1; i++)
		    {
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		    return;
	    }
        // 抢先为免费物品显示“免费”
		if (item.Product == TypeProduct.Free)
        {
            gameObject.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "免费";
        }
		else if (!canTakeFreeDiamond)
        {
             Analitics.AdsRequestFreeDiamond();
             canTakeFreeDiamond = true;
        }
    }

    /// <summary>
    /// 开始
    /// </summary>
    private void Start()
    {
        // Checked once at start: the free button is usable only when a rewarded video is loaded
        // and free diamonds remain; with ads removed the whole entry is hidden.
        bool unavailable=!Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded || !FreeDiamondCounterController.GetInstance().IsAvailable();



        if (!AdUtils.getIsRemoveAd())
        {
			buttonBuyUnavailable.SetActive(unavailable);
			buttonBuyAvailable.SetActive(!unavailable);
		}
        else
        {
			buttonBuyUnavailable.SetActive(false);
			buttonBuyAvailable.SetActive(false);
			for (int i = 0; i <= gameObject.transform.childCount-1; i++)
            {
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }
        }


    }

	public GameObject BtnAd {
		get {
			return buttonBuyAvailable;
		}
	}
}
