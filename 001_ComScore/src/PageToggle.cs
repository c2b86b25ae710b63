/*
 * A toggle that stores a zero-based page index and shows it one-based on both its normal and
 * highlighted labels.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
#pragma warning disable 0618
public class PageToggle : Toggle
{
    public Text pageText;
    public Text highlightPageText;

    private int _pageIndex;
    public int pageIndex
    {
        set
        {
            _pageIndex = value;
            // Either label may be left unassigned; index 2 shows "3".
            if (pageText != null)
            {
                pageText.text = (_pageIndex + 1).ToString();
            }
            if (highlightPageText != null)
            {
                highlightPageText.text = (_pageIndex + 1).ToString();
            }
        }
        get { return _pageIndex; }
    }
}
