// Stand-in for HorizontalScrollSnap from the Unity UI Extensions library: a paged horizontal
// scroll view. Here a page change happens at once: the current page is set and the ScrollRect's
// horizontal normalized position follows it. Nothing is dragged, so _pointerDown and _lerp stay
// false unless set.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public int _currentPage;
        public bool _pointerDown;
        public bool _lerp;

        [SerializeField] private ScrollRect m_ScrollRect;

        // The ScrollRect on the same object (the snap always sits on one), found on first use.
        public ScrollRect _scroll_rect
        {
            get
            {
                if (m_ScrollRect == null)
                {
                    m_ScrollRect = GetComponent<ScrollRect>();
                }
                return m_ScrollRect;
            }
            set { m_ScrollRect = value; }
        }

        // Goes to StartingScreen.
        public void StartScreenChange()
        {
            GoToScreen(StartingScreen);
        }

        // Goes to that page, kept within 0 .. pages - 1 when the number of pages is known.
        public void GoToScreen(int screenIndex)
        {
            int pages = PageCount();
            int page = screenIndex < 0 ? 0 : screenIndex;
            if (pages > 0 && page > pages - 1)
            {
                page = pages - 1;
            }
            _currentPage = page;
            _lerp = false;
            ScrollRect scrollRect = _scroll_rect;
            if (scrollRect != null)
            {
                scrollRect.velocity = Vector2.zero;
                scrollRect.horizontalNormalizedPosition = pages > 1 ? (float)page / (pages - 1) : 0f;
            }
        }

        // One page per child of the ScrollRect's content; 0 when there is no content.
        private int PageCount()
        {
            ScrollRect scrollRect = _scroll_rect;
            if (scrollRect == null || scrollRect.content == null)
            {
                return 0;
            }
            return scrollRect.content.childCount;
        }
    }
}
