/*
 * Displays one ranking row as a Button, with name, score and rank text, a selection highlight and
 * the player's picture. Initialize stores the ScoreInfo, fills the text and colours through
 * UpdateContent, and loads the picture a second later, using the manager's cache when it holds
 * one. Rank templates colour the top three rows, and a user template outlines the current user's
 * row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankingListItem : Button
{
    public string undefinedRankString = "-";
    public Text textName;
    public Text textScore;
    public Text textRank;
    public RawImage imagePicture;
    public Texture2D picturePlaceholderTexture;
    public Image topRankGradient;
    public Image currentUserScoreOutline;
    public Image selectionHighlight;
    public ItemTemplate_Rank template_rank1;
    public ItemTemplate_Rank template_rank2;
    public ItemTemplate_Rank template_rank3;
    public ItemTemplate_Rank template_rankDefault;
    public ItemTemplate_User template_currentUser;
    public ItemTemplate_User template_userDefault;
    public CanvasGroup canvasGroup;

    /// <summary>
    /// Selecting shows the highlight and fades it from alpha 0 to 1 over 0.3 s; deselecting only
    /// hides it.
    /// </summary>
    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            selectionHighlight.gameObject.SetActive(_isSelected);
            if (_isSelected)
            {
                Color c = selectionHighlight.color;
                c.a = 0;
                selectionHighlight.color = c;

                selectionHighlight.DOFade(1, 0.3f);
            }
        }
    }

    public ScoreInfo scoreInfo { get; private set; }

    public bool belongsToCurrentUser { get; private set; }

    private bool _isSelected;

    private Texture2D pictureTexture;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Coroutines stop when the object is disabled, so re-enabling without a loaded picture
        // shows the placeholder and restarts the delayed load. During Instantiate, scoreInfo is
        // still null, so no load starts.
        if (pictureTexture == null)
        {
            imagePicture.texture = picturePlaceholderTexture;
            if (scoreInfo != null)
            {
                StartCoroutine(DelayLoadUserPicture());
            }
        }
    }

    public void Initialize(ScoreInfo scoreInfo)
    {
        this.scoreInfo = scoreInfo;

        UpdateContent();

        StartCoroutine(DelayLoadUserPicture());
    }

    public void UpdateContent()
    {
        textName.text = scoreInfo.userName;
        textScore.text = scoreInfo.score.ToString();
        // Ranks of zero or below show undefinedRankString. Ranks 1 to 3 pick their own template,
        // and every other rank, including 0, uses the default.
        textRank.text = scoreInfo.rank <= 0 ? undefinedRankString : scoreInfo.rank.ToString();

        ItemTemplate_Rank rankTemplate = template_rankDefault;
        if (scoreInfo.rank == 1)
        {
            rankTemplate = template_rank1;
        }
        else if (scoreInfo.rank == 2)
        {
            rankTemplate = template_rank2;
        }
        else if (scoreInfo.rank == 3)
        {
            rankTemplate = template_rank3;
        }
        ApplyTemplate_Rank(rankTemplate);

        // Applied after the rank template, so on the current user's row its text colour wins;
        // other rows keep the rank colours.
        belongsToCurrentUser = FacebookGameServicesManager.IsCurrentUserScore(scoreInfo);
        if (belongsToCurrentUser)
        {
            ApplyTemplate_User(belongsToCurrentUser ? template_currentUser : template_userDefault);
        }
    }

    private void ApplyTemplate_Rank(ItemTemplate_Rank template)
    {
        textName.color = template.textColor;
        textScore.color = template.textColor;
        textRank.color = template.textColor;

        topRankGradient.gameObject.SetActive(template.showTopRankGradient);
        topRankGradient.color = template.topRankGradientColor;

        // The highlight's RGB comes from here, while selection drives its alpha.
        selectionHighlight.color = template.highlightColor;
    }

    private void ApplyTemplate_User(ItemTemplate_User template)
    {
        textName.color = template.textColor;
        textScore.color = template.textColor;
        textRank.color = template.textColor;

        currentUserScoreOutline.gameObject.SetActive(template.showCurrentUserScoreOutline);
        currentUserScoreOutline.color = template.currentUserScoreOutlineColor;
    }

    private IEnumerator DelayLoadUserPicture()
    {
        // Waits one second before the lookup. If the row is disabled in the meantime, the
        // coroutine stops and OnEnable restarts it.
        yield return new WaitForSeconds(1);

        LoadUserPicture();
    }

    private void LoadUserPicture()
    {
        if (scoreInfo == null) return;

        // A cached texture is used directly; otherwise the manager loads it and calls back
        // OnPictureTextureLoaded.
        Texture2D pictureTexture = FacebookGameServicesManager.GetCachedUserPicture(scoreInfo.userId);
        if (pictureTexture != null)
        {
            this.pictureTexture = pictureTexture;
            UpdateImagePicture();
        }
        else
        {
            FacebookGameServicesManager.LoadUserPicture(scoreInfo.userId, OnPictureTextureLoaded);
        }
    }

    private void OnPictureTextureLoaded(Texture2D texture)
    {
        // A texture already held is handed to the manager to destroy before it is replaced.
        if (pictureTexture != null)
        {
            FacebookGameServicesManager.DestroyCachedPictureTexture(pictureTexture);
        }
        pictureTexture = texture;
        UpdateImagePicture();
    }

    private void UpdateImagePicture()
    {
        // The load callback can arrive after the row is destroyed; Unity then reports the RawImage
        // as null and the update is skipped.
        if (imagePicture == null) return;

        if (pictureTexture != null)
        {
            imagePicture.texture = pictureTexture;
        }
        else
        {
            imagePicture.texture = picturePlaceholderTexture;
        }
    }

    /// <summary>
    /// Per-rank colours set in the Inspector, all defaulting to white.
    /// </summary>
    [System.Serializable]
    public class ItemTemplate_Rank
    {
        public bool showTopRankGradient;
        public Color textColor = Color.white;
        public Color topRankGradientColor = Color.white;
        public Color highlightColor = Color.white;
    }

    [System.Serializable]
    public class ItemTemplate_User
    {
        public bool showCurrentUserScoreOutline;
        public Color textColor = Color.white;
        public Color currentUserScoreOutlineColor = Color.white;
    }
}
