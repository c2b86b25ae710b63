// Stand-in for Unity's WWW, WWWForm and NetworkReachability (real HTTP and file:// requests through HttpClient, waited for when sent and
// answered at the start of the next frame, however long they take in real time, so that a run takes the same frames every time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        bool arrived;
        bool networkError;
        string httpError;
        byte[] data;
        Dictionary<string, string> headers;
        string decodedText;
        AssetBundle bundle;
        string cacheKey;
        int cacheVersion;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Start(null, null);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Start(form.data, form.headers);
        }

        WWW() { }

        // Loads the bundle data kept in Caching for the url's file name and version, or downloads it and keeps it there when it is a bundle.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var www = new WWW { url = url, cacheKey = Caching.KeyOf(url), cacheVersion = version };
            byte[] cached = Caching.Get(www.cacheKey, version);
            if (cached != null)
            {
                www.data = cached;
                www.arrived = true;
            }
            else www.Start(null, null);
            return www;
        }

        void Start(byte[] postData, Dictionary<string, string> postHeaders)
        {
            // Unlike Unity, whose WWW downloads in the background, the calling thread blocks here
            // until the whole response has been read or has failed. The result shows only once
            // Engine.NextFrame runs the callback that sets arrived.
            Task.Run(() => Run(postData, postHeaders)).Wait();
            Engine.NextFrame(() => arrived = true);
        }

        async Task Run(byte[] postData, Dictionary<string, string> postHeaders)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    try { data = File.ReadAllBytes(uri.LocalPath); }
                    catch (IOException) { networkError = true; httpError = "Couldn't open file " + uri.LocalPath; }
                    catch (UnauthorizedAccessException) { networkError = true; httpError = "Couldn't open file " + uri.LocalPath; }
                }
                else
                {
                    using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
                    {
                        if (postData != null)
                        {
                            request.Content = new ByteArrayContent(postData);
                            foreach (var h in postHeaders)
                            {
                                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                                else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                        using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                        {
                            var found = new Dictionary<string, string>();
                            found["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                            foreach (var h in response.Headers.Concat(response.Content.Headers))
                                found[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                            headers = found;
                            var buffer = new MemoryStream();
                            using (Stream stream = await response.Content.ReadAsStreamAsync())
                            {
                                var chunk = new byte[16384];
                                int n;
                                while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0) buffer.Write(chunk, 0, n);
                            }
                            data = buffer.ToArray();
                            if ((int)response.StatusCode >= 400) httpError = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                // As in Unity, data that is not a bundle fails to load and is not kept in the cache.
                if (cacheKey != null && httpError == null && AssetBundle.NameIn(data) == null) httpError = "Failed to decompress data for the AssetBundle '" + url + "'.";
                if (cacheKey != null && httpError == null) Caching.Put(cacheKey, cacheVersion, data);
            }
            catch (Exception e)
            {
                networkError = true;
                httpError = e is OperationCanceledException ? "Request aborted" : e.Message;
            }
        }

        public bool isDone { get { return arrived; } }

        public override bool keepWaiting { get { return !arrived; } }

        public string error { get { return arrived ? httpError : null; } }

        /// <summary>
        /// This is 0 until the response arrives and 1 after. Unity's WWW reports the fraction
        /// downloaded so far.
        /// </summary>
        public float progress { get { return arrived ? 1f : 0f; } }

        public float uploadProgress { get { return arrived ? 1f : 0f; } }

        public Dictionary<string, string> responseHeaders
        {
            get { return arrived && headers != null ? headers : new Dictionary<string, string>(); }
        }

        public byte[] bytes
        {
            get
            {
                if (!WaitUntilDoneIfPossible() || networkError) return new byte[0];
                return data ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                if (!WaitUntilDoneIfPossible() || networkError || data == null) return "";
                if (decodedText == null)
                {
                    using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                        decodedText = reader.ReadToEnd();
                }
                return decodedText;
            }
        }

        public Texture2D texture { get { return CreateTexture(); } }

        /// <summary>
        /// This gives the same texture as the texture property. In Unity, this texture cannot be
        /// read from scripts.
        /// </summary>
        public Texture2D textureNonReadable { get { return CreateTexture(); } }

        // Data that is not an image gives Unity's small 8x8 question-mark texture.
        Texture2D CreateTexture()
        {
            if (!WaitUntilDoneIfPossible() || networkError) return null;
            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(data ?? new byte[0])) texture = new Texture2D(8, 8);
            return texture;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!WaitUntilDoneIfPossible() || httpError != null) return null;
                if (bundle == null) bundle = AssetBundle.Load(data);
                return bundle;
            }
        }

        // As in Unity: a file:// request is read at once, any other not yet arrived is an error.
        bool WaitUntilDoneIfPossible()
        {
            if (arrived || (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))) return true;
            Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
            return false;
        }

        // The request was answered when it was sent: nothing is left to cancel.
        public void Dispose() { }

        public static string EscapeURL(string s)
        {
            return s == null ? null : WWWForm.Encode(s, "+");
        }
    }

    public class WWWForm
    {
        // Unity's URL-forbidden characters; besides these, control and non-ASCII bytes are escaped.
        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Encode(f.Key, "%20") + "=" + Encode(f.Value, "%20")))); }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        internal static string Encode(string s, string space)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == (byte)' ') sb.Append(space);
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
