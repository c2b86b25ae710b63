using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PagingPanelController : ViewController
{
    public event Action<int> PageChangedEvent;

    public int pageTotal;
    public int previousPageIndex { private set; get; }
    public int currentPageIndex { private set; get; }
    public PageToggle pageTogglePrefab;
    public ToggleGroup pageToggleGroup;
    private List<PageToggle> pageToggles = new List<PageToggle>();

    public void Initialize(int pageTotal)
    {
        this.pageTotal = pageTotal;
        // Resets to the first page without raising PageChangedEvent.
        previousPageIndex = 0;
        currentPageIndex = 0;
        GeneratePageToggles();
    }

    private void GeneratePageToggles()
    {
        // Clear out previous page toggles. We do all this just in case we're
        // calling Initialize() more than once.
        foreach (PageToggle toggle in pageToggles)
        {
            // Destroy is deferred, so detaching first keeps the old toggles out of the group's
            // children this frame.
            toggle.transform.parent = null;
            Destroy(toggle.gameObject);
        }
        pageToggles.Clear();
        // Instantiate one page toggle object for each page.
        for (int index = 0; index < pageTotal; index++)
        {
            var newToggle = Instantiate(pageTogglePrefab);
            newToggle.transform.SetParent(pageToggleGroup.transform, false);
            pageToggles.Add(newToggle);
            newToggle.pageIndex = index;
            newToggle.group = pageToggleGroup;
            // Initialize the state of the toggle
            newToggle.isOn = index == currentPageIndex;
        }
        // Associate a callback with each page toggle.
        for (int index = 0; index < pageToggles.Count; index++)
        {
            PageToggle toggle = pageToggles[index];
            // The per-iteration local gives each lambda its own toggle; the bool is ignored
            // because the handler rereads isOn.
            toggle.onValueChanged.AddListener(clickedOn => { OnPageToggleValueChanged(toggle); });
        }
    }

    public void GoToPreviousPage()
    {
        GoToPage(currentPageIndex - 1);
    }

    public void GoToNextPage()
    {
        GoToPage(currentPageIndex + 1);
    }

    public void GoToPage(int pageIndex)
    {
        // Ignore out of bounds pages.
        if (pageIndex < 0 || pageIndex >= pageTotal)
        {
            return;
        }
        // Ignore requests to go to the page we're already on.
        if (pageIndex == currentPageIndex)
        {
            return;
        }
        // Update the current and the previous page.
        previousPageIndex = currentPageIndex;
        // Must be updated before isOn is set: that fires OnPageToggleValueChanged, which re-enters
        // here and stops at the equality check.
        currentPageIndex = pageIndex;
        // Update the page toggle UI.
        pageToggles[currentPageIndex].isOn = true;
        // Notify listeners of the page change.
        RaisePageChangedEvent();
    }

    public void OnPageToggleValueChanged(PageToggle sender)
    {
        // The group also turns the old toggle off; only the one turning on moves the page.
        if (!sender.isOn)
        {
            return;
        }
        GoToPage(sender.pageIndex);
    }

    ///////////////////////////////////////////////////////////////////////////

    private void RaisePageChangedEvent()
    {
        if (PageChangedEvent != null)
        {
            PageChangedEvent(currentPageIndex);
        }
    }
}
