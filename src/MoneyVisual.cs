/*
 * Draws an amount of coins or diamonds. The icon and backing sprite are chosen by money type, and
 * the value text has a colour that defaults to white. The static GetLerpTextTween animates several
 * such visuals at once, counting each from its start value to its end value over one shared 0–1
 * tween.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MoneyVisual : MonoBehaviour
{
    [SerializeField]
    private Sprite coinSprite, diamondSprite;
    [SerializeField]
    private Image substrate;
    [SerializeField]
    private Sprite coinSubstrate, diamondSubstrate;


    [SerializeField]
    private Image icoMoney;
    [SerializeField]
    private Text valueMoney;

    public void SetColorText (Color color)
    {
        valueMoney.color = color;
    }

    public void SetValue(string value, Color? colorText = null)
    {
        valueMoney.text = value;
        valueMoney.color = colorText == null ? Color.white : (Color) colorText;
    }

    /// <summary>
    /// The custom format puts a space before the last three digits, so 12345 becomes "12 345".
    /// </summary>
    public void SetValue(int value, Color? colorText = null)
    {
        valueMoney.text = string.Format("{0:# ##0}", value);
        valueMoney.color = colorText == null ? Color.white : (Color) colorText;
    }

    /// <summary>
    /// With showIco false the icon is hidden through alpha 0 but still gets its sprite. A money
    /// type other than coin or diamond yields null sprites.
    /// </summary>
    public void SetMoneyType(TypeMoney typeMoney, bool showIco = true)
    {
        icoMoney.sprite = GetNeedSprite(typeMoney);
        substrate.sprite = GetNeedSubstrateSprite(typeMoney);
        icoMoney.color = icoMoney.color.SetAlpha(showIco ? 1 : 0);
    }

    private Sprite GetNeedSprite(TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return this.diamondSprite;
            case TypeMoney.Coin:
                return this.coinSprite;
            default:
                break;
        }
        return null;
    }

    private Sprite GetNeedSubstrateSprite(TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return this.diamondSubstrate;
            case TypeMoney.Coin:
                return this.coinSubstrate;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// A null step callback becomes a no-op. Each tween step floors the lerped value for every
    /// entry and passes the text's current colour back, so SetValue does not reset it to white.
    /// </summary>
    public static Tween GetLerpTextTween(float time, List<DataForAnimateValues> data, Action<float> stepMethod = null)
    {
        List<DataForAnimateValues> localData = data;

        var localStepMethod = stepMethod ?? (value => { });

        return DOVirtual.Float(0, 1, time, value =>
        {
            localStepMethod.Invoke(value);

            for (int i = 0; i < data.Count; i++)
            {
                DataForAnimateValues entry = localData[i];

                entry.moneyVisual.SetValue(Mathf.FloorToInt(Mathf.Lerp(localData[i].ValueFrom, localData[i].ValueTo, value)),
                    localData[i].moneyVisual.valueMoney.color);
            }
        });
    }
}

/// <summary>
/// One entry for GetLerpTextTween; ValueTo defaults to 0, so by default the visual counts down to
/// zero.
/// </summary>
public struct DataForAnimateValues
{
    public MoneyVisual moneyVisual;
    public float ValueFrom, ValueTo;

    public DataForAnimateValues(MoneyVisual visual, float valueFrom, float valueTo = 0)
    {
        this.moneyVisual = visual;
        this.ValueFrom = valueFrom;
        this.ValueTo = valueTo;
    }
}
