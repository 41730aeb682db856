using UnityEngine;

/// <summary>
/// Pool of the small decorative rockets. Nothing in the game draws rockets from it, so Init has
/// nothing to prepare.
/// </summary>
public class SmallRocketObjectsPool : MonoBehaviour
{
    public void Init()
    {
    }
}
