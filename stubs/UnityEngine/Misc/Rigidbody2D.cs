// Stand-in for the Unity engine (UnityEngine.Rigidbody2D): no physics; it is only found and destroyed.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
    }
}
