// Stand-in for Unity UI (UnityEngine.UI.Text): the label string; start/ prints it when visible.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }
}
