/*
 * Shows a diamond reward with a sized sprite, a localized count label and a spinning glow.
 * OnTakeButtonClick plays the resource fly animation, which calls PressYes when it ends.
 * OnPressYes then plays a cash sound and counts the label down to zero during the first half of
 * the close animation. OnDestroy kills both tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class TakeDiamondGoodsPopup : ScaleGrowUpAnimationPopup
{
    [Header("Settings of popup window"), SerializeField]
    Text countText;
    [SerializeField]
    Image imageGoods;
    [SerializeField]
    Image DiamondIcon;
    [SerializeField]
    Transform glowImage;
    [SerializeField]
    SoundName moneyCashSound;

    int count;
    string translatedText;

    Tweener tweenTaking;
    Tweener glowing;

    public void SetGoods(int count, TypeMoney typeMoney)
    {
        this.count = count;
        imageGoods.sprite = StoreItems.FindGoodsSprite(count, typeMoney);
        Vector2 size = imageGoods.sprite.textureRect.size;
        // Keeps the sprite's aspect ratio at the current height, so a 200x100 sprite with height
        // 80 gets width 160.
        imageGoods.rectTransform.sizeDelta = new Vector2(size.x / size.y * imageGoods.rectTransform.sizeDelta.y, imageGoods.rectTransform.sizeDelta.y);

        // A single diamond is drawn at half size, with a smaller glow moved up slightly.
        if (count == 1) {
            imageGoods.rectTransform.sizeDelta /= 2;
            glowImage.localPosition += Vector3.up * 2;
            glowImage.localScale /= 1.5f;
        }

        // Picks the singular or plural localization key before translating it.
        translatedText = count == 1 ? "crystall" : "crystalls";
        translatedText = Localizator.Translate(translatedText);

        countText.text = string.Format("{0} {1}", count, translatedText);

        glowing = glowImage.DOLocalRotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void OnTakeButtonClick()
    {
        GuiController.Instance.ResourceAnimator.SetAnimation(DiamondIcon, TypeMoney.Diamond, PressYes, count, 0.25f, 0.1f, true)
            .AddSound(true, false);
    }

    protected override void OnPressYes()
    {
        base.OnPressYes();
        SoundController.Play2D(moneyCashSound);
        tweenTaking = DOVirtual.Float(1, 0, AnimTimeDisappear * .5f, (value) =>
        {
            // The count times a value that runs from 1 to 0; "{0:0}" rounds, so 10 at 0.5 shows 5.
            countText.text = string.Format("{0:0} {1}", count * value, translatedText);
        });
    }

    void OnDestroy()
    {
        if (tweenTaking != null)
            tweenTaking.Kill(false);
        tweenTaking = null;
        if (glowing != null)
            glowing.Kill(false);
        glowing = null;
    }
}
