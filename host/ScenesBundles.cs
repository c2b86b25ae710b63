using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level bundles: the scenes each bundle holds, the game's level loader that the Preloading scene keeps across scenes,
/// the world bundles that the server stand-in lists in its dataset and serves, and a player's answers to the bundle
/// download panel.
/// </summary>
public static partial class Scenes
{
    /// <summary>The world bundles on the game's server: the manifest's Android id, name and title of each world's bundle.</summary>
    static readonly string[][] WorldBundles =
    {
        new[] { "3", "missionazurium", "Mission Azurium" },
        new[] { "5", "missioninferno", "Mission Inferno" },
        new[] { "7", "missionshowdown", "Mission Showdown" },
    };

    const int WorldBundleSize = 4096;

    /// <summary>
    /// The level loader of the Preloading scene (it keeps itself across scenes): its download panel prefab, which it
    /// puts in a level's UI, and its prompts.
    /// </summary>
    static void AddLevelSceneLoader()
    {
        var loader = Add<LevelSceneLoadController>("LevelSceneLoadController");
        loader.assetBundleDownloadPanelControllerPrefab = Engine.BuildAsset(() => AddAssetBundleDownloadPanel().gameObject).GetComponent<AssetBundleDownloadPanelController>();
        loader.promptManageBundleMessage = "This level's content is not available. Manage the game's content?";
        loader.promptDownloadBundleMessageFormat = "This level needs a download ({0}). Download now?";
        loader.promptDownloadNewUpdateMessageFormat = "An update of this level is available ({0}). Download now?";
    }

    /// <summary>The scenes that the built bundles hold, as the bundle build's manifest lists them: each loads only while its
    /// bundle is loaded.</summary>
    static void RegisterBundledScenes()
    {
        var manifest = DataSerializer.DeserializeXmlInResources<CustomAssetBundleManifest>("CustomAssetBundleManifest");
        foreach (AssetBundleScenesInfo bundle in manifest.assetBundleScenesInfoList) SceneManager.RegisterInBundle(bundle.bundleName, bundle.scenes);
    }

    /// <summary>The world bundles' entries of the server's dataset.</summary>
    static string WorldBundlesJson()
    {
        return string.Concat(WorldBundles.Select(b => ",{\"id\":" + b[0] + ",\"name\":\"" + b[1] + "\",\"version\":1,\"min_app_version\":\"1.0\",\"title\":\"" + b[2]
            + "\",\"description\":\"The levels of " + b[2] + ".\",\"whats_new\":\"\",\"size\":" + WorldBundleSize + "}"));
    }

    /// <summary>A bundle file in the engine stand-in's format (AssetBundle.Signature, then the bundle's name), <paramref name="size"/> bytes long.</summary>
    public static byte[] BundleFile(string name, int size)
    {
        return Encoding.UTF8.GetBytes((AssetBundle.Signature + "\n" + name + "\n").PadRight(size));
    }

    static void ServeWorldBundles(GameServer server)
    {
        foreach (string[] b in WorldBundles) server.Put(Route(GameServerAPI.GetAssetBunldeDownloadUrl(int.Parse(b[0]))), BundleFile(b[1], WorldBundleSize));
    }

    /// <summary>The server answers the file of bundle <paramref name="id"/> with a page that is not a bundle (as a proxy's error page).</summary>
    public static void ServeCorruptBundle(GameServer server, int id)
    {
        server.Put(Route(GameServerAPI.GetAssetBunldeDownloadUrl(id)), "<html><body>502 Bad Gateway</body></html>");
    }

    /// <summary>A player's answer to the bundle download panel when it asks: <paramref name="answer"/> Yes accepts the
    /// download, else it is declined; a completed download is closed. False when the panel asks nothing.</summary>
    public static bool AnswerDownloadPanel(MessageBoxResult answer)
    {
        AssetBundleDownloadPanelController panel = AssetBundleDownloadPanelController.instance;
        if (panel == null || panel.viewState != ViewState.Shown) return false;
        if (panel.currentState == AssetBundleDownloadPanelController.State.DownloadPrompt)
        {
            bool yes = answer == MessageBoxResult.Yes;
            Console.WriteLine("Bundles: \"" + panel.textPromptMessage.text + "\" -> " + (yes ? "Yes" : "No"));
            PressIn(panel.downloadPromptPanel, yes ? "ButtonAcceptDownload" : "ButtonDeclineDownload");
            return true;
        }
        if (panel.currentState != AssetBundleDownloadPanelController.State.DownloadCompleted) return false;
        Console.WriteLine("Bundles: downloaded " + panel.textCurrentDownloadBundle.text);
        PressIn(panel.downloadCompletedPanel, "ButtonCompleteDownload");
        return true;
    }

    /// <summary>Presses the button named <paramref name="name"/> under <paramref name="parent"/>, as a player's tap does.</summary>
    public static void PressIn(GameObject parent, string name)
    {
        parent.GetComponentsInChildren<Button>().First(b => b.name == name).onClick.Invoke();
    }
}
