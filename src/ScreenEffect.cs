/*
 * Applies full-screen blur and tint through a static instance pointer set by Init, so the static
 * setters throw until Init has run on some instance. An amount of zero disables the matching
 * component.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Controller for screen effect
/// </summary>
public class ScreenEffect : MonoBehaviour
{
    #region Variables
    [Header("Blur")]
    [SerializeField]
    private BlurOptimized blurOptimized;

    [Header("Tint")]
    [SerializeField]
    private Image tint;
    private static ScreenEffect current;

    private float tintValue = 0.75f;
    #endregion

    #region Main Methods
    /// <summary>
    /// Init class
    /// </summary>
    public void Init()
    {
        current = this;
    }

    /// <summary>
    /// Sets blur amount
    /// </summary>
    public static void SetBlur(float amount)
    {
        current.blurOptimized.enabled = System.Math.Abs(amount) > 0;
        // The cast truncates, so amount 1 gives downsample 2 and blurSize 5, and amount 0.5 gives
        // downsample 1 and blurSize 2.5.
        current.blurOptimized.downsample = (int)(amount * 2);
        current.blurOptimized.blurSize = amount * 5;
    }

    /// <summary>
    /// Sets tint amount
    /// </summary>
    public static void SetTint(float amount)
    {
        current.tint.enabled = System.Math.Abs(amount) > 0;

        Color baseColor = current.tint.color;
        // Alpha is scaled by tintValue, so amount 1 gives alpha 0.75; the tint's RGB is kept.
        baseColor.a = amount * current.tintValue;

        current.tint.color = baseColor;
    }
    #endregion
}
