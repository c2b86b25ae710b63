/*
 * Tool panel drawn with IMGUI that has two buttons. Submit registers each achievement with the
 * Graph API app achievements endpoint by posting a page URL built for its id. Fetch downloads the
 * app's registered achievements, copies each returned id into the AchievementData whose name
 * equals the title, and saves the list back to the XML file. Both buttons reload the data list
 * first and send the accessToken field.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class FacebookAchievementsAPIPanel : MonoBehaviour
{
    public static string AchievementHost = "http://achievements.example";
    public static string GraphHost = "https://graph.facebook.com";
    /// <summary>
    /// The format fills achievement_{0} with the achievement id, placed after AchievementHost.
    /// </summary>
    private static string AchievementUrlFormat { get { return AchievementHost + "/achievements/achievement_{0}.html"; } }

    public string accessToken;

    void OnGUI()
    {
        // GUILayout.Button returns true only for the click, so each click starts one coroutine. A
        // second click starts another that runs alongside the first.
        if (GUILayout.Button("Submit"))
        {
            StartCoroutine(SubmitFacebookAchievements());
        }
        if (GUILayout.Button("Fetch"))
        {
            StartCoroutine(FetchFacebookAchievements());
        }
    }

    IEnumerator SubmitFacebookAchievements()
    {
        // Reloading replaces AchievementManager's static list, so the ids come from the current
        // XML asset.
        AchievementManager.LoadAchievementDataList();
        var dataList = AchievementManager.achievementDataList;
        foreach (var data in dataList)
        {
            Debug.Log("Submit: " + data.id);
            string achievementUrl = string.Format(AchievementUrlFormat, data.id);
            string url = string.Format(GraphHost + "/v2.8/{0}/achievements", Facebook.Unity.Settings.FacebookSettings.AppId);
            Debug.Log(achievementUrl);
            WWWForm form = new WWWForm();
            form.AddField("access_token", accessToken);
            form.AddField("achievement", achievementUrl);
            // Each yield waits for this request to finish before the next achievement is posted,
            // so submissions go one at a time.
            using (WWW www = new WWW(url, form))
            {
                yield return www;
                // A failed request is logged and the loop goes on with the next achievement.
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning(www.error);
                }
                else
                {
                    Debug.Log(www.text);
                }
            }
        }

        Debug.Log("Submission finished.");
    }

    IEnumerator FetchFacebookAchievements()
    {
        AchievementManager.LoadAchievementDataList();
        var dataList = AchievementManager.achievementDataList;

        // Only one response is read, so at most 100 entries are matched.
        string url = string.Format(GraphHost + "/v2.8/{0}/achievements?limit=100&access_token={1}", Facebook.Unity.Settings.FacebookSettings.AppId, accessToken);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning(www.error);
            }
            else
            {
                Debug.Log(www.text);
                // MiniJSON yields dictionaries and lists of object, which is why each level is
                // cast before indexing.
                var deserializedJson = MiniJSON.Json.Deserialize(www.text);
                var json = deserializedJson as System.Collections.Generic.Dictionary<string, object>;
                var array = json["data"] as System.Collections.Generic.List<object>;
                foreach (var item in array)
                {
                    var dict = item as System.Collections.Generic.Dictionary<string, object>;
                    string title = dict["title"].ToString();
                    string fbId = dict["id"].ToString();
                    // The first definition whose name exactly equals the title takes the id.
                    // Titles with no match are ignored, and definitions with no matching title
                    // keep their earlier facebookId.
                    foreach (var data in dataList)
                    {
                        if (data.name == title)
                        {
                            data.facebookId = fbId;
                            break;
                        }
                    }
                }
            }
        }
        // This runs after a failed request too, in which case it writes back the reloaded list
        // unchanged.
        AchievementManager.SaveAchievementDataList();
    }
}
