// Stand-in for Unity UI Extensions' UI_ScrollRectOcclusion: Init finds the ScrollRect and its items; with no renderer nothing is culled.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class UI_ScrollRectOcclusion : MonoBehaviour
    {
        private ScrollRect _scrollRect;
        private readonly List<RectTransform> items = new List<RectTransform>();

        public void Init()
        {
            _scrollRect = GetComponent<ScrollRect>();
            items.Clear();
            if (_scrollRect == null || _scrollRect.content == null) return;
            for (int i = 0; i < _scrollRect.content.childCount; i++)
            {
                RectTransform item = _scrollRect.content.GetChild(i) as RectTransform;
                if (item != null) items.Add(item);
            }
        }
    }
}
