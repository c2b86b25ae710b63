using System;
using UnityEngine;

/// <summary>
/// WWW Helper class
/// Do some works for WWW
/// such as Parsing Header responses, etc.
/// </summary>
public static class WWWHelper
{
    /// <summary>
    /// Trying to detect invalid texture caused by "Unhandled exceptions in unityplayerd.so. This can break unity builds without try..catch on platform code."
    /// on Android devices.
    /// See https://issuetracker.unity3d.com/issues/www-dot-texture-returns-an-empty-texture-2-by-2-with-settings-wrong-when-www-is-called-off-the-main-thread-on-android
    /// </summary>
    /// <param name="texture"></param>
    /// <returns></returns>
	public static bool IsInvalidTexture(Texture2D texture)
    {
        // Same 8x8 rule as TextureUtility.IsInvalidWWWTexture.
        return texture == null || (texture.width == 8 && texture.height == 8);
    }

    /// <summary>
    /// Get the proper format of url escaped
    /// See http://answers.unity3d.com/questions/555683/have-to-manually-escape-my-url-string-with-www.html</br>
    /// See https://issuetracker.unity3d.com/issues/file-dot-path-dot-combine-is-broken-for-non-ascii-chars
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
