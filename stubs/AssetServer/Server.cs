// Stand-in for the asset download server: a local folder that AssetManager reaches through file://
// (its download_root setting). It holds ab_ver.json (version per bundle category), checksum.json
// (MD5 per bundle) and asset_bundles/<name>: a zip of one entry, a 512-byte header and a plain
// bundle, with nothing hidden (no password, no encryption, plain names). Its pictures (the
// notices', the members' profile pictures) over HTTP on 127.0.0.1: the art is missing, so a .png
// path answers a blank placeholder image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace AssetServer
{
    public sealed class Server : IDisposable
    {
        /// <summary>A blank (transparent) 1x1 PNG.</summary>
        static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        readonly HttpListener listener = new HttpListener();

        public int Port { get; private set; }
        /// <summary>host:port, as the server address settings take it.</summary>
        public string Address { get { return "127.0.0.1:" + Port; } }

        /// <summary>Starts serving the pictures on 127.0.0.1 at a free port.</summary>
        public static Server Start() { return new Server(); }

        Server()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { }
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            bool picture = ctx.Request.Url.AbsolutePath.EndsWith(".png");
            ctx.Response.StatusCode = picture ? 200 : 404;
            ctx.Response.ContentType = "image/png";
            if (picture) ctx.Response.OutputStream.Write(blank);
            ctx.Response.Close();
        }

        public void Dispose() { listener.Close(); }

        /// <summary>
        /// The bundle file names of a category: name_android.dlu_0, or _0 to _9 when it is divided
        /// into hash buckets.
        /// </summary>
        public static IEnumerable<string> BundleNames(string category, bool divided)
        {
            for (int i = 0; i < (divided ? 10 : 1); i++) yield return category + "_android.dlu_" + i;
        }

        /// <summary>
        /// Writes the folder: every category at its version, every bundle of it holding the
        /// assets given for it (name to kind and bytes) or none.
        /// </summary>
        public static void Publish(string root, IDictionary<string, int> versions, IDictionary<string, bool> divided,
            IDictionary<string, Dictionary<string, (string kind, byte[] data)>> assets)
        {
            Directory.CreateDirectory(Path.Combine(root, "asset_bundles"));
            Dictionary<string, string> checksums = new Dictionary<string, string>();
            foreach (KeyValuePair<string, int> v in versions)
                foreach (string bundle in BundleNames(v.Key, divided[v.Key]))
                {
                    assets.TryGetValue(bundle, out Dictionary<string, (string, byte[])> content);
                    string path = Path.Combine(root, "asset_bundles", bundle);
                    File.WriteAllBytes(path, Zip(bundle, Bundle(content ?? new Dictionary<string, (string, byte[])>())));
                    using (MD5 md5 = MD5.Create()) checksums[bundle] = Convert.ToHexString(md5.ComputeHash(File.ReadAllBytes(path))).ToLowerInvariant();
                }
            File.WriteAllText(Path.Combine(root, "ab_ver.json"), JsonSerializer.Serialize(versions));
            File.WriteAllText(Path.Combine(root, "checksum.json"), JsonSerializer.Serialize(checksums));
        }

        static byte[] Bundle(Dictionary<string, (string kind, byte[] data)> content)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[512]);
            ms.Write(Encoding.UTF8.GetBytes("PlainBundle " + content.Count + "\n"));
            foreach (KeyValuePair<string, (string kind, byte[] data)> a in content)
            {
                ms.Write(Encoding.UTF8.GetBytes(a.Key + " " + a.Value.kind + " " + a.Value.data.Length + "\n"));
                ms.Write(a.Value.data);
            }
            return ms.ToArray();
        }

        static byte[] Zip(string entryName, byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (Stream s = zip.CreateEntry(entryName).Open())
                s.Write(data);
            return ms.ToArray();
        }
    }
}
