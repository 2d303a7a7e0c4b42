/*
 * Records which characters have been requested for each font and size, and has Unity rasterize
 * them into the font's texture. Callers get a FontData from the static font_datas dictionary
 * through GetFontData, call AppendChars, then call BuildTexture for the same size. A revision
 * counter in StringSet lets BuildTexture rebuild its request string only after new characters
 * arrive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


namespace TelteLor.UI
{
    public class FontManager : MonoBehaviour
    {
        private static FontManager instance;

        /// <summary>
        /// If no instance is stored, one is added to a new GameObject kept across scene loads.
        /// Nothing in this class assigns instance otherwise.
        /// </summary>
        public static FontManager GetInstance()
        {
            if (null == instance)
            {
                GameObject go = new GameObject("FontManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FontManager>();
            }
            return instance;
        }

		// Use this for initialization
		public void Awake()
		{

		}
		
		public void Start()
		{
            // The dictionary is static, so this drops every FontData registered before the
            // component starts.
            font_datas.Clear();
            Debug.Log("clear");
		}
		
		// Update is called once per frame
		public void Update()
		{
		
		}

        public class StringSet
        {
            /// <summary>
            /// Holds every UTF-16 code seen at this size, including codes the font lacks, so each
            /// code is checked against the font only once. char_builder holds only the supported
            /// codes and is never cleared.
            /// </summary>
            public HashSet<int> char_set = new HashSet<int>();

            public StringBuilder char_builder = new StringBuilder();
            public string char_data = string.Empty;
            /// <summary>
            /// Both revisions start at -1, so UpdateString before any successful append returns
            /// false and leaves char_data empty.
            /// </summary>
            public int builder_revision = -1;
            public int data_revision = -1;

            public bool UpdateString()
            {
                if (this.data_revision != this.builder_revision)
                {
                    this.data_revision = this.builder_revision;
                    this.char_data = this.char_builder.ToString();
                    return true;
                }
                return false;
            }
        }

        public class FontData
        {
            private Font font;
            private Dictionary<int, StringSet> char_datas = new Dictionary<int, StringSet>();

            public FontData(Font f)
            {
                this.font = f;
            }

            public StringSet GetData(int size)
            {
                StringSet data = null;
                if (this.char_datas.TryGetValue(size, out data))
                {
                    return data;
                }
                data = new StringSet();
                this.char_datas.Add(size, data);
                return data;
            }

            public bool AppendChars(int size, string string_data)
            {
                StringSet data = this.GetData(size);
                bool diff = false;

                byte[] array = Encoding.Unicode.GetBytes(string_data);
                char[] chars = Encoding.Unicode.GetChars(array);

                for (int i = 0; i < chars.Length; )
                {
                    // Surrogate pairs are skipped two units at a time and are never recorded or
                    // requested.
                    if (i < chars.Length - 1 && char.IsSurrogatePair(chars[i], chars[i + 1]))
                    {
                        i += 2;
                    }
                    else
                    {
                        char c = chars[i++];
                        if (data.char_set.Contains(c))
                        {
                            continue;
                        }
                        if (!font.HasCharacter(c))
                        {
                            data.char_set.Add((int)c);
                            continue;
                        }
                        bool r = data.char_set.Add((int)c);
                        data.char_builder.Append(c);
                        diff = true;
                    }
                }

                // Example: AppendChars(16, "aab") on a font with a and b leaves char_builder
                // holding "ab" and returns true; repeating the same call returns false.
                if (diff)
                {
                    data.builder_revision++;
                }
                return diff;
            }

            public void BuildTexture(int size)
            {
                StringSet data = this.GetData(size);
                data.UpdateString();
                // The whole accumulated string for this size is requested each time, always as
                // FontStyle.Normal, and the result of UpdateString is ignored.
                font.RequestCharactersInTexture(data.char_data, size, FontStyle.Normal);
            }
        }

        public static Dictionary<Font, FontData> font_datas = new Dictionary<Font, FontData>();
        
        public static FontData GetFontData(Font f)
        {
            // A font seen for the first time gets a new FontData; later calls return that same
            // instance until Start clears the dictionary.
            if (!font_datas.ContainsKey(f))
            {
                FontData data = new FontData(f);
                font_datas.Add(f, data);
                return data;
            }
            return font_datas[f];
        }
    }
}
