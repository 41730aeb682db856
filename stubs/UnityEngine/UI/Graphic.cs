// Stand-in for Unity UI (UnityEngine.UI.Graphic, MaskableGraphic): a colour and the RectTransform it draws in.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
