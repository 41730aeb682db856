/*
 * Makes a row of images pulse one after another in an endless wave. Each enable resets the images
 * to transparent and starts their loops half a step apart. Disabling stops the staggering and
 * kills every sequence started so far. A larger speed shortens every interval in proportion.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimateScript : MonoBehaviour
{
    [SerializeField] Image[] images;
    [SerializeField] float speed = 1.5f;

    readonly Color clearColor = new Color(1, 1, 1, 0);
    readonly Color whiteColor = new Color(1, 1, 1, 1);
    readonly List<Sequence> sequences = new List<Sequence>();

    void OnEnable()
    {
        StartCoroutine("Loading");
    }

    void OnDisable()
    {
        // Stopping the coroutine does not kill tweens already started, so they are killed here.
        StopAllCoroutines();
        foreach (Sequence sequence in sequences)
            sequence.Kill();
        sequences.Clear();
    }

    IEnumerator Loading()
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].color = clearColor;
        }

        for (int i = 0; i < images.Length; i++)
        {
            Sequence sequence = DOTween.Sequence();
            // At speed 1.5, each loop waits 0.33 seconds, fades in over 0.33 seconds, then fades
            // out over 0.67 seconds, for 1.33 seconds in all.
            sequence.Append(images[i].DOColor( whiteColor , 0.5f / speed).SetDelay(0.5f / speed));
            sequence.Append(images[i].DOColor(clearColor, 1 / speed));
            // A loop count of -1 repeats forever, so only OnDisable ends these sequences.
            sequence.SetLoops(-1);
            sequence.Play();
            sequences.Add(sequence);
            // Each image starts one delay step after the previous one, which offsets the loops
            // into a wave.
            yield return new WaitForSeconds(0.5f / speed);
        }
    }
}
