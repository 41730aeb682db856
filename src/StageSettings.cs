/*
 * Holds an inspector-set array of Stage entries and exposes it read-only.
 */
using UnityEngine;

public class StageSettings : MonoBehaviour {

    [SerializeField] Stage[] stage;
    /// <summary>
    /// Returns the array itself, so callers can still change its elements.
    /// </summary>
    public Stage[] Stage {
        get {
            return stage;
        }
    }

}

/// <summary>
/// Serializable per-stage data: visibility, a localization key, a color and a frequency, each with
/// a getter.
/// </summary>
[System.Serializable]
public class Stage {
    
    [SerializeField] bool visible;
    public bool Visible {
        get {
            return visible;
        }
    }
    [SerializeField] string localizedKey;
    public string LocalizedKey {
        get {
            return localizedKey;
        }
    }
    /// <summary>
    /// Has no getter, so only the inspector sees it.
    /// </summary>
    [SerializeField] string Name = "name";
    [SerializeField] Color color;
    public Color Color {
        get {
            return color;
        }
    }
    [SerializeField] float frequency;
    public float Frequency {
        get {
            return frequency;
        }
    }
}
