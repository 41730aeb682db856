// Stand-in for the Unity event system (UnityEngine.EventSystems.PointerEventData): the pointer's screen position and its last movement.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }
}
