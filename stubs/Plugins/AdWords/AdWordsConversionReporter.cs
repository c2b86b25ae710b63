// Stand-in for Google's AdWords conversion-tracking plug-in (AdWordsConversionReporter): records what it is given, reports nothing.
public static class AdWordsConversionReporter
{
    public static int InitCount;
    public static string AndroidConversionId;
    public static bool AndroidRepeatable;
    public static string IOSConversionId;
    public static string IOSLabel;
    public static string IOSValue;

    public static void Init(string androidConversionId, bool androidRepeatable, string iosConversionId, string iosLabel, string iosValue)
    {
        InitCount++;
        AndroidConversionId = androidConversionId;
        AndroidRepeatable = androidRepeatable;
        IOSConversionId = iosConversionId;
        IOSLabel = iosLabel;
        IOSValue = iosValue;
    }
}
