using UnityEngine;

/// <summary>
/// Pool of spark effects. Nothing in the game draws sparks from it, so Init has nothing to prepare.
/// </summary>
public class SparkObjectPool : MonoBehaviour
{
    public void Init()
    {
    }
}
