/*
 * Decides from its load state whether a level's scene bundle must be downloaded. The answer is
 * never when the scene is built in, always when the bundle is outdated or not loaded, and
 * otherwise whatever the downloaded bundle info says, or no download when that info is missing.
 */
using UnityEngine;

[System.Serializable]
public class LevelSceneLoadInfo {
    public LevelSceneLoadState state;

    public GameBundleInfo downloadedBundleInfo;

    public bool shouldDownloadSceneBundle {
        get {
            if (state == LevelSceneLoadState.EnabledInBuild) {
                return false;
            }
            if (state == LevelSceneLoadState.BundleOutdated ||
                state == LevelSceneLoadState.BundleNotLoaded) {
                return true;
            }

            if (downloadedBundleInfo != null) {
                return downloadedBundleInfo.shouldDownload;
            }

            return false;
        }
    }
}
