// Stand-in for the Unity engine (UnityEngine.Rect): a 2D rectangle's size.
namespace UnityEngine
{
    public struct Rect
    {
        public Vector2 size { get; set; }
    }
}
