/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class RegionButton : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
