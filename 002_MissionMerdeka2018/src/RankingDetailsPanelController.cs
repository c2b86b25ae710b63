/*
 * Shows one player's ranking entry (name, score and rank), with a share button that stays hidden
 * until details are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingDetailsPanelController : UIViewController
{
    public Text textName;
    public Text textScore;
    public Text textRank;
    public Button buttonShare;

    public ScoreInfo scoreInfo
    {
        get;
        private set;
    }

    protected override void Awake()
    {
        base.Awake();

        textName.text = string.Empty;
        textScore.text = string.Empty;
        textRank.text = string.Empty;

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the entry and formats the rank, so rank 3 shows as "No. 3"; the share button appears
    /// only once details exist.
    /// </summary>
    public void UpdateDetails(ScoreInfo scoreInfo)
    {
        this.scoreInfo = scoreInfo;

        textName.text = scoreInfo.userName;
        textScore.text = scoreInfo.score.ToString();
        textRank.text = string.Format("No. {0}", scoreInfo.rank);

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(true);
        }
    }

    public void Share()
    {
    }
}
