// Stand-in for Unity UI (UnityEngine.UI.Selectable): the interactable flag and the target image.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Image m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Unset, it is the Image on the same object, as the editor assigns it when the component is added.
        public Image image
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Image>(); }
            set { m_TargetGraphic = value; }
        }

        // Like Unity: false when the flag is off or an enclosing CanvasGroup is not interactable.
        public bool IsInteractable()
        {
            return m_Interactable && UiVisibility.GroupsAllow(gameObject, group => group.interactable);
        }
    }
}
