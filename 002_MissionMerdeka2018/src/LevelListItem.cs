/*
 * Button that shows one level's sub-level number, stars, lock and download markers. Initialize
 * finds the level's place in its world and its saved records. The first sub-level of a world, or a
 * level whose previous level has a record, is unlocked and shows its earned stars. Any other level
 * is locked. The property setters keep the indicator objects in step with each flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : Button
{
    public Text textLevel;

    public GameObject selectionIndicator;

    public GameObject lockIndicator;

    public GameObject iconDownload;

    public Image[] stars;

    public Sprite starSprite_Filled;
    public Sprite starSprite_Empty;

    public int level { get; private set; }

    public WorldLevel worldLevel { get; private set; }

    private bool _isSelected = false;

    public bool isSelected
    {
        get
        {
            return _isSelected;
        }

        set
        {
            _isSelected = value;

            selectionIndicator.SetActive(_isSelected);
        }
    }

    private bool _isLocked = false;

    public bool isLocked
    {
        get
        {
            return _isLocked;
        }

        set
        {
            _isLocked = value;

            // Locking also makes the button non-interactable, and it hides the number and the
            // stars.
            interactable = !_isLocked;

            lockIndicator.SetActive(_isLocked);

            textLevel.gameObject.SetActive(!_isLocked);

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(!_isLocked);
            }
        }
    }

    private bool _shouldDownload = false;

    public bool shouldDownload
    {
        get
        {
            return _shouldDownload;
        }

        set
        {
            _shouldDownload = value;

            iconDownload.SetActive(_shouldDownload);
        }
    }

    public void Initialize(int level)
    {
        this.level = level;
        this.worldLevel = LevelInfoManager.GetWorldLevel(level);

        textLevel.text = worldLevel.subLevel.ToString();

        // A record for the previous level number unlocks this one. Sub-level 1 is exempt because
        // its previous level belongs to another world.
        LevelRecord previousLevelRecord = GameDataManager.gameData.GetLevelRecord(level - 1);
        LevelRecord currentLevelRecord = GameDataManager.gameData.GetLevelRecord(level);

        if (worldLevel.subLevel == 1 || previousLevelRecord != null)
        {
            isLocked = false;

            // An unlocked level with no record shows zero stars, so every star is empty.
            int starCount = 0;

            if (currentLevelRecord != null)
            {
                starCount = currentLevelRecord.stars;
            }

            UpdateStars(starCount);
        }
        else
        {
            isLocked = true;
        }

        UpdateDownloadState();
    }

    public void UpdateDownloadState()
    {
        // Checks the story mission scene. RefreshListItemsDownloadState calls this again to update
        // the icon.
        LevelSceneLoadInfo levelSceneLoadInfo = GameBundleManager.GetLevelSceneLoadInfo(level, LevelSceneType.StoryMission);
        shouldDownload = levelSceneLoadInfo.shouldDownloadSceneBundle;
    }

    private void UpdateStars(int starCount)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // For example, 2 stars with 3 images gives filled, filled, empty; a count above the
            // number of images fills them all.
            stars[i].sprite = (i < starCount) ? starSprite_Filled : starSprite_Empty;
        }
    }
}
