/*
 * Starting the game opens the cloud-sync scene when cloud sync is enabled; otherwise it goes to
 * level selection.
 */
using UnityEngine;

public class TitlePanelController : MonoBehaviour
{
    public void StartGame()
    {
        if (GameDataCloudSyncManager.enableCloudSync)
        {
            GameSceneManager.GoToScene("CloudSync", false);
        }
        else
        {
            GameSceneManager.GoToScene("LevelSelection", false);
        }
    }
}
