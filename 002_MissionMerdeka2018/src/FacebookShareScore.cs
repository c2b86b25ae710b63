/*
 * Shares a score and level to Facebook in one of two ways. With useFacebookSdkFeedShare set, it
 * uses the SDK's feed share; otherwise it opens a feed dialog URL in the browser. Caption and
 * Description are format strings in which {0} receives the score and {1} the level.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookShareScore : MonoBehaviour
{
    public string AppID;

    public string Link;

    public string Picture;

    public string Name;
    public string Caption;
    public string Description;

    public bool useFacebookSdkFeedShare = false;

    private string GetFormattedCaption(int score, int level)
    {
        return string.Format(Caption, score, level);
    }
    private string GetFormattedDescription(int score, int level)
    {
        return string.Format(Description, score, level);
    }

    public void ShareScoreOnFB(int score, int level)
    {
        if (useFacebookSdkFeedShare)
        {
            if (FB.IsInitialized)
            {
                // When the SDK is not initialized nothing is shared, and the method still returns
                // without using the URL path.
                FB.FeedShare(
                    string.Empty,
                    new System.Uri(Link),
                    Name,
                    GetFormattedCaption(score, level),
                    GetFormattedDescription(score, level),
                    new System.Uri(Picture),
                    string.Empty
                );
            }
            return;
        }
        // Name, caption and description pass through ReplaceSpace; AppID, Link and Picture are
        // appended unchanged.
        string destination = "https://www.facebook.com/dialog/feed?app_id=" + AppID + "&link=" + Link + "&picture=" + Picture + "&name=" + ReplaceSpace(Name) + "&caption=" + ReplaceSpace(GetFormattedCaption(score, level)) + "&description=" + ReplaceSpace(GetFormattedDescription(score, level)) + "&redirect_uri=https://facebook.com/";
        Application.OpenURL(destination);
    }

    private string ReplaceSpace(string val)
    {
        // Encodes spaces only, as %20.
        return val.Replace(" ", "%20");
    }
}
