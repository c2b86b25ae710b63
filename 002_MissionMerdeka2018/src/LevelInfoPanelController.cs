/*
 * Level briefing panel. Show(level) remembers the level, fills in its sub-level number and
 * briefing, and opens the view, which scrolls the briefing back to the top. StartLevel loads the
 * scene for the remembered or given level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelInfoPanelController : UIViewController
{
    public Text textLevel;

    public Text textBriefing;

    public ScrollRect briefingPanelScroller;

    private int selectedLevel;

    public void Show(int level)
    {
        selectedLevel = level;

        WorldLevel worldLevel = LevelInfoManager.GetWorldLevel(selectedLevel);
        textLevel.text = worldLevel.subLevel.ToString();

        LevelInfo levelInfo = LevelInfoManager.LoadLevelInfo(level);

        // Without level info the briefing keeps whatever text it showed before.
        if (levelInfo != null)
        {
            textBriefing.text = levelInfo.briefing;
        }

        Show();
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        StartCoroutine(DelayResetScroller());
    }

    private IEnumerator DelayResetScroller()
    {
        // Waiting until the end of the frame lets the layout size the content first. A value of 1
        // is the top of the scroll range.
        yield return new WaitForEndOfFrame();

        briefingPanelScroller.verticalNormalizedPosition = 1f;
    }

    public void StartLevel(int level)
    {
        selectedLevel = level;
        StartLevel();
    }

    public void StartLevel()
    {
        // Level 1 opens the opening movie instead of its level scene and does not set
        // lastSelectedLevel.
        if (selectedLevel == 1)
        {
            GameSceneManager.GoToScene("OpeningMovie", false);
            
            return;
        }

        string levelSceneName = LevelInfoManager.GetLevelSceneName(selectedLevel);

        GameSceneManager.GoToScene(levelSceneName, false);

        // LevelListController reads this static value when it next builds a list, to choose the
        // page to show.
        LevelListController.lastSelectedLevel = selectedLevel;
    }
}
