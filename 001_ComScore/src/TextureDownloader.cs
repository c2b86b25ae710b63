/*
 * Fetches textures for renderers as coroutines. It looks first in a name-keyed in-memory cache,
 * then downloads from the web once per name, then falls back to a copy saved under the persistent
 * data path. Results go into a bounded cache that evicts its oldest entry. A texture is destroyed
 * on eviction or replacement only when no tracked renderer's material still shows it.
 * StartDownloadTexture starts DownloadingTexture, which relies on DataDownloadTask for network and
 * disk work and passes the final error, or null, to the caller's delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TextureDownloader : MonoBehaviour
{
    /// <summary>
    /// Upper bound on cachedTextures; when the count reaches it, CacheTexture drops index 0, the
    /// earliest added, before adding.
    /// </summary>
    public int cacheSize = 10;
    /// <summary>
    /// Kept in insertion order, so index 0 is the oldest; lookup is a linear search by
    /// Texture2D.name.
    /// </summary>
    private List<Texture2D> cachedTextures = new List<Texture2D>();
    /// <summary>
    /// Names that downloaded without error in this session; a later miss for such a name reads the
    /// saved file instead of the web.
    /// </summary>
    private List<string> downloadedTextureNames = new List<string>();
    /// <summary>
    /// Every renderer that has received a texture here; IsTextureUnused scans it to decide whether
    /// a texture may be destroyed.
    /// </summary>
    private List<Renderer> textureAssignRenderer = new List<Renderer>();
    private List<DataDownloadTask> runningDownloadTasks = new List<DataDownloadTask>();

    public delegate void DownloadResultDelegate(string error);

    public void StartDownloadTexture(Renderer renderer, string downloadUrl, string relativeDirectoryAtPersistentDataPath,
                                     string fileName, string textureName, int textureWidth, int textureHeight,
                                     DownloadResultDelegate downloadCompletedAction)
    {
        StartCoroutine(DownloadingTexture(renderer, downloadUrl, relativeDirectoryAtPersistentDataPath,
                                          fileName, textureName, textureWidth, textureHeight, downloadCompletedAction));
    }

    IEnumerator DownloadingTexture(Renderer renderer, string downloadUrl, string relativeDirectoryAtPersistentDataPath,
                                   string fileName, string textureName, int textureWidth, int textureHeight,
                                   DownloadResultDelegate downloadCompletedAction)
    {
        string error = null;
        Texture2D requestedTexture = null;
        // A cache hit skips both download and disk load and goes straight to assigning the
        // texture.
        requestedTexture = GetCachedTexture(textureName);

        if (requestedTexture == null)
        {
            DataDownloadTask downLoadTask = new DataDownloadTask();
            runningDownloadTasks.Add(downLoadTask);

            // The web is tried only for a name not yet downloaded, and only when the device
            // reports some reachability; otherwise the saved file is read directly.
            bool needToDownloadFromWeb = !downloadedTextureNames.Contains(textureName) && IsInternetConnectionAvailable();

            if (needToDownloadFromWeb) // First time to try to load texture from web
            {
                yield return StartCoroutine(downLoadTask.DownloadAndSaveData(
                                            downloadUrl, relativeDirectoryAtPersistentDataPath, fileName,
                                            DataDownloadTask.DataType.Texture));

                if (downLoadTask.error == null)
                {
                    downloadedTextureNames.Add(textureName);
                }
            }

            // Falls back to the saved copy when the web was skipped or the download left no
            // texture, so a file saved earlier can still be used offline.
            if (!needToDownloadFromWeb || downLoadTask.texture == null) // Try to use the saved texture
            {
                yield return StartCoroutine(downLoadTask.LoadSavedData(
                                            relativeDirectoryAtPersistentDataPath, fileName,
                                            DataDownloadTask.DataType.Texture, textureWidth, textureHeight));
            }
                
            // The task's error is reported only when no texture was obtained; a usable texture
            // clears any error left by the first attempt.
            error = downLoadTask.error;

            if (downLoadTask.texture != null)
            {
                error = null;
                requestedTexture = downLoadTask.texture;
                // Naming the texture with textureName is what lets GetCachedTexture find it on
                // later requests.
                requestedTexture.name = textureName;
                CacheTexture(requestedTexture);
                runningDownloadTasks.Remove(downLoadTask);
            }
        } 
        else 
        {
            Debug.Log("Found the cache of " + textureName);
        }

        // after decoded the texture
        // need to change the texture on the renderer / material
        if (requestedTexture != null) 
            
        {

            // Reading renderer.material gives this renderer its own material instance, so
            // replacing mainTexture affects only this renderer.
            Texture2D oldTexture = renderer.material.mainTexture as Texture2D;

            renderer.material.mainTexture = requestedTexture;

            // The previous texture is destroyed only if the cache does not hold it and no tracked
            // renderer still displays it; cached textures are left for eviction to handle.
            if (oldTexture != null && !cachedTextures.Contains(oldTexture) && IsTextureUnused(oldTexture))
            {
                // Unload the texture that is not cached
                Destroy(oldTexture);
            }

            // Registering the renderer lets later IsTextureUnused checks see which texture it
            // shows.
            if (!textureAssignRenderer.Contains(renderer))
            {
                textureAssignRenderer.Add(renderer);
            }
        }

    	// Reached at the end of every path, with a null error after a cache hit or a successful
    	// load.
    	if (downloadCompletedAction != null)
        {
			downloadCompletedAction(error);
        }
	}

    public void StopAllDownloads()
    {
        // Stops every coroutine on this component, so the completion delegates of pending requests
        // are never invoked.
        StopAllCoroutines();
        runningDownloadTasks.Clear();
    }

    /// <summary>
    /// Add the texture in caches
    /// Remove the oldest texture in caches if reach the cache limit
    /// </summary>
    /// <param name="texture"></param>
    private void CacheTexture(Texture2D texture)
    {
        // With cacheSize 3 and A, B, C cached, adding D removes A, destroys A if no tracked
        // renderer shows it, and leaves B, C, D.
        if (cachedTextures.Count >= cacheSize)
        {
            Texture2D tex = cachedTextures[0];
            cachedTextures.RemoveAt(0);

            if (IsTextureUnused(tex))
            {
                Destroy(tex);
            }
        }

        if (cachedTextures.Count < cacheSize && !cachedTextures.Contains(texture))
        {
            // A second texture with the same name is refused with an error log, which keeps names
            // unique so GetCachedTexture has at most one match.
            bool sameTexInCached = GetCachedTexture(texture.name) != null;

            if (sameTexInCached)
            {
                Debug.LogError("The cache already contains a texture named " + texture.name);
            }
            else
            {
                cachedTextures.Add(texture);
            }

        }
        Debug.Log("Cached textures count: " + cachedTextures.Count);
    }

    /// <summary>
    /// Get cached texture by name
    /// </summary>
    /// <param name="textureName"></param>
    /// <returns></returns>
    private Texture2D GetCachedTexture(string textureName)
    {
        foreach (Texture2D texture in cachedTextures)
        {
            if (texture.name == textureName)
            {
                return texture;
            }
        }

        return null;
    }

    private bool IsTextureUnused(Texture2D texture)
    {
        foreach (var renderer in textureAssignRenderer)
        {
            // Destroyed renderers compare equal to null in Unity and are skipped; any live tracked
            // renderer showing the texture makes it in use.
            if (renderer != null && renderer.material.mainTexture == texture)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true if the Application has either Mobile Data or WiFi connectivity to the Internet, otherwise returns false.
    /// </summary>
    /// <returns>If internet connection is available</returns>
    private bool IsInternetConnectionAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
