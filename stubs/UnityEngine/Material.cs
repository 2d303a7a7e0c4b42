// Stand-in for the engine (UnityEngine): shaders and materials as plain data holders; no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    /// <summary>One shader per name; the render queue comes from the name (transparent or not).</summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        public int renderQueue { get; private set; }

        public static Shader Find(string name)
        {
            if (name == null) return null;
            // An unknown name yields a new shader here rather than null as in Unity, so this Find
            // never returns null for a non-null name.
            if (!byName.TryGetValue(name, out Shader s) || s == null)
                byName[name] = s = new Shader { name = name, renderQueue = name.Contains("UI") || name.Contains("Particle") || name.Contains("Font") ? 3000 : 2000 };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        int queue = -1;

        public Shader shader;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;

        /// <summary>A blank placeholder (art with no file).</summary>
        Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            queue = source.queue;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            name = source.name;
        }

        /// <summary>The shader's queue until one is set.</summary>
        public int renderQueue
        {
            get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; }
            set { queue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string propertyName)
        {
            // True for _Color and _MainTex whatever the shader, unlike Unity, where the answer
            // depends on the shader's properties.
            return propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetTexture(string propertyName, Texture t) { textures[propertyName] = t; }
    }
}
