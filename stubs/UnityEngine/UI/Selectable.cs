// Stand-in for Unity UI (UnityEngine.UI.Selectable): the interactable flag and the target image.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        // The Image on the same object, as the editor assigns it when the component is added.
        public Image image => GetComponent<Image>();

        // Like Unity: false when the flag is off or an enclosing CanvasGroup is not interactable.
        public bool IsInteractable()
        {
            return interactable && UiVisibility.GroupsAllow(gameObject, group => group.interactable);
        }
    }
}
