/*
 * Builds a paged grid of level buttons for one world inside a HorizontalScrollSnap.
 * GenerateLevelList destroys the previous pages and creates enough pages for levelCount items at
 * itemsPerPage each. It fills them in order with items numbered from startLevel, adds one bullet
 * per page, then scrolls to the page that holds the level to resume. A click raises
 * LevelSelectedEvent with that item's level number. The static lastSelectedLevel survives scene
 * loads and is set by LevelInfoPanelController.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections;
using System.Collections.Generic;

public class LevelListController : MonoBehaviour
{
    public static int? lastSelectedLevel;

    public LevelListItem listItemPrefab;

    public Transform listItemPagePrefab;

    public Transform listItemPageContainer;

    public Transform pageBulletPrefab;

    public Transform pageBulletContainer;

    public HorizontalScrollSnap scroller;

    public int itemsPerPage = 12;

    private List<Transform> pages;

    private List<LevelListItem> listItems;

    private List<Transform> pageBullets;

    public event Action<int> LevelSelectedEvent;

    public void GenerateLevelList(WorldLevelInfo worldLevelInfo)
    {
        // pages and listItems are created together. Items are children of the destroyed pages, so
        // their list is only cleared.
        if (pages != null && pages.Count > 0)
        {
            for (int i = 0; i < pages.Count; i++)
            {
                Destroy(pages[i].gameObject);
            }

            pages.Clear();
            listItems.Clear();
        }
        else
        {
            pages = new List<Transform>();
            listItems = new List<LevelListItem>();
        }

        // Children are removed from the scroller only when it is active; the removed objects
        // returned are not used.
        if (scroller.gameObject.activeSelf)
        {
            GameObject[] removedChildren = new GameObject[0];
            scroller.RemoveAllChildren(out removedChildren);
        }

        int levelCount = worldLevelInfo.levelCount;
        // For example, 30 levels at 12 per page gives 2.5, rounded up to 3 pages. 0 levels gives
        // no pages.
        int pageCount = Mathf.CeilToInt((float)levelCount / itemsPerPage);

        // Generate Pages
        for (int i = 0; i < pageCount; i++)
        {
            Transform pageItem = Instantiate(listItemPagePrefab);
            pages.Add(pageItem);

            pageItem.SetParent(listItemPageContainer, false);
        }

        // Create ListItems 
        for (int i = 0; i < levelCount; i++)
        {
            LevelListItem listItem = Instantiate<LevelListItem>(listItemPrefab);
            listItems.Add(listItem);

            // Integer division puts items 0 to 11 on page 0 and item 13 on page 1.
            int pageIndex = i / itemsPerPage;
            Transform page = pages[pageIndex];

            listItem.transform.SetParent(page, false);

            int level = worldLevelInfo.startLevel + i;

            listItem.Initialize(level);

            // listItem is declared inside the loop, so each lambda captures its own item.
            listItem.onClick.AddListener(() =>
            {
                OnListItemClick(listItem);
            });
        }

        GeneratePageBullets(pageCount);

        // The scroller is switched on before UpdateLayout so that the layout sees the new pages.
        scroller.gameObject.SetActive(true);
        scroller.UpdateLayout();

        // Scroll to Last Selected Level
        int startLevel = worldLevelInfo.startLevel;

        // With a remembered level: if it is this world's last level, stay on it. Otherwise move to
        // the next level unless that one is already completed. For example, with 5 remembered and
        // 6 not completed, the start is 6.
        if (lastSelectedLevel.HasValue)
        {
            bool isLastLevelSelected = lastSelectedLevel.Value == worldLevelInfo.lastLevel;

            if (isLastLevelSelected)
            {
                startLevel = lastSelectedLevel.Value;
            }
            else
            {
                int nextLevel = lastSelectedLevel.Value + 1;

                bool isNextLevelCompleted = GameDataManager.gameData.IsLevelCompleted(nextLevel);

                startLevel = !isNextLevelCompleted ? nextLevel : lastSelectedLevel.Value;
            }
        }
        else
        {
            // With nothing remembered, resume after the last completed level in this world, unless
            // that is the world's last level.
            LevelRecord lastCompletedLevelRecord = GameDataManager.gameData.GetLastCompletedLevelRecord(worldLevelInfo.world);

            if (lastCompletedLevelRecord != null && lastCompletedLevelRecord.level < worldLevelInfo.lastLevel)
            {
                startLevel = lastCompletedLevelRecord.level + 1;
            }
        }

        WorldLevel subLevel = LevelInfoManager.GetWorldLevel(startLevel);

        int xPosition = subLevel.subLevel;
        // subLevel counts from 1 within the world, so sub-level 13 with 12 per page gives
        // (13-1)/12 = 1, the second page.
        int targetPageIndex = (xPosition - 1) / itemsPerPage;

        // A remembered level from another world could point past this world's pages; the clamp
        // keeps the index within range.
        targetPageIndex = Mathf.Clamp(targetPageIndex, 0, pageCount - 1);

        StartCoroutine(DelayGoToPage(targetPageIndex));
    }

    /// <summary>
    /// Needs GenerateLevelList to have run first, since listItems is created there.
    /// </summary>
    public void RefreshListItemsDownloadState()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].UpdateDownloadState();
        }
    }

    private void GeneratePageBullets(int pageCount)
    {
        // Old bullets are destroyed and the list reused, in the same way as the pages above.
        if (pageBullets != null && pageBullets.Count > 0)
        {
            for (int i = 0; i < pageBullets.Count; i++)
            {
                Destroy(pageBullets[i].gameObject);
            }

            pageBullets.Clear();
        }
        else
        {
            pageBullets = new List<Transform>();
        }

        for (int i = 0; i < pageCount; i++)
        {
            Transform pageBullet = Instantiate(pageBulletPrefab);
            pageBullets.Add(pageBullet);

            pageBullet.SetParent(pageBulletContainer, false);
        }
    }

    private IEnumerator DelayGoToPage(int pageIndex)
    {
        // The page jump waits for the next fixed update, after the layout update made in
        // GenerateLevelList.
        yield return new WaitForFixedUpdate();

        scroller.GoToScreen(pageIndex);
    }

    private void OnListItemClick(LevelListItem listItem)
    {
        if (LevelSelectedEvent != null)
        {
            LevelSelectedEvent(listItem.level);
        }
    }
}
