// Stand-in for the Unity engine (UnityEngine.Light): a colour only.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
