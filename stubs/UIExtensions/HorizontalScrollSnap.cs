// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions.HorizontalScrollSnap): pages a screen wide side by side, the
// children of its first child; GoToScreen shows a page at once (nothing glides) and a horizontal swipe turns one page.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        // True while the pages move; they never do here.
        public bool _moveStarted;

        private float dragStartX;

        public int CurrentPage { get; private set; }

        public void GoToScreen(int screenIndex)
        {
            CurrentPage = screenIndex;
            transform.GetChild(0).localPosition = new Vector3(-screenIndex * Screen.width, 0, 0);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragStartX = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        // A swipe to the left shows the next page, to the right the previous one.
        public void OnEndDrag(PointerEventData eventData)
        {
            float distance = eventData.position.x - dragStartX;
            int page = CurrentPage + (distance < 0 ? 1 : -1);
            if (distance != 0 && page >= 0 && page < transform.GetChild(0).childCount)
                GoToScreen(page);
        }
    }
}
