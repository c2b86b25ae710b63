using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashSubsequentSceneController : MonoBehaviour
{
    public SplashImageSequencePanelController panelController;

    // Use this for initialization
    void Start ()
    {
        // Select the next scene depending on whether the language has been selected before
        if (LanguageSelectionPanelController.IsLanguageSelected())
        {
            // Sets the target in Start; the panel's Play coroutine reads it only after
            // initialDelay.
            panelController.nextSceneName = "Title";
        }
        else
        {
            panelController.nextSceneName = "LanguageSelection";
        }
    }
}
