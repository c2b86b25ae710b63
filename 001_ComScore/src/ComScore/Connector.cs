namespace ComScore
{
    /// <summary>
    /// Identifies this Unity connector; Analytics.Start sends both values as persistent labels.
    /// </summary>
    public static class Connector
    {
        public const string Version = "1.0.0";
        public const string PlatformName = "unity";
    }
}
