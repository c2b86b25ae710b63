/*
 * Shows a star-rating prompt and decides from PlayerPrefs when it may appear again.
 * ShouldPromptRateApp stays true until a five-star rating turns it off for good, and it returns
 * true only once the stored next-prompt time has passed; Rate and Skip push that time forward. Any
 * rating is followed by a Yes/No box offering feedback by email through a mailto link.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateAppPanelController : UIViewController
{
    private const string RateAppPanelPrefabInResources = "UI/RateAppPanel";

    protected static RateAppPanelController _instance;
    public static RateAppPanelController instance
    {
        get
        {
            if (_instance == null)
            {
                // Uses a panel already in the scene if one is found; otherwise it instantiates the
                // prefab from Resources and caches it.
                _instance = GameObject.FindObjectOfType(typeof(RateAppPanelController)) as RateAppPanelController;

                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RateAppPanelPrefabInResources);
                    GameObject go = GameObject.Instantiate(prefab);
                    _instance = go.GetComponent<RateAppPanelController>();
                }
            }
            return _instance;
        }
    }

    private const string KeyShouldPromptRateApp = "ShouldPromptRateApp";
    private const string KeyNextPromptRateAppTime = "NextPromptRateAppTime";
    private const int ShowUpInterval_Default = 600;
    /// <summary>
    /// 31,536,000 seconds is 365 days, so this is 2,628,000 seconds, about 30.4 days.
    /// </summary>
    private const int ShowUpInterval_AfterFirstRate = 31536000 / 12; // 1 month

    private const int MaxStarCount = 5;

    public static bool ShouldPromptRateApp()
    {
        bool should = PlayerPrefsExtensions.Get<bool>(KeyShouldPromptRateApp, true);

        if(should)
        {
            // Has not been rated.

            // Check next prompt time
            if (!PlayerPrefs.HasKey(KeyNextPromptRateAppTime))
            {
                // With no stored time yet, the first check stores now plus 600 seconds, so a fresh
                // install is not prompted for ten minutes.
                SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_Default);
            }

            double timestamp = DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now);
            double nextPromptRateAppTime = GetNextPromptRateAppTime();
            if (timestamp < nextPromptRateAppTime)
            {
                // Shorter than next prompt time
                should = false;
            }
        }

        return should;
    }

    private static void StopPromptRateApp()
    {
        PlayerPrefsExtensions.Set(KeyShouldPromptRateApp, false);
    }   

    private static double GetNextPromptRateAppTime()
    {
        // The default applies only when the key is missing, and ShouldPromptRateApp stores a value
        // before calling this.
        double defaultTime = DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now.AddSeconds(ShowUpInterval_Default));
        return double.Parse(PlayerPrefsExtensions.Get<string>(KeyNextPromptRateAppTime, defaultTime.ToString()));
    }

    private static void SetNextPromptRateAppTimeAfterInterval(int interval)
    {
        DateTime nextTime = DateTime.Now;
        nextTime = nextTime.AddSeconds(interval);
        double timestamp = DateTimeHelper.ConvertDateTimeToUnixTimestamp(nextTime);
        SetNextPromptRateAppTime(timestamp);
    }

    private static void SetNextPromptRateAppTime(double timestamp)
    {
        PlayerPrefsExtensions.Set(KeyNextPromptRateAppTime, timestamp.ToString());
    }

    public string messageRequestFeedback;

    public Toggle[] stars = new Toggle[0];

    public int starCount {
        get { return _starCount; }
        private set
        {
            // Clamped between 1 and the number of toggles, so with fewer than five toggles the
            // count never reaches MaxStarCount.
            _starCount = Mathf.Clamp(value, 1, stars.Length);
            UpdateStarToggles();
        }
    }

    public string feedbackEmailRecipient;
    public string feedbackEmailSubject;
    public string feedbackEmailBody;

    private int _starCount = 1;

    protected override void ActivateView()
    {
        base.ActivateView();

        // Each time the view opens it starts at five stars, or at every toggle if there are fewer.
        starCount = MaxStarCount;
    }

    public void Rate()
    {
        if (starCount == MaxStarCount)
        {
            // Rated 5.
            StopPromptRateApp();
            ApplicationInfo.GoToAppStoreLink();
        }
        else
        {
            // Rated under 5.
            // Prompt again after a certain amount of days.
            SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_AfterFirstRate);
        }

        // The feedback question follows every rating, five stars included.
        MessageBox.instance.Show(messageRequestFeedback, MessageBoxButtons.YesNo, (result) => {
            if (result == MessageBoxResult.Yes)
            {
                RequestEmailFeedback();
            }
        });

        Close();
    }

    public void Skip()
    {
        // Prompt again after a certain amount of time.
        SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_Default);
        Close();
    }

    private void RequestEmailFeedback()
    {
        // The subject and body are URL-escaped for the mailto link; the recipient is inserted as
        // is.
        string uri = string.Format("mailto:{0}?subject={1}&body={2}",
            feedbackEmailRecipient,
            WWWHelper.EscapeURL(feedbackEmailSubject),
            WWWHelper.EscapeURL(feedbackEmailBody));
        Application.OpenURL(uri);
    }

    private void UpdateStarToggles()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Toggles before index starCount are on, so a count of 3 turns on indices 0 to 2.
            if(i < starCount)
            {
                stars[i].isOn = true;
            }
            else
            {
                stars[i].isOn = false;
            }
        }
    }

    public void OnStarToggleClick(Toggle star)
    {
        // A toggle not in the array gives index -1, so the count becomes 0 and is clamped to 1.
        int starIndex = Array.IndexOf<Toggle>(stars, star);
        starCount = starIndex + 1;
    }
}
