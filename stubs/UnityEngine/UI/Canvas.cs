// Stand-in for the Unity engine (UnityEngine.Canvas): sorting values only; nothing is rendered.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }

        public static void ForceUpdateCanvases()
        {
        }
    }
}
