/// <summary>
/// The platform names the game uses for its server routes and bundle ids.
/// </summary>
public static class MobilePlatform
{
    public const string Android = "Android";
    public const string IOS = "IOS";
    public const string WP8 = "WP8";
}
