/*
 * When its Button is clicked, sends a Facebook app request containing the score shown in the
 * linked details panel.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShareScoreButton : MonoBehaviour
{
    public string messageFormat;
    public string title;
    public RankingDetailsPanelController rankingDetailsPanelController;

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        ScoreInfo scoreInfo = rankingDetailsPanelController.scoreInfo;
        if (scoreInfo == null) return;

        // The score replaces {0} in messageFormat; with no score shown, the click does nothing.
        string message = string.Format(messageFormat, scoreInfo.score);
        FB.AppRequest(message, null, null, null, null, string.Empty, title, null);
    }
}
