using System.IO;

public static class PathHelper
{
    /// <summary>
    /// Joins two path parts with a forward slash, the separator Unity paths use on every platform.
    /// </summary>
    public static string Combine(string path1, string path2)
    {
        return Path.Combine(path1, path2).Replace('\\', '/');
    }
}
