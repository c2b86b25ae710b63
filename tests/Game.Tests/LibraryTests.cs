/*
 * Exercises library code the game uses (web downloads and requests, the data serializer, scene
 * history, paging, the repeat button and the ComScore wrappers) against a LocalServer on the
 * loopback address and the running engine. Each test resets the engine through Fresh onto a new
 * temporary data folder, and coroutines run on a TextureDownloader component used only as their
 * host. Because the server answers on a background thread, StepUntil advances the engine with
 * short sleeps until the awaited result appears. The ComScore tests read back what reached
 * ComScoreNative, which stays registered across tests, so they use a unique publisher id and pick
 * instances by a count taken before acting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ComScore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The 001_ComScore library as the game calls it: web downloads, data saving, scenes, paging, buttons, ComScore.</summary>
public class LibraryTests
{
    // A 4x2 PNG header: the engine stand-in takes the size from it.
    static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 2 };

    /// <summary>A tiny web server on 127.0.0.1: each path answers its body, any other path 404.</summary>
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// The bodies table is read from the listener thread and is not changed after construction.
        /// </summary>
        readonly Dictionary<string, byte[]> bodies = new Dictionary<string, byte[]>
        {
            { "/news.txt", Encoding.UTF8.GetBytes("Merdeka!") },
            { "/icon.png", Png },
            { "/api/ok", Encoding.UTF8.GetBytes("{\"success\":true,\"data\":{\"coins\":5}}") },
            { "/api/refused", Encoding.UTF8.GetBytes("{\"success\":false,\"data\":\"banned\"}") },
        };
        public readonly string url;

        public LocalServer()
        {
            // Binding a TcpListener to port 0 lets the system pick a free port; the probe is
            // stopped so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            // Serves requests until Stop; GetContext then throws and the loop returns.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    byte[] body;
                    // Unknown paths get 404 and no body; known paths also get a fixed
                    // Last-Modified header, which the header test reads back.
                    if (!bodies.TryGetValue(context.Request.Url.AbsolutePath, out body)) context.Response.StatusCode = 404;
                    else context.Response.Headers["Last-Modified"] = "Tue, 01 May 2018 10:00:00 GMT";
                    if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() { listener.Stop(); }
    }

    /// <summary>The engine reset with a new data folder: the library needs no save.</summary>
    static string Fresh()
    {
        // A new GUID folder per call keeps one test's files out of another's data folder.
        Scenes.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        return Application.persistentDataPath;
    }

    static void StepUntil(Func<bool> done)
    {
        // Up to 2000 steps with 2 ms sleeps, at least about 4 s of real time, so the server thread
        // can answer; the final assert fails the test on timeout.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    [Fact]
    public void DownloadsSaveTextAndTextureUnderTheDataFolder()
    {
        string dir = Fresh();
        using (var server = new LocalServer())
        {
            var downloader = new GameObject("Downloader").AddComponent<TextureDownloader>();
            var task = new DataDownloadTask();
            // The text is returned on the task and also saved under the data folder as
            // News/news.txt.
            downloader.StartCoroutine(task.DownloadAndSaveData(server.url + "news.txt", "News", "news.txt", DataDownloadTask.DataType.Text));
            StepUntil(() => task.isDone);
            Assert.Equal("Merdeka!", task.text);
            Assert.Equal("Merdeka!", File.ReadAllText(Path.Combine(dir, "News", "news.txt")));

            var renderer = new GameObject("Icon").AddComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("Unlit/Texture"));
            // The sentinel tells a callback that never ran apart from a null error, which means
            // success.
            string error = "not called";
            downloader.StartDownloadTexture(renderer, server.url + "icon.png", "Icons", "icon.png", "icon", 1, 1, e => error = e);
            StepUntil(() => error != "not called");
            Assert.Null(error);
            var texture = (Texture2D)renderer.material.mainTexture;
            // Width and height come from the served image, and the file saved under Icons holds
            // exactly the served bytes.
            Assert.Equal(new[] { 4, 2 }, new[] { texture.width, texture.height });
            Assert.Equal(Png, File.ReadAllBytes(Path.Combine(dir, "Icons", "icon.png")));
        }
    }

    /// <summary>
    /// A reply with success true passes its data JSON to the succeeded event; success false passes
    /// the data value, here a quoted JSON string, to the failed event; a 404 fails with its status
    /// text.
    /// </summary>
    [Theory]
    [InlineData("api/ok", true, "{\"coins\":5}")]
    [InlineData("api/refused", false, "\"banned\"")]
    [InlineData("missing", false, "404 Not Found")]
    public void WebRequestRaisesItsSucceededOrFailedEvent(string path, bool succeeds, string data)
    {
        Fresh();
        using (var server = new LocalServer())
        {
            var handler = new WebRequestHandler(server.url + path);
            string succeeded = null, failed = null;
            handler.RequestSucceededEvent += d => succeeded = d;
            handler.RequestFailedEvent += d => failed = d;
            new GameObject("Runner").AddComponent<TextureDownloader>().StartCoroutine(handler.Start(null));
            StepUntil(() => succeeded != null || failed != null);
            Assert.Equal(data, succeeds ? succeeded : failed);
        }
    }

    [Fact]
    public void ConnectionCheckAndLastModifiedHeaderComeFromTheServer()
    {
        Fresh();
        using (var server = new LocalServer())
        {
            var runner = new GameObject("Runner").AddComponent<TextureDownloader>();
            bool? connected = null;
            // A path the server answers reports connected, and a 404 path reports not connected.
            runner.StartCoroutine(WebUtility.CheckInternetConnection(ok => connected = ok, server.url + "news.txt"));
            StepUntil(() => connected != null);
            Assert.True(connected);
            connected = null;
            runner.StartCoroutine(WebUtility.CheckInternetConnection(ok => connected = ok, server.url + "missing"));
            StepUntil(() => connected != null);
            Assert.False(connected);

            var www = new WWW(server.url + "news.txt");
            StepUntil(() => www.isDone);
            // The Last-Modified header is compared in UTC, so the local time zone does not change
            // the result.
            Assert.Equal(new DateTime(2018, 5, 1, 10, 0, 0, DateTimeKind.Utc), www.GetLastModifiedDateTime().Value.ToUniversalTime());
        }
    }

    [Serializable]
    public class SaveSample
    {
        public string player;
        public List<int> scores;
    }

    [Fact]
    public void DataSerializerRoundTripsXmlAndBinaryThroughFilesAndBytes()
    {
        string dir = Fresh();
        var sample = new SaveSample { player = "Ali", scores = new List<int> { 3, 1, 4 } };
        string xmlPath = Path.Combine(dir, "save.xml"), binPath = Path.Combine(dir, "save.dat");
        DataSerializer.SerializeXmlToFile(sample, xmlPath);
        DataSerializer.SerializeBinaryData(sample, binPath);
        // All four routes, XML file, XML text, binary file and binary bytes, must return the same
        // name and the scores in order.
        foreach (SaveSample back in new[]
        {
            DataSerializer.DeserializeXmlFromFile<SaveSample>(xmlPath),
            DataSerializer.DeserializeXml<SaveSample>(File.ReadAllText(xmlPath)),
            (SaveSample)DataSerializer.DeserializeBinaryData(binPath),
            (SaveSample)DataSerializer.DeserializeBinaryData(DataSerializer.SerializeBinaryData(sample)),
        })
        {
            Assert.Equal("Ali", back.player);
            Assert.Equal(new[] { 3, 1, 4 }, back.scores);
        }
        // A damaged or missing save reads as nothing, so the game makes a new one.
        Assert.Null(DataSerializer.DeserializeXml<SaveSample>("<SaveSample><player>"));
        Assert.Null(DataSerializer.DeserializeBinaryData(Path.Combine(dir, "none.dat")));
    }

    [Fact]
    public void SceneHistoryGoesBackThroughTheTransition()
    {
        Fresh();
        // The scenes are built in code: LibMenu holds the GameSceneManager with an inactive
        // transition and a Back button under it, LibShop a button to LibCart, LibCart nothing.
        SceneManager.Register("LibMenu", () =>
        {
            var manager = new GameObject("GameSceneManager").AddComponent<GameSceneManager>();
            var transition = new GameObject("Transition").AddComponent<SceneTransitionController>();
            transition.transform.SetParent(manager.transform, false);
            transition.gameObject.SetActive(false);
            manager.sceneTransitionController = transition;
            var back = new GameObject("Back").AddComponent<Button>();
            back.gameObject.AddComponent<GoToPreviousSceneOnClick>();
            back.transform.SetParent(manager.transform, false);
        });
        SceneManager.Register("LibShop", () => new GameObject("ToCart").AddComponent<Button>().gameObject.AddComponent<GoToSceneOnClick>().sceneName = "LibCart");
        SceneManager.Register("LibCart", () => { });
        TestGame.Load("LibMenu");

        GameSceneManager.GoToScene("LibShop");
        // GoToScene starts the transition at once, before the scene changes.
        Assert.True(GameSceneManager.IsTransitioning());
        Assert.True(Scenes.RunUntil("LibShop", 5f));
        Scenes.Press("ToCart");
        Assert.True(Scenes.RunUntil("LibCart", 5f));
        Assert.Equal("LibShop", GameSceneManager.GetPreviousSceneName());

        // The Back button exists only under the manager built in LibMenu, yet it is pressed in
        // LibCart and LibShop, so that object carries over scene loads.
        Scenes.Press("Back");
        Assert.True(Scenes.RunUntil("LibShop", 5f));
        // Going back walks the history: from LibShop the previous scene is LibMenu, not LibCart.
        Assert.Equal("LibMenu", GameSceneManager.GetPreviousSceneName());
        Scenes.Press("Back");
        Assert.True(Scenes.RunUntil("LibMenu", 5f));
        Assert.Equal("LibMenu", GameSceneManager.GetCurrentSceneName());
        Assert.False(GameSceneManager.instance.sceneTransitionController.gameObject.activeSelf);
    }

    [Fact]
    public void PagingMovesOneToggleAndIgnoresPagesOutOfRange()
    {
        Fresh();
        var prefab = new GameObject("PageTogglePrefab").AddComponent<PageToggle>();
        prefab.pageText = new GameObject("Text").AddComponent<Text>();
        prefab.pageText.transform.SetParent(prefab.transform, false);
        var paging = new GameObject("Paging").AddComponent<PagingPanelController>();
        paging.pageTogglePrefab = prefab;
        paging.pageToggleGroup = new GameObject("Toggles").AddComponent<ToggleGroup>();
        var changes = new List<int>();
        paging.PageChangedEvent += changes.Add;
        // Initialize(3) makes three toggles under the group, labelled 1 to 3.
        paging.Initialize(3);
        PageToggle[] toggles = paging.pageToggleGroup.GetComponentsInChildren<PageToggle>();
        Assert.Equal(new[] { "1", "2", "3" }, toggles.Select(t => t.pageText.text));

        // Traced: two next pages raise 1 and 2, and the third is past the last page and ignored;
        // switching the first toggle on and the calls after it together raise only 0, leaving that
        // toggle on and 2 as the previous index.
        paging.GoToNextPage();
        paging.GoToNextPage();
        paging.GoToNextPage();
        toggles[0].isOn = true;
        paging.GoToPreviousPage();
        paging.GoToPage(0);
        Assert.Equal(new[] { 1, 2, 0 }, changes);
        Assert.Equal(new[] { true, false, false }, toggles.Select(t => t.isOn));
        Assert.Equal(2, paging.previousPageIndex);
    }

    [Fact]
    public void HoldFiresEveryFrameAndRepeatOncePerInterval()
    {
        Fresh();
        var button = new GameObject("Repeat").AddComponent<RepeatButton>();
        button.interval = 0.2f;
        int holds = 0, repeats = 0;
        button.OnHoldEvent += g => holds++;
        button.OnRepeatEvent += g => repeats++;
        var press = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
        Engine.Step(0.1f);
        button.OnPointerDown(press);
        // One second while held gives 10 hold events, one per frame, and 4 repeats at the 0.2 s
        // interval; the second after release adds none.
        Engine.Run(1f, 0.1f);
        button.OnPointerUp(press);
        Engine.Run(1f, 0.1f);
        Assert.Equal(10, holds);
        Assert.Equal(4, repeats);
    }

    /// <summary>
    /// A new id per run keeps this publisher apart from any other client configured in the same
    /// process.
    /// </summary>
    static readonly string PublisherId = "lib-" + Guid.NewGuid().ToString("N");

    static void RegisterComScore()
    {
        // Registers only while ComScoreNative.Analytics is null, so one registration serves every
        // later test.
        if (ComScoreNative.Analytics == null) ComScoreNative.Register();
    }

    [Fact]
    public void ComScoreBuildersKeepEverySetting()
    {
        RegisterComScore();
        // Each setter's value must read back from the built configuration, including the
        // persistent labels and the label order.
        var publisherBuilder = new PublisherConfigurationBuilder().PublisherId("pub-1").PublisherSecret("secret");
        publisherBuilder.Vce(false).CacheMaxMeasurements(500).LiveEndpointUrl("https://example.test/p2")
            .PersistentLabels(new Dictionary<string, string> { { "game", "Merdeka" } });
        PublisherConfiguration publisher = publisherBuilder.Build();
        Assert.Equal("pub-1", publisher.PublisherId);
        Assert.Equal("secret", publisher.PublisherSecret);
        Assert.False(publisher.isVce);
        Assert.Equal(500, publisher.CacheMaxMeasurements);
        Assert.Equal("https://example.test/p2", publisher.LiveEndpointUrl);
        Assert.Equal("Merdeka", publisher.PersistentLabels["game"]);

        var partnerBuilder = new PartnerConfigurationBuilder().PartnerId("partner-1").ExternalClientId("client-1");
        partnerBuilder.OfflineCacheMode(OfflineCacheMode.Disabled).LabelOrder(new[] { "b", "a" });
        PartnerConfiguration partner = partnerBuilder.Build();
        Assert.Equal("partner-1", partner.PartnerId);
        Assert.Equal(OfflineCacheMode.Disabled, partner.OfflineCacheMode);
        Assert.Equal(new[] { "b", "a" }, partner.LabelOrder);
    }

    [Fact]
    public void ComScoreStartsWithThePublisherAndSendsItsLabels()
    {
        RegisterComScore();
        PublisherConfiguration publisher = new PublisherConfigurationBuilder().PublisherId(PublisherId).PublisherSecret("secret").Build();
        Analytics.Configuration.AddClient(publisher);
        Analytics.Start();
        // The persistent label is set after Start and still reaches the next view event.
        Analytics.Configuration.SetPersistentLabel("screen", "Title");

        Assert.Same(publisher, Analytics.Configuration.GetPublisherConfiguration(PublisherId));
        Assert.True(ComScoreNative.Analytics.Started);
        Assert.Equal("Title", Analytics.Configuration.GetPersistentLabel("screen"));
        Analytics.NotifyViewEvent(new Dictionary<string, string> { { "level", "3" } });
        var labels = ComScoreNative.Analytics.Measurements.Last().Labels;
        // The last measurement carries the persistent label, the ns_ap_pfm label as "unity", and
        // the event's own label.
        Assert.Equal(new[] { "Title", "unity", "3" }, new[] { labels["screen"], labels["ns_ap_pfm"], labels["level"] });
    }

    [Fact]
    public void ComScoreStreamingEventsReachTheSdk()
    {
        RegisterComScore();
        // Instances is shared across tests, so the count taken first picks out the instance this
        // StreamingAnalytics creates.
        int before = ComScoreNative.Streaming.Instances.Count;
        var streaming = new StreamingAnalytics();
        streaming.CreatePlaybackSession(new Dictionary<string, string> { { "ns_st_ci", "intro" } });
        streaming.NotifyPlay(0);
        streaming.NotifyPause(1500);
        streaming.NotifyEnd(3000, new Dictionary<string, string> { { "ns_st_cl", "3000" } });
        var sdk = ComScoreNative.Streaming.Instances[before];
        // Play, pause and end reach the SDK in that order with positions 0, 1500 and 3000, along
        // with the end's labels and the session's labels.
        Assert.Equal(new[] { "notifyPlay", "notifyPause", "notifyEnd" }, sdk.Events.Select(e => e.Name));
        Assert.Equal(new long?[] { 0, 1500, 3000 }, sdk.Events.Select(e => e.Position));
        Assert.Equal("3000", sdk.Events[2].Labels["ns_st_cl"]);
        Assert.Equal("intro", sdk.Sessions.Last().Labels["ns_st_ci"]);
    }
}
