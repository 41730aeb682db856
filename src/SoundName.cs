using System;
using UnityEngine;

/// <summary>
/// The name of a sound, as set on a component; it converts to the string SoundController plays.
/// </summary>
[Serializable]
public struct SoundName
{
    [SerializeField]
    private string name;

    public static implicit operator SoundName(string name)
    {
        return new SoundName { name = name };
    }

    public static implicit operator string(SoundName soundName)
    {
        return soundName.name;
    }
}
