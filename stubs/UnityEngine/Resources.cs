// Stand-in for the engine (UnityEngine): assets loaded by path from the game's Resources folders.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }

        internal TextAsset(byte[] data) { this.data = data; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Folders searched in order: the Resources folder copied beside the program's assembly, then
        /// any the host adds.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> roots = new System.Collections.Generic.List<string>
        {
            Path.Combine(AppContext.BaseDirectory, "Resources")
        };

        /// <summary>The file for a resource path, whatever its extension; null when there is none.</summary>
        public static string FindFile(string path)
        {
            foreach (string root in roots)
            {
                string full = Path.Combine(root, path.Replace('\\', '/'));
                string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
                if (!Directory.Exists(dir)) continue;
                foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
                    if (Path.GetFileNameWithoutExtension(candidate) == file) return candidate;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// A text or data file comes back as a TextAsset. Art has no files: a path with none gives a
        /// blank placeholder of the asked type (a GameObject: blank and inactive).
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            Object asset = null;
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file));
            else if (file == null && type != typeof(Object) && type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type)
                     && type != typeof(GameObject) && !type.IsAbstract)
                asset = (Object)Activator.CreateInstance(type, true);
            else if (file == null && type == typeof(GameObject))
            {
                // An effect or a model with no file: a blank inactive object stands for the prefab.
                GameObject placeholder = new GameObject();
                placeholder.SetActive(false);
                asset = placeholder;
            }
            if (asset != null) asset.name = Path.GetFileName(path);
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        public static void UnloadAsset(Object asset) { }
    }
}
