// Stand-in for the game's web server (the routes GameServerAPI names): a small HTTP server on 127.0.0.1 that serves the files it is given.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public sealed partial class GameServer : IDisposable
{
    // The address runs point GameServerAPI at: a free port of this machine, kept for the process. Nothing answers
    // there until a server is started, so a request then fails at once.
    public static readonly string Url = "http://127.0.0.1:" + FreePort();

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    readonly List<string> requests = new List<string>();
    readonly List<KeyValuePair<string, Func<HttpListenerRequest, byte[]>>> handlers = new List<KeyValuePair<string, Func<HttpListenerRequest, byte[]>>>();

    public GameServer()
    {
        listener.Prefixes.Add(Url + "/");
        HandleLeaderboards();
        HandleLotame();
        HandleGraphAchievements();
        listener.Start();
        Task.Run(Serve);
    }

    // Serves data at path (a url's path, without its query); other paths answer 404.
    public void Put(string path, byte[] data)
    {
        lock (files) files[path] = data;
    }

    public void Put(string path, string text)
    {
        Put(path, Encoding.UTF8.GetBytes(text));
    }

    // Answers the paths that start with prefix from handler (given the request; null answers 404), before the files.
    public void Handle(string prefix, Func<HttpListenerRequest, byte[]> handler)
    {
        lock (handlers) handlers.Add(new KeyValuePair<string, Func<HttpListenerRequest, byte[]>>(prefix, handler));
    }

    public void Remove(string path)
    {
        lock (files) files.Remove(path);
    }

    // A request's fields: its query's and its form post's.
    static NameValueCollection Fields(HttpListenerRequest request)
    {
        NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
        if (request.HasEntityBody)
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        return fields;
    }

    // The paths asked for, in order.
    public string[] Requests
    {
        get { lock (requests) return requests.ToArray(); }
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            byte[] data;
            lock (requests) requests.Add(path);
            Func<HttpListenerRequest, byte[]> handler = null;
            lock (handlers) foreach (var h in handlers) if (path.StartsWith(h.Key)) handler = h.Value;
            lock (files) files.TryGetValue(path, out data);
            HttpListenerResponse response = context.Response;
            try
            {
                if (handler != null) lock (handler) data = handler(context.Request);
                if (data == null) response.StatusCode = 404;
                else
                {
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
                response.Close();
            }
            catch (Exception) { response.Abort(); }
        }
    }

    public void Dispose()
    {
        listener.Close();
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
