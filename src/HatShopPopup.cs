/*
 * Lets the player scroll through organic hats and opened cats, by swipe or by button, and select
 * or buy the shown hat for the shown cat. Both scrolls report changes through ElementChangedEvent.
 * Its handlers store the current ids and call CheckAvailableHat, which shows exactly one of the
 * choose, chosen or buy buttons, and TrySelect acts on whichever is active. Static fields remember
 * the last cat and hat, so a reopened popup starts where the last one stopped. Each scroll step
 * blocks input until CheckAvailableHat re-enables it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HatShopPopup : FallAnimationPopup
{
    /// <summary>
    /// Masks of every swipe direction with a left or right component, so diagonal swipes count as
    /// well.
    /// </summary>
    private const TypeSwipe LeftSwipe = TypeSwipe.Left | TypeSwipe.UpLeft | TypeSwipe.DownLeft;
    private const TypeSwipe RightSwipe = TypeSwipe.Right | TypeSwipe.UpRight | TypeSwipe.DownRight;
    /// <summary>
    /// Static, so the selection survives closing and reopening the popup; written by the
    /// element-changed handlers.
    /// </summary>
    private static int lastActiveCatId;
    private static int lastActiveHatId;


    [Header("Settings of popup window")]
    
    [SerializeField]
    private SwipeScript swipeHatObject;
    [SerializeField]
    private SwipeScript swipeCatObject;

    [SerializeField]
    private HatShopScrollRect hatScroll;

    [SerializeField]
    private HatShopScrollRect catScroll;

    [SerializeField]
    private Image bigCatImage;


    // кнопка выбрать
    [SerializeField]
    private GameObject chooseButton;
    // кнопка выбрано
    [SerializeField]
    private GameObject choosenButton;

    // кнопка купить
    [SerializeField]
    private GameObject buyButton;

    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Image priceIcoImage;
    [SerializeField]
    private Sprite coinSprite;
    [SerializeField]
    private Sprite diamondSprite;

    private int currentHatId;
    private int currentCatId;


    protected override void Init()
    {
        base.Init();

        // A left swipe advances to the next hat and a right swipe goes back; the cat swipe below
        // works the same way.
        this.swipeHatObject.SwipedEvent += swipeValue =>
            {
                if (this.IsLeftSwipe(swipeValue))
                {
                    this.NextHat();
                }
                else if (this.IsRightSwipe(swipeValue))
                {
                    this.PrevHat();
                }
            };

        this.swipeCatObject.SwipedEvent += (swipeValue) =>
            {
                if (this.IsLeftSwipe(swipeValue))
                {
                    this.NextCat();
                }
                else if (this.IsRightSwipe(swipeValue))
                {
                    this.PrevCat();
                }
            };

        this.hatScroll.Init(HatsDB.GetSpriteArrayOfOrganicHats(), true);
        this.hatScroll.ElementChangedEvent += this.HatElementChangedHandler;
        this.hatScroll.HardSetActiveItem(lastActiveHatId);

        var cats = CatsAndUniversesDB.GetOrganicCatsInfo(PlayerData.PlayerProgressData.GetActualUniverse);

        this.catScroll
            .Init(
                arraySprites: cats.Select(x => x.CatSprite).Take(PlayerData.PlayerProgressData.GetCountOpenedCats())
                    .ToArray(),
                needSort: false);
        this.catScroll.ElementChangedEvent += this.CatElementChangedHandler;
        this.catScroll.HardSetActiveItem(lastActiveCatId);
    }

    public void TrySelect()
    {
        int idUniverse = PlayerData.PlayerProgressData.GetActualUniverse;

        // The button left active by CheckAvailableHat decides the action: choose makes an owned
        // hat current, and buy charges the price first.
        if (chooseButton.activeInHierarchy)
        {
            PlayerData.PlayerResourcesData.SetHatAsActualForCat(idUniverse, currentCatId, currentHatId);
            GameController.Instance.RefresHatsOfCats();
            Analitics.HatShopTryBuy("select", currentCatId, currentHatId);

            CheckAvailableHat();
        }
        else if (buyButton.activeInHierarchy)
        {
            var hatInfo = HatsDB.GetOrganicHatInfo(currentHatId);
            // On success the hat is both added and made current for this cat in the current
            // universe, then the screen is rechecked.
            if (PlayerData.PlayerResourcesData.RemoveMoney(hatInfo.Price.Number, hatInfo.Price.Type))
            {
                PlayerData.PlayerResourcesData.AddHatForCat(idUniverse, currentCatId, currentHatId);
                PlayerData.PlayerResourcesData.SetHatAsActualForCat(idUniverse, currentCatId, currentHatId);
                GameController.Instance.RefresHatsOfCats();
                Analitics.HatShopTryBuy("buy", currentCatId, currentHatId);

                CheckAvailableHat();
            }
            else
            {
                Analitics.HatShopTryBuy("not_enough", currentCatId, currentHatId);
                // A coin shortfall only informs the player. For diamonds, the Yes answer closes
                // this shop and opens the diamond store.
                switch (hatInfo.Price.Type)
                {
                    case TypeMoney.Coin:
                        GuiController.Instance.OpenNoCoinsPopup();
                        break;
                    case TypeMoney.Diamond:
                        var popup = GuiController.Instance.OpenNoDiamondsPopup();
                        popup.YesEvent += () =>
                        {
                            this.Close();
                            GuiController.Instance.OpenStoreDiamond();
                        };
                        break;
                }
            }
        }
    }

    public void RobotHatChoose()
    {
        GuiController.Instance.OpenNoGoodsInformation("wait");
    }

    #region Swipes

    public RectTransform GetSlideFieldOfCats()
    {
        return this.swipeCatObject.GetComponent<RectTransform>();
    }

    public RectTransform GetSlideFieldOfHats()
    {
        return this.swipeHatObject.GetComponent<RectTransform>();
    }

    public GameObject GetBuyButton()
    {
        return buyButton;
    }

    private bool IsLeftSwipe(TypeSwipe swipeValue)
    {
        // True when every flag in swipeValue lies within the mask: UpLeft passes, while Left
        // combined with Right fails. A value with no flags also passes, and the handlers test left
        // first.
        return ((LeftSwipe & swipeValue) == swipeValue);
    }

    private bool IsRightSwipe(TypeSwipe swipeValue)
    {
        return ((RightSwipe & swipeValue) == swipeValue);
    }

    public void NextHat()
    {
        // Input stays off until CheckAvailableHat, reached through the element-changed handlers,
        // sets blocksRaycasts back to true.
        this.Cg.blocksRaycasts = false;
        this.hatScroll.Next();
    }

    private void PrevHat()
    {
        this.Cg.blocksRaycasts = false;
        this.hatScroll.Prev();
    }

    public void NextCat()
    {
        this.Cg.blocksRaycasts = false;
        this.catScroll.Next();
    }

    private void PrevCat()
    {
        this.Cg.blocksRaycasts = false;
        this.catScroll.Prev();
    }

    #endregion

    private void HatElementChangedHandler(int newIndex, Sprite elementSprite)
    {
        // The hat's scroll index is used as its id for the price and ownership lookups.
        this.currentHatId = newIndex;
        this.CheckAvailableHat();

        lastActiveHatId = newIndex;
    }

    private void CatElementChangedHandler(int newIndex, Sprite elementSprite)
    {
        this.bigCatImage.sprite = elementSprite;
        this.currentCatId = newIndex;
        this.CheckAvailableHat();

        lastActiveCatId = newIndex;
    }

    private void CheckAvailableHat()
    {
        int idUniverse = PlayerData.PlayerProgressData.GetActualUniverse;
        // All three buttons are hidden first, then one is shown: chosen if the hat is owned and
        // current for this cat, choose if it is owned but not current, buy otherwise.
        this.chooseButton.SetActive(false);
        this.choosenButton.SetActive(false);
        this.buyButton.SetActive(false);
        if (PlayerData.PlayerResourcesData.IsHatBoughtForCat(idUniverse, this.currentCatId, this.currentHatId))
        {
            if (PlayerData.PlayerResourcesData.GetActualHatOfCat(idUniverse, this.currentCatId) ==
                this.currentHatId)
            {
                this.choosenButton.SetActive(true);
            }
            else
            {
                this.chooseButton.SetActive(true);
            }
        }
        else
        {
            var price = HatsDB.GetOrganicHatInfo(this.currentHatId).Price;
            this.priceText.text = price.Number.FormatPrice(true);
            // Any price type other than Coin shows the diamond icon.
            this.priceIcoImage.sprite = price.Type == TypeMoney.Coin ? this.coinSprite : this.diamondSprite;
            this.buyButton.SetActive(true);
        }

        // Ends the input block started by the Next and Prev methods.
        this.Cg.blocksRaycasts = true;
    }
}
