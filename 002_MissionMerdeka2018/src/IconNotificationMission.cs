/*
 * At Start, shows the mission badge when the saved game data reports a completed mission; it is
 * not re-checked afterwards.
 */
using UnityEngine;

public class IconNotificationMission : MonoBehaviour
{
    public GameObject icon;

    private void Start()
    {
        bool hasNewMission = false;

        if (GameDataManager.gameData.HasCompletedMission())
        {
            hasNewMission = true;
        }

        icon.SetActive(hasNewMission);
    }
}
