// Stand-in for Unity's WWW and WWWForm (UnityEngine): a download that runs in the background and that a coroutine
// can yield on. http(s) URLs are fetched with HttpClient (GET, or a url-encoded POST of the form's fields); file://
// URLs and plain paths are read from disk at once. `error` is null on success and a message on failure. A successful
// download also gives an assetBundle: a blank placeholder whose mainAsset is a blank GameObject, since real bundles
// cannot be read headless; a missing local asset bundle (.unity3d) loads as such a blank bundle, since art is never
// shipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public WWWForm() { }
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Where each host name that the code writes is served on this machine ("version.example" to
        /// "127.0.0.1:8204"), as the device's name lookup would give it; set by the host program.
        /// </summary>
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly object gate = new object();
        volatile bool done;
        byte[] data;
        string failure;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                                url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                Task.Run(() => Fetch(MapHost(url), form));
            else
                ReadLocal(url);
        }

        public string url { get; }
        public bool isDone => done;

        public string error { get { lock (gate) return done ? failure : null; } }
        public byte[] bytes { get { lock (gate) return done && failure == null ? data : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                lock (gate)
                {
                    if (!done || failure != null) return null;
                    if (bundle == null)
                    {
                        string name = Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri
                            ? new Uri(url).AbsolutePath : url);
                        bundle = new AssetBundle(name, new GameObject(name, true));
                    }
                    return bundle;
                }
            }
        }

        static string MapHost(string address)
        {
            UriBuilder uri = new UriBuilder(address);
            string mapped;
            if (!HostMap.TryGetValue(uri.Host, out mapped)) return address;
            string[] hostPort = mapped.Split(':');
            uri.Host = hostPort[0];
            if (hostPort.Length > 1) uri.Port = int.Parse(hostPort[1]);
            return uri.Uri.ToString();
        }

        void ReadLocal(string path)
        {
            try
            {
                if (path == null) throw new ArgumentNullException(nameof(url));
                string file = path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(path).LocalPath : path;
                // An asset bundle is art, which is never shipped: a missing one loads as blank art.
                if (file.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase) && !File.Exists(file))
                {
                    Finish(new byte[0], null);
                    return;
                }
                Finish(File.ReadAllBytes(file), null);
            }
            catch (Exception e)
            {
                Finish(null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        async Task Fetch(string address, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await http.GetAsync(address, cancel.Token)
                    : await http.PostAsync(address, new FormUrlEncodedContent(form.fields), cancel.Token);
                using (response)
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Finish(body, err);
                }
            }
            catch (Exception e)
            {
                Finish(null, e is OperationCanceledException ? "Request aborted" : e.Message);
            }
        }

        void Finish(byte[] body, string err)
        {
            lock (gate)
            {
                data = body ?? new byte[0];
                failure = err;
            }
            done = true;
        }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }
}
