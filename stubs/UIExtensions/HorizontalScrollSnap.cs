// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions.HorizontalScrollSnap): the current page as plain state; nothing scrolls.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        // True while the pages move; they never do here.
        public bool _moveStarted;

        public int CurrentPage { get; private set; }

        public void GoToScreen(int screenIndex)
        {
            CurrentPage = screenIndex;
        }
    }
}
