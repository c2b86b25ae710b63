// Stand-in for Unity UI Extensions' HorizontalScrollSnap: pages are the children of the ScrollRect's content; the current page sets the horizontal scroll position.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen = 0;

        protected ScrollRect _scroll_rect;
        protected Transform _screensContainer;
        protected int _screens;

        public int CurrentPage { get; private set; }

        void Start()
        {
            UpdateLayout();
            GoToScreen(StartingScreen);
        }

        void Init()
        {
            if (_screensContainer != null) return;
            _scroll_rect = GetComponent<ScrollRect>();
            _screensContainer = _scroll_rect != null && _scroll_rect.content != null ? _scroll_rect.content : transform;
        }

        /// <summary>Detaches every page from the container and returns them; the snap goes back to page 0.</summary>
        public void RemoveAllChildren(out GameObject[] ChildrenRemoved)
        {
            Init();
            int count = _screensContainer.childCount;
            ChildrenRemoved = new GameObject[count];
            for (int i = count - 1; i >= 0; i--)
            {
                ChildrenRemoved[i] = _screensContainer.GetChild(i).gameObject;
                ChildrenRemoved[i].transform.SetParent(null);
            }
            _screens = 0;
            CurrentPage = 0;
            ApplyScrollPosition();
        }

        /// <summary>Recounts the pages after children were added or removed.</summary>
        public void UpdateLayout()
        {
            Init();
            _screens = _screensContainer.childCount;
            CurrentPage = Mathf.Clamp(CurrentPage, 0, Mathf.Max(0, _screens - 1));
            ApplyScrollPosition();
        }

        /// <summary>Moves to page <paramref name="screenIndex"/>; an index outside the pages is ignored.</summary>
        public void GoToScreen(int screenIndex)
        {
            Init();
            _screens = _screensContainer.childCount;
            if (screenIndex < 0 || screenIndex >= _screens) return;
            CurrentPage = screenIndex;
            ApplyScrollPosition();
        }

        void ApplyScrollPosition()
        {
            if (_scroll_rect != null)
                _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)CurrentPage / (_screens - 1) : 0f;
        }
    }
}
