/*
 * One serialized hat entry: its sprite and its price.
 */
using System;
using UnityEngine;

[Serializable]
public class HatInfo
{
    public Sprite HatSprite;
    public Money Price;
}
