// Stand-in for the engine (UnityEngine): web requests, over HTTP with System.Net.Http and over file://.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, string> f in fields)
                    parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""));
                return System.Text.Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] data = new byte[0];
        string err;

        public string url { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    string type = headers != null && headers.TryGetValue("Content-Type", out string t) ? t : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage res = await client.SendAsync(req))
                {
                    data = await res.Content.ReadAsByteArrayAsync();
                    foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Progress jumps from 0 to 1 when the task ends, unlike Unity, which reports the
        /// download's fraction as it goes.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes { get { return isDone ? data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        /// <summary>
        /// Dispose does nothing here and a running request still completes, unlike Unity, whose
        /// Dispose aborts the download.
        /// </summary>
        public void Dispose() { }
    }
}
