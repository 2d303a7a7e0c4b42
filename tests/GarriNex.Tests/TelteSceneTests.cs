/*
 * Exercises the scene services against real files, textures and a loopback TCP peer. MeshSprites
 * share materials through MatManager, Pool reuses copies of an inactive source, AssetManager
 * checks versions published by a local AssetServer and downloads bundles into AssetBundleCache,
 * PictureControl loads a picture file through PictureDataManager, and PacketClient frames packets
 * over AsyncSocket. TempDir and Png give each test its own directory and a small image header,
 * while PooledRow and PacketClient only count or record what the services call on them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TelteLor.Net;
using TelteLor.Scene;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>A pooled row: counts how often the pool wakes it and parks it.</summary>
    public class PooledRow : MonoBehaviour
    {
        public int awakes, despawns;
        void Awake() { awakes++; }
        void OnPool_Despawn() { despawns++; }
    }

    /// <summary>A client of the game's packet socket that keeps what arrives.</summary>
    public class PacketClient : AsyncSocket
    {
        public readonly List<string> received = new List<string>();
        public int shutdowns;
        protected override void ShutdownFinished() { shutdowns++; }
        /// <summary>
        /// Called once per complete packet; the body is read int first, then string, in the order
        /// the tests write them.
        /// </summary>
        protected override void ProcessSinglePacket(ref NetReadPacket packet)
        {
            lock (received) received.Add(packet.id + ":" + packet.ReadInt() + ":" + packet.ReadString());
        }
    }

    /// <summary>TelteLor's scene services: materials, pool, asset bundles, pictures, sockets.</summary>
    public class TelteSceneTests
    {
        public TelteSceneTests() { Engine.Reset(); Ui.Camera(); }

        static string TempDir(string name)
        {
            string d = Path.Combine(Path.GetTempPath(), "garrinex-tests", name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>
        /// Returns 33 bytes: a fixed 16-byte header, then the width in bytes 18 and 19 and the
        /// height in bytes 22 and 23, high byte first, with everything else zero. The loader tests
        /// read their width back from these bytes.
        /// </summary>
        static byte[] Png(int w, int h)
        {
            byte[] b = new byte[33];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
            b[18] = (byte)(w >> 8); b[19] = (byte)w; b[22] = (byte)(h >> 8); b[23] = (byte)h;
            return b;
        }

        [Fact]
        public void MaterialCacheSharesOneMaterialPerShaderTextureAndQueue()
        {
            Shader sh = Shader.Find("DSCommon/UI/Basic");
            Texture2D tex = new Texture2D(8, 8);
            MeshSprite a = Ui.Add<MeshSprite>("a"), b = Ui.Add<MeshSprite>("b");
            foreach (MeshSprite s in new[] { a, b }) { s.shader = sh; s.SetTexture(tex); }
            b.MoveRenderQueueOffset(1);
            Engine.Step();
            Material ma = a.GetComponent<MeshRenderer>().sharedMaterial;
            // With the same shader and texture, MatManager hands back a's material for queue 3000;
            // b's offset of 1 gives it a separate material at 3001, so the cache is keyed on all
            // three.
            Assert.Same(ma, MatManager.Find_n_Create(sh, tex, 3000));
            Assert.Equal(3001, b.GetComponent<MeshRenderer>().sharedMaterial.renderQueue);
            // RenewMaterial reports false for a renderer already holding the material for that
            // shader, texture and queue.
            Assert.False(MatManager.RenewMaterial(a.GetComponent<MeshRenderer>(), sh, tex, 3000));

            MatManager.DiscardMaterial(ma);
            // Unity's equality reports a destroyed object as null, and the next lookup builds a
            // fresh material.
            Assert.True(ma == null);
            Assert.NotSame(ma, MatManager.Find_n_Create(sh, tex, 3000));
        }

        [Fact]
        public void PoolSpawnsDespawnsAndReusesCopiesOfASource()
        {
            Ui.Add<Pool>("pool");
            Engine.Step();
            PooledRow source = Ui.Add<PooledRow>("row_source");
            source.gameObject.SetActive(false);

            Transform first = Pool.Spawn(source.transform);
            Assert.True(first.gameObject.activeInHierarchy);
            Pool.Despawn(first);
            Assert.False(first.gameObject.activeInHierarchy);
            Assert.Equal(1, first.GetComponent<PooledRow>().despawns);

            Transform again = Pool.Spawn(source.transform);
            // A despawned copy is handed out again instead of a new one; a Spawn while it is still
            // out makes a new copy.
            Assert.Same(first, again);
            Assert.Equal(3, again.GetComponent<PooledRow>().awakes);
            Assert.NotSame(again, Pool.Spawn(source.transform));

            Pool.RemoveAll();
            Engine.Step();
            // After RemoveAll and a step, a reused copy is either destroyed or detached from the
            // pool.
            Assert.True(again == null || again.parent == null);
        }

        [Fact]
        public void AssetBundlesAreCheckedDownloadedCachedAndLoadedFromTheLocalRoot()
        {
            string root = TempDir("assets");
            string[] names = { "cutscene", "effect", "guardian", "mainui", "misc", "monster", "scene", "collection", "movie", "etc" };
            var versions = new Dictionary<string, int>();
            var divided = new Dictionary<string, bool>();
            // Every bundle type is published at version 3, and names and is_divided are paired by
            // index.
            for (int i = 0; i < names.Length; i++) { versions[names[i]] = 3; divided[names[i]] = AssetManager.is_divided[i]; }
            // MakeHashIndex picks which scene bundle holds town_night; that number ends the
            // bundle's file name below, while etc is published as bundle 0.
            int bucket = AssetManager.MakeHashIndex("town_night", AssetType.scene);
            var assets = new Dictionary<string, Dictionary<string, (string, byte[])>>
            {
                ["etc_android.dlu_0"] = new Dictionary<string, (string, byte[])> { ["greeting"] = ("text", System.Text.Encoding.UTF8.GetBytes("hello")) },
                ["scene_android.dlu_" + bucket] = new Dictionary<string, (string, byte[])> { ["town_night"] = ("texture", Png(32, 16)) },
            };
            AssetServer.Server.Publish(root, versions, divided, assets);
            string cache = Path.Combine(Application.persistentDataPath, "res_caches");
            if (Directory.Exists(cache)) Directory.Delete(cache, true);
            // The cache directory and the AssetBundleCache singleton are cleared so bundles cached
            // by earlier runs cannot satisfy the checks.
            typeof(AssetBundleCache).GetField("instance").SetValue(null, null);
            AssetManager.download_root = new Uri(root).AbsoluteUri;
            AssetManager.PrepareSingleton("key");
            AssetManager am = AssetManager.GetInstance();

            am.StartCoroutine(am.Check_n_Load(false));
            // Ui.Until waits for the check to report a result; the download has then reached 100
            // percent and the scene bucket is cached at version 3.
            Assert.True(Ui.Until(am.GetCheckResult));
            Assert.True(am.IsDownloadStart());
            Assert.Equal(100f, am.GetCurrentProgress());
            Assert.True(AssetBundleCache.instance.IsCached(AssetType.scene, bucket, 3));

            AssetLoadResult r = new AssetLoadResult();
            AssetManager.LoadBlocked("greeting", typeof(TextAsset), AssetType.etc, r);
            Assert.Equal("hello", ((TextAsset)r.obj_result).text);
            AssetManager.LoadBlocked("town_night", typeof(Texture), AssetType.scene, r);
            Assert.Equal(32, ((Texture)r.obj_result).width);
            AssetManager.LoadBlocked("missing", typeof(TextAsset), AssetType.etc, r);
            Assert.Null(r.obj_result);

            versions["misc"] = 4;
            AssetServer.Server.Publish(root, versions, divided, assets);
            am.StartCoroutine(am.Check_n_Load(false));
            // Raising only misc to version 4 and checking again caches misc bundle 0 at 4, while
            // the scene bucket stays cached at version 3.
            Assert.True(Ui.Until(() => AssetBundleCache.instance.IsCached(AssetType.misc, 0, 4)));
            Assert.True(AssetBundleCache.instance.IsCached(AssetType.scene, bucket, 3));
        }

        [Fact]
        public void PictureLoadsFromAFileUrlAfterStayingVisible()
        {
            string file = Path.Combine(TempDir("pictures"), "face.png");
            File.WriteAllBytes(file, Png(48, 24));
            PictureDataManager.PrepareSingleton();
            PictureControl pc = Ui.Add<PictureControl>("picture");
            MeshSprite ms = pc.GetComponent<MeshSprite>();
            ms.shader = Shader.Find("DSCommon/UI/Basic");
            pc.Setup(file, "face.png", 1f);
            // With 1f passed to Setup, thirty steps still leave the sprite without a texture; it
            // is set only later, with the width from the file.
            Engine.Step(30);
            Assert.Null(ms.texture);
            Assert.True(Ui.Until(() => ms.texture != null));
            Assert.Equal(48, ms.texture.width);
            Assert.Equal(PictureData.State.Load, PictureDataManager.GetPictureData(file, "face.png").state);

            bool failed = false;
            // The failing load is detected through the log: the handler watches for a message that
            // starts with WWW load error.
            Application.LogCallback log = (text, trace, type) => failed |= text.StartsWith("WWW load error");
            Application.logMessageReceived += log;
            PictureControl bad = Ui.Add<PictureControl>("bad");
            bad.GetComponent<MeshSprite>().shader = ms.shader;
            bad.Setup(file + ".none", "none.png", 0f);
            Assert.True(Ui.Until(() => failed));
            Application.logMessageReceived -= log;
            Assert.Null(bad.GetComponent<MeshSprite>().texture);
        }

        [Fact]
        public void SocketFramesPacketsBothWaysWithALoopbackPeer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            PacketClient client = new PacketClient();
            client.ConnectToServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                NetworkStream ns = peer.GetStream();
                // The test waits up to five seconds for connected to become true.
                Assert.True(SpinWait.SpinUntil(() => client.connected, 5000));

                NetWritePacket p = new NetWritePacket(5);
                p.Write(42);
                p.WriteString("hi");
                client.WritePacket(p);
                byte[] got = new byte[10];
                int n = 0;
                while (n < got.Length) n += ns.Read(got, n, got.Length - n);
                // The ten bytes carry the id 5, the int 42 as 42, 0, 0, 0 and the string as 2, 0
                // followed by its letters, after a leading 10 equal to the frame's length.
                Assert.Equal(new byte[] { 10, 5, 42, 0, 0, 0, 2, 0, (byte)'h', (byte)'i' }, got);

                List<byte> frames = new List<byte>();
                NetWritePacket small = new NetWritePacket(7);
                small.Write(1);
                small.WriteString("a");
                small.AppendPacketData(ref frames);
                NetWritePacket big = new NetWritePacket(300);
                big.Write(-2);
                big.WriteString(new string('x', 200));
                big.AppendPacketData(ref frames);
                byte[] all = frames.ToArray();
                // Laid out as above, the small frame is nine bytes, so all[9] opens the frame with
                // id 300, whose first byte has its high bit set.
                Assert.Equal(0x80, all[9] & 0x80);
                // Sending 12 bytes, pausing, then the rest splits the second frame across reads,
                // so the client must join the pieces before handing over a packet.
                ns.Write(all, 0, 12);
                Thread.Sleep(50);
                ns.Write(all, 12, all.Length - 12);
                Assert.True(SpinWait.SpinUntil(() => { lock (client.received) return client.received.Count == 2; }, 5000));
                Assert.Equal(new[] { "7:1:a", "300:-2:" + new string('x', 200) }, client.received);
                client.Shutdown();
            }
            listener.Stop();
        }

        [Fact]
        public void SocketToAPortNobodyListensOnShutsDown()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Taking a free port and stopping its listener leaves a port nobody listens on.
            listener.Stop();
            PacketClient client = new PacketClient();
            client.ConnectToServer("127.0.0.1", port);
            Assert.True(SpinWait.SpinUntil(() => client.shutdowns == 1, 5000));
            // The failed connect ends in exactly one ShutdownFinished call, and connected stays
            // false.
            Assert.False(client.connected);
        }
    }
}
