// Stand-in for the engine (UnityEngine): fonts with fixed glyph metrics and a glyph atlas filled on
// request; no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public float width;
        public Rect uv;
        public Rect vert;
        public bool flipped;
    }

    /// <summary>
    /// Every glyph is a box: half the size wide for Latin and symbols, the full size for wider scripts
    /// (Hangul, kana, CJK); it reaches 0.8 of the size above the baseline and 0.2 below (vert runs
    /// from the top, its height negative, as the engine gives it). Its atlas cell is fixed by its
    /// code. Control characters are not in the font.
    /// </summary>
    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        readonly HashSet<(char, int)> inTexture = new HashSet<(char, int)>();
        Material mat;

        public FontTextureRebuildCallback textureRebuildCallback;

        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material
        {
            get { return mat ?? (mat = new Material(Shader.Find("UI/Default Font")) { mainTexture = new Texture2D(1024, 1024) }); }
            set { mat = value; }
        }

        public bool HasCharacter(char c) { return c >= ' '; }

        public static float Advance(char c, int size) { return c < 0x1100 ? size * 0.5f : size; }

        /// <summary>Puts the glyphs in the atlas; GetCharacterInfo finds only glyphs put there.</summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
            foreach (char c in characters)
                if (HasCharacter(c)) inTexture.Add((c, size));
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            info = new CharacterInfo();
            if (!inTexture.Contains((ch, size))) return false;
            float w = Advance(ch, size);
            const float cell = 1f / 64f;
            info.index = ch;
            info.size = size;
            info.style = style;
            info.width = w;
            info.vert = new Rect(0f, 0.8f * size, w, -size);
            info.uv = new Rect(ch % 64 * cell, ch / 64 % 64 * cell, cell, cell);
            return true;
        }
    }
}
