// Stand-in for the Unity engine (UnityEngine.RectOffset): the padding values of a layout group.
namespace UnityEngine
{
    public class RectOffset
    {
        public int top { get; set; }
    }
}
