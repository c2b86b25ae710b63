// Stand-in for the comScore Android SDK (.aar) behind the ComScore wrapper: registers its Java classes with the AndroidJavaClass stand-in.
using ComScore.Native;
using UnityEngine;

public static class ComScoreNative
{
    // The state of the SDK registered last (fresh on every Register call).
    public static JavaAnalytics Analytics { get; private set; }
    public static JavaStreamingAnalyticsClass Streaming { get; private set; }
    public static JavaVceClass Vce { get; private set; }

    public static void Register()
    {
        Analytics = new JavaAnalytics();
        Streaming = new JavaStreamingAnalyticsClass();
        Vce = new JavaVceClass();

        AndroidJavaClass.RegisterStatic("com.comscore.Analytics", Analytics);
        AndroidJavaClass.Register("com.comscore.Configuration", null);
        AndroidJavaClass.Register("com.comscore.ClientConfiguration", null);
        AndroidJavaClass.Register("com.comscore.ClientConfiguration$Builder", null);
        AndroidJavaClass.Register("com.comscore.PartnerConfiguration", null);
        AndroidJavaClass.Register("com.comscore.PartnerConfiguration$Builder", args => new JavaPartnerConfigurationBuilder());
        AndroidJavaClass.Register("com.comscore.PublisherConfiguration", null);
        AndroidJavaClass.Register("com.comscore.PublisherConfiguration$Builder", args => new JavaPublisherConfigurationBuilder());
        AndroidJavaClass.Register("com.comscore.EventInfo", args => new JavaEventInfo());
        AndroidJavaClass.RegisterStatic("com.comscore.Vce", Vce);
        AndroidJavaClass.Register("com.comscore.streaming.StreamingAnalytics", args =>
        {
            var streaming = new JavaStreamingAnalytics(args.Length > 0 ? args[0] : null);
            Streaming.Instances.Add(streaming);
            return streaming;
        });
        AndroidJavaClass.RegisterStatic("com.comscore.streaming.StreamingAnalytics", Streaming);
        AndroidJavaClass.Register("com.comscore.streaming.ReducedRequirementsStreamingAnalytics", args => new JavaReducedRequirementsStreamingAnalytics());

        // The maps the wrapper builds must be the ones these stand-ins read; UnityPlayer only unless the engine stand-in serves it.
        AndroidJavaClass.Register("java.util.HashMap", args => new JavaHashMap());
        if (!IsRegistered("com.unity3d.player.UnityPlayer")) AndroidJavaClass.RegisterStatic("com.unity3d.player.UnityPlayer", new JavaUnityPlayer());
    }

    static bool IsRegistered(string javaClassName)
    {
        try
        {
            new AndroidJavaClass(javaClassName);
            return true;
        }
        catch (AndroidJavaException)
        {
            return false;
        }
    }
}
