using UnityEngine;

/// <summary>
/// Debug helper of the phone builds; it has nothing to do in the released game.
/// </summary>
public class TestOnMobileController : MonoBehaviour
{
    public void Init()
    {
    }
}
