/*
 * Enumerations for the native SDK's settings and for streaming metadata. Each member has an
 * explicit integer that is the native SDK's value, so renumbering or reordering members would
 * change what the native side receives.
 */
namespace ComScore
{
    /// <summary>
    /// The integer values are the ones the native SDK uses; the wrappers cast between the two.
    /// </summary>
    public enum LogLevel
    {
        Verbose = 0,
        Debug = 1,
        Error = 2,
        None = 3
    }

    public enum LiveTransmissionMode
    {
        Standard = 0,
        Lan = 1,
        Cache = 2
    }

    public enum OfflineCacheMode
    {
        Enabled = 0,
        ManualFlush = 1,
        LanOnly = 2,
        Disabled = 3
    }

    public enum UsagePropertiesAutoUpdateMode
    {
        ForegroundOnly = 0,
        ForegroundAndBackground = 1,
        Disabled = 2
    }

    /// <summary>
    /// ContentType and AdType both end in Other, but with different values (7 and 9), so a value
    /// meant for one must not be cast through the other.
    /// </summary>
    public enum ContentType
    {
        LongFormOnDemand = 0,
        ShortFormOnDemand = 1,
        Live = 2,
        UserGeneratedLongFormOnDemand = 3,
        UserGeneratedShortFormOnDemand = 4,
        UserGeneratedLive = 5,
        Bumper = 6,
        Other = 7
    }

    public enum AdType
    {
        LinearOnDemandPreRoll = 0,
        LinearOnDemandMidRoll = 1,
        LinearOnDemandPostRoll = 2,
        LinearLive = 3,
        BrandedOnDemandPreRoll = 4,
        BrandedOnDemandMidRoll = 5,
        BrandedOnDemandPostRoll = 6,
        BrandedAsContent = 7,
        BrandedDuringLive = 8,
        Other = 9
    }
}
