/*
 * Shows a tutorial image picked by name and the current language.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialPanelController : UIViewController
{
    #region private editor properties
    private const string TutorialImageDirectoryInResources = "Tutorials";
    #endregion

    #region public editor properties
    public Image imageTutorial;
    #endregion

    #region public methods
    public void Show(string tutorialName)
    {
        imageTutorial.sprite = LoadTutorialImage(tutorialName);
        Show();
    }
    #endregion

    #region private methods
    private Sprite LoadTutorialImage(string tutorialName)
    {
        // Builds Tutorials/<language>/<name> under a Resources folder; Resources.Load returns null
        // when nothing is found there, which clears the image.
        string path = string.Format("{0}/{1}/{2}", TutorialImageDirectoryInResources, LocalizationManager.currentLanguage, tutorialName);
        return Resources.Load<Sprite>(path);
    }
    #endregion
}
