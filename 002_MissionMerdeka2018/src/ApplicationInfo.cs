using UnityEngine;

public static class ApplicationInfo
{
    public static readonly bool IsDebug = false;
    public static bool IsPaidVersion { get{ return false; } }
    public static string version { get { return Application.version; } }
    
    public static string CurrentPlatform
    {
        get 
        { 
            var platform = string.Empty;
            
            #if UNITY_ANDROID
            platform = MobilePlatform.Android;
            #elif UNITY_IOS
            platform = MobilePlatform.IOS;
            #elif (UNITY_WP8 || UNITY_WP8_1)
            platform = MobilePlatform.WP8;
            #endif

            return platform;
        }
    }

    public const string GooglePlayStoreUrl = "market://details?id=com.example.game";
    public const string AppleAppStoreUrl = "https://itunes.apple.com/app/id0000000000";
    public static void GoToAppStoreLink()
    {
        string link = null;

        if (Application.platform == RuntimePlatform.Android)
        {
            link = GooglePlayStoreUrl;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            link = AppleAppStoreUrl;
        }

        Application.OpenURL(link);
    }
}
