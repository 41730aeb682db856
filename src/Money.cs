/*
 * Serializable pair of a currency type and an amount.
 */
using DG.Tweening;
using System;
using UnityEngine;

[System.Serializable]
public class Money
{
    public TypeMoney Type;
    public float Number;
}
