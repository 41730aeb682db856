/*
 * Serializable wrapper around a string key that converts implicitly to and from string, so either
 * form can be passed.
 */
using System;

[Serializable]
public class StoreGoodsKey
{
    public string Key;

    public static implicit operator StoreGoodsKey(string value)
    {
        var result = new StoreGoodsKey();
        result.Key = value;
        return result;
    }
    public static implicit operator string(StoreGoodsKey value)
    {
        return value.Key;
    }
}
