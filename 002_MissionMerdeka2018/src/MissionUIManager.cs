/*
 * Opens the assigned mission panel when ShowMissionPanel is called.
 */
using UnityEngine;

public class MissionUIManager : MonoBehaviour
{
    public MissionPanelController missionPanelController;

    public void ShowMissionPanel()
    {
        missionPanelController.Show();
    }
}
