// Stand-in for the engine (UnityEngine): asset bundles, read from the plain bundle format the asset
// server stand-in serves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A plain bundle: the line "PlainBundle count", then per asset a line "name kind length" and
    /// that many bytes. Kinds: text (a TextAsset), texture (a Texture2D from PNG bytes), audio (an
    /// AudioClip). Bytes after the last asset are ignored.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle CreateFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return CreateFromMemoryImmediate(File.ReadAllBytes(path));
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] data)
        {
            int at = 0;
            string[] first = ReadLine(data, ref at).Split(' ');
            if (first.Length != 2 || first[0] != "PlainBundle" || !int.TryParse(first[1], out int count)) return null;
            AssetBundle bundle = new AssetBundle();
            for (int n = 0; n < count; n++)
            {
                string[] head = ReadLine(data, ref at).Split(' ');
                if (head.Length != 3 || !int.TryParse(head[2], out int length) || at + length > data.Length) return null;
                byte[] bytes = new byte[length];
                Array.Copy(data, at, bytes, 0, length);
                at += length;
                Object asset;
                switch (head[1])
                {
                    case "text": asset = new TextAsset(bytes); break;
                    case "texture": Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); asset = t; break;
                    case "audio": asset = new AudioClip(); break;
                    default: return null;
                }
                asset.name = head[0];
                bundle.assets[head[0]] = asset;
            }
            return bundle;
        }

        static string ReadLine(byte[] data, ref int at)
        {
            int end = Array.IndexOf(data, (byte)'\n', at);
            if (end < 0) end = data.Length;
            string line = Encoding.UTF8.GetString(data, at, end - at);
            at = end + 1;
            return line;
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        /// <summary>The asset of that name when it is of the asked type; null otherwise.</summary>
        public Object Load(string name, Type type)
        {
            return assets.TryGetValue(name, out Object a) && type.IsInstanceOfType(a) ? a : null;
        }

        public bool Contains(string name) { return assets.ContainsKey(name); }

        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
    }
}
