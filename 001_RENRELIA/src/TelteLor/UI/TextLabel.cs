/*
 * Builds and keeps up to date a mesh of glyph quads for a string, or for a list of coloured text
 * blocks, drawn with a Unity font through the required MeshFilter and MeshRenderer. Setters such
 * as SetText, SetTextBlocks, SetColor and text_id raise rebuild_letters and hide the renderer.
 * LateUpdate then runs MakeLetters, which wraps, measures and aligns the glyphs into LetterMesh
 * records normalised by font_size, and clips them against clipper and clipper_parent when the
 * transform has changed. UpdateMesh finally writes one quad per letter, or two when outline is on,
 * and assigns the material. A static font_revision_id is shared by all labels and bumped whenever
 * a font texture is rebuilt, which makes every label lay itself out again. Static helpers turn
 * '^'-digit colour markup into TextBlocks and count lines and line lengths.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.UI
{
    /// <summary>
    /// MeshFilter and MeshRenderer are fetched lazily by CacheComponents. ExecuteInEditMode makes
    /// LateUpdate build the mesh in the editor as well.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class TextLabel : RenderBase
    {
        /// <summary>
        /// Decides where each line starts relative to local x = 0 in MakeLetters: Left starts the
        /// line at 0, Center puts its middle at 0, and Right ends it at 0.
        /// </summary>
        public enum HAlign
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// After layout, the whole text is shifted so that the top edge, the bottom edge or the
        /// middle of its vertical bounds lands on local y = 0.
        /// </summary>
        public enum VAlign
        {
            Top,
            Center,
            Bottom
        }

        /// <summary>
        /// Layout of one glyph. pos1 and pos2 are its lower and upper corners in units of
        /// font_size, and uv1 and uv2 are its atlas rectangle. The clipped_* copies start equal to
        /// these and are overwritten by clipping, and UpdateMesh reads only the clipped values.
        /// </summary>
        public class LetterMesh
        {
            public int char_value;
            public CharacterInfo char_info;
            /// <summary>
            /// Sequential number over all emitted glyphs. UpdateMesh uses it as the quad slot, so
            /// each value must be unique and in the range 0 to letters.Length - 1.
            /// </summary>
            public int index;
            /// <summary>
            /// Selects this line's width in line_size_list for horizontal alignment and sets how
            /// far down the glyph is placed.
            /// </summary>
            public int line_index;
            public Vector2 pos1, pos2;
            public Vector2 uv1, uv2;
            public Vector2 clipped_pos1, clipped_pos2;
            public Vector2 clipped_uv1, clipped_uv2;
            public Color32 color;
            public Color32 color_outline;
            /// <summary>
            /// Written by the clippers. When it is Invisible, UpdateMesh gives the quad zero UVs
            /// and a fully transparent colour instead of skipping it.
            /// </summary>
            public ClipState clip_state;
        }

        /// <summary>
        /// A per-language font choice, used by DontRewnewOptionSet when dont_renew_font is set.
        /// </summary>
        [System.Serializable]
        public class DontRewnewOption
        {
            public int language_index;
            public Font renew_font;
        }

        [System.Serializable]
        public class DontRewnewOptionSet
        {
            public DontRewnewOption[] options;

            /// <summary>
            /// Filled by Awake from the inspector font before RenewFont can replace font, so every
            /// later choice starts from the same base font.
            /// </summary>
            [HideInInspector]
            public Font org_font;
            /// <summary>
            /// Returns the font for language lang from the first option whose language_index
            /// matches. That option's renew_font is used if set; otherwise
            /// MultiLangTable.RenewFont(org_font) is used. With no match, org_font is returned
            /// unchanged. Example: options {1, null} and {2, F} give F for lang 2 and org_font for
            /// lang 3.
            /// </summary>
            public Font RenewFont(int lang)
            {
                Font f = org_font;
                for (int i = 0; i < options.Length; i++)
                {
                    if (options[i].language_index == lang)
                    {
                        if(options[i].renew_font == null)
                        {
                            f = MultiLangTable.RenewFont(org_font);
                        }
                        else
                        {
                            f = options[i].renew_font;
                        }

                        break;
                    }
                }
                return f;
            }
        }

        public string text = "TextLabel";
        public Font font;
        public Color32 color = Color.white;
        /// <summary>
        /// Clamped into the range 8 to 128 by MakeLetters, which writes the clamped value back.
        /// Glyph positions are divided by it, so one line is about one local unit tall whatever the
        /// size.
        /// </summary>
        public int font_size = 32;
        public HAlign halign = HAlign.Center;
        public VAlign valign = VAlign.Center;
        /// <summary>
        /// render_queue plus render_queue_offset becomes the material's render queue in UpdateMesh
        /// and EndAlphaFading.
        /// </summary>
        public QueueTag render_queue = QueueTag.Transparent;
        /// <summary>
        /// First clip stage. ClipLetters tests against it per letter, and it also defers layout
        /// when check_clipper_at_build_letter is set.
        /// </summary>
        public Clipper clipper;
        /// <summary>
        /// Second clip stage. It is applied after clipper, or alone when clipper is null.
        /// </summary>
        public Clipper clipper_parent;
        public int render_queue_offset = 0;
        public bool outline = true;
        /// <summary>
        /// Offset of the outline copy in normalised local units, added to the four corners of each
        /// outline quad in UpdateMesh.
        /// </summary>
        public Vector2 outline_offset = new Vector2(0.02f, -0.02f);
        public Color32 outline_color = Color.black;
        /// <summary>
        /// -1 means no limit. Only the plain-text path of MakeLetters stops after this many glyphs,
        /// and newlines do not count.
        /// </summary>
        public int max_length = -1;
        public float additional_line_height = 0;
        /// <summary>
        /// When true, RenewFont picks the font through dont_renew_option for the current language
        /// instead of MultiLangTable.RenewFont(font).
        /// </summary>
        public bool dont_renew_font = false;
        public DontRewnewOptionSet dont_renew_option;

        /// <summary>
        /// SetText acts only on Dot, which puts a line break after every period.
        /// </summary>
        public MultilineType auto_multi_line = MultilineType.None;
        /// <summary>
        /// Wrap width compared against summed CharacterInfo.width values at font_size. Zero or less
        /// turns wrapping off in MakeLetters and BuildLineString.
        /// </summary>
        public float max_line_width = 0;
        public bool draw_gizmo = false;
        /// <summary>
        /// total_begin and total_end bound all glyphs in normalised local units after vertical
        /// alignment. Layout starts both at the origin, so the box always contains (0, 0) before
        /// the valign shift.
        /// </summary>
        protected Vector2 total_begin = Vector2.zero;
        protected Vector2 total_end = Vector2.zero;
        /// <summary>
        /// Results of the last whole-box tests against clipper and clipper_parent. ClipLetters and
        /// ClipParentLetters compare against them so that unchanged states skip per-letter work.
        /// Both start as Invisible.
        /// </summary>
        protected ClipState last_clip_state = ClipState.Invisible;
        protected ClipState last_clip_state_parent = ClipState.Invisible;

        /// <summary>
        /// Pen width at the end of each laid-out line, in font pixel units and in line order. It is
        /// indexed by line_index for alignment and also feeds GetCurLineWidth and the gizmos.
        /// </summary>
        protected List<float> line_size_list = new List<float>();
        /// <summary>
        /// When set and a clipper exists, LateUpdate delays layout until the transform's position
        /// is inside the clipper, checking at most every 0.1 s.
        /// </summary>
        protected bool check_clipper_at_build_letter = false;

        public void SetCheckClipperAtBuildLetter(bool b)
        {
            check_clipper_at_build_letter = b;
        }

        public static int GetFontRevisinID()
        {
            return font_revision_id;
        }

        public Vector3 GetTotalEnd()
        {
            return total_end;
        }

        public Vector3 GetTotalBegin()
        {
            return total_begin;
        }

        /// <summary>
        /// Converts the local bounds through the cached transform. Before CacheComponents has run
        /// it returns Vector3.zero.
        /// </summary>
        public Vector3 GetTotalBegin_World()
        {
            if (tr == null)
                return Vector3.zero;

            return tr.TransformPoint(total_begin);
        }

        public Vector3 GetTotalEnd_World()
        {
            if (tr == null)
                return Vector3.zero;

            if (tr == null)
                return Vector3.zero;

            return tr.TransformPoint(total_end);
        }

        public ClipState GetClipState()
        {
            return last_clip_state;
        }

        /// <summary>
        /// Copy of the static font_revision_id taken at the last MakeLetters. A mismatch means a
        /// font atlas was rebuilt, so stored UVs may be out of date.
        /// </summary>
        protected int last_font_revision_id = -1;

        /// <summary>
        /// Raised by one on every UpdateMesh, so a caller can tell whether the mesh has changed
        /// since it last looked.
        /// </summary>
        int revision_id = -1;
        public int GetRevisionID()
        {
            return revision_id;
        }

        protected Transform tr;
        protected MeshFilter mf;
        protected MeshRenderer mr;

        /// <summary>
        /// Two-stage dirty flags. rebuild_letters leads to MakeLetters, which sets update_mesh,
        /// which leads to UpdateMesh within the same LateUpdate.
        /// </summary>
        [HideInInspector]
        public bool rebuild_letters = false;
        [HideInInspector]
        public bool update_mesh = false;
        /// <summary>
        /// Output of the last MakeLetters, null until it has run once with a font.
        /// </summary>
        protected LetterMesh[] letters;
        /// <summary>
        /// When this is non-null, MakeLetters lays out these blocks and ignores text. Wrapping
        /// rewrites the blocks' text in place.
        /// </summary>
        protected TextBlock[] text_blocks;

        /// <summary>
        /// Shared by every label. It is raised by FontTextureRebuildCallback and compared against
        /// each label's last_font_revision_id.
        /// </summary>
        protected static int font_revision_id = 0;
        protected static int font_revision_change_frame;
        protected static Color32 _invisibleColor = new Color32(0, 0, 0, 0);
        static int last_make_letter_frame = 0;
        /// <summary>
        /// Normal written to every vertex, and the UV given to every corner of an invisible letter.
        /// </summary>
        public Vector3 v_forward = Vector3.forward;
        public Vector3 v_zero = Vector3.zero;

        /// <summary>
        /// Snapshots of the inspector values, used by CheckEditModeUpdate to spot changes made
        /// outside play mode.
        /// </summary>
        protected string last_string;
        protected Color last_color;
        protected int last_font_size;
        protected HAlign last_halign;
        protected VAlign last_valign;
        protected QueueTag last_render_queue;
        protected int last_render_queue_offset;
        protected bool last_outline;
        protected Vector2 last_outline_offset;
        protected Color last_outline_color;
        protected float last_addtional_line_height;
        /// <summary>
        /// Largest running line width reached while laying out text blocks. SetText and
        /// SetTextBlocks reset it to zero, and the plain-text path never updates it.
        /// </summary>
        protected float max_character_line_size = 0f;
        Shader default_font_shader;

        /// <summary>
        /// Outside play mode, compares every inspector field with its snapshot, stores the new
        /// value and marks a rebuild on any difference. In both modes, a changed font revision
        /// hides the renderer and marks a rebuild. This method does not update
        /// last_font_revision_id; MakeLetters does.
        /// </summary>
        void CheckEditModeUpdate()
        {
            if (!Application.isPlaying)
            {
                if (last_string != text)
                {
                    last_string = text;
                    rebuild_letters = true;
                }

                if (last_color != color)
                {
                    last_color = color;
                    rebuild_letters = true;
                }

                if (last_font_size != font_size)
                {
                    last_font_size = font_size;
                    rebuild_letters = true;
                }

                if (last_halign != halign)
                {
                    last_halign = halign;
                    rebuild_letters = true;
                }

                if (last_valign != valign)
                {
                    last_valign = valign;
                    rebuild_letters = true;
                }

                if (last_render_queue != render_queue)
                {
                    last_render_queue = render_queue;
                    rebuild_letters = true;
                }

                if (last_render_queue_offset != render_queue_offset)
                {
                    last_render_queue_offset = render_queue_offset;
                    rebuild_letters = true;
                }

                if (last_outline != outline)
                {
                    last_outline = outline;
                    rebuild_letters = true;
                }

                if (last_outline_offset != outline_offset)
                {
                    last_outline_offset = outline_offset;
                    rebuild_letters = true;
                }

                if (last_outline_color != outline_color)
                {
                    last_outline_color = outline_color;
                    rebuild_letters = true;
                }

                if (last_addtional_line_height != additional_line_height)
                {
                    // Negative extra spacing is clamped to zero here, so lines cannot overlap
                    // through the inspector.
                    if (additional_line_height < 0)
                        additional_line_height = 0;
                    last_addtional_line_height = additional_line_height;
                    rebuild_letters = true;
                }

                // The renderer stays hidden until UpdateMesh enables it again after relayout.
                if (last_font_revision_id != font_revision_id)
                {
                    mr.enabled = false;
                    rebuild_letters = true;
                }
            }
            else
            {
                if (last_font_revision_id != font_revision_id)
                {
                    mr.enabled = false;
                    rebuild_letters = true;
                }
            }
        }

        /// <summary>
        /// Looks up the font shader once, forces a first layout and records the inspector font as
        /// org_font before any language renewal replaces font.
        /// </summary>
        public virtual void Awake()
        {
            if (default_font_shader == null)
            {
                default_font_shader = Shader.Find("DSCommon/UI/Font");
            }

            rebuild_letters = true;
            dont_renew_option.org_font = font;
        }

        public virtual void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// The order matters. Components are cached first, then font revision changes are detected,
        /// then layout and any reserved ellipsis run, then letters are clipped if the transform
        /// moved, and the mesh is built last. A fresh layout always gets clipped because
        /// MakeLetters sets tr.hasChanged.
        /// </summary>
        void LateUpdate()
        {
            if (tr == null)
            {
                CacheComponents();
            }

            if (last_font_revision_id != font_revision_id)
            {
                rebuild_letters = true;
                mr.enabled = false;
            }


            if (rebuild_letters)
            {
                // check_clipper_time of 0 means no check is scheduled yet, so the first check
                // happens right away and later checks wait 0.1 s. For example, a check at time 5.0
                // that finds the label outside returns and retries at 5.1. Both return paths also
                // skip clipping and the mesh update for this frame.
                if(check_clipper_at_build_letter)
                {
                    if(clipper != null)
                    {
                        if(check_clipper_time == 0)
                        {
                            check_clipper_time = Time.time;
                        }

                        if(Time.time >= check_clipper_time)
                        {
                            check_clipper_time = Time.time + 0.1f;
                            if (clipper.IsPositionInside(tr.position))
                            {

                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                }

                MakeLetters();

                // This runs after MakeLetters because SetTextEllipsis looks for the line breaks
                // that wrapping wrote into text_blocks. It then asks for another layout, which
                // happens on the next LateUpdate.
                if (reserve_set_text_ellipsis)
                {
                    reserve_set_text_ellipsis = false;
                    SetTextEllipsis();
                }
            }

            // clipper takes priority, and ClipLetters runs the parent stage itself. Clearing
            // hasChanged means clipping runs again only after the next move or the next layout.
            if (tr.hasChanged)
            {
                if (clipper != null)
                {
                    ClipLetters();
                }
                else if (clipper_parent != null)
                {
                    ClipParentLetters();
                }

                tr.hasChanged = false;
            }

            if (update_mesh)
            {
                UpdateMesh();
            }
        }

        /// <summary>
        /// Called only in play mode from MakeLetters. It picks the font for the current language,
        /// either through the per-label option set or through MultiLangTable.RenewFont.
        /// </summary>
        void RenewFont()
        {
            if(dont_renew_font == true)
            {
                font = dont_renew_option.RenewFont((int)MultiLangTable.instance.cur_language);
            }
            else
            {
                font = MultiLangTable.RenewFont(font);
            }
        }

        /// <summary>
        /// Plans the text in two passes for each source. The first pass measures glyph widths and
        /// inserts line breaks wherever a line would pass max_line_width. The second pass emits a
        /// LetterMesh for each glyph the font has and records the width of each line. The letters
        /// are then aligned horizontally per line, offset by line, normalised by font_size, bounded
        /// and shifted vertically. Finally the method publishes letters and sets update_mesh.
        /// </summary>
        public virtual void MakeLetters()
        {
            rebuild_letters = false;
            // The revision is taken here, before any early return, so a missing font does not make
            // LateUpdate retry every frame.
            last_font_revision_id = font_revision_id;

            if (text == null)
            {
                if (text_blocks == null)
                    return;
            }

            if (font == null)
            {
                return;
            }


            // For example, 200 becomes 128 and 4 becomes 8, and the field itself keeps the clamped
            // value.
            if (font_size < 8)
                font_size = 8;

            if (font_size > 128)
                font_size = 128;


            // Wrapping edits str_backup, so the text field keeps the caller's string.
            // blocks_backup is the same array as text_blocks, so the block texts themselves are
            // rewritten.
            string str_backup = text;
            var blocks_backup = text_blocks;

            if(Application.isPlaying)
            {
                RenewFont();
            }

            // Makes LateUpdate clip the new letters in the same frame.
            tr.hasChanged = true;
            List<LetterMesh> lists = new List<LetterMesh>();
            line_size_list.Clear();
            Vector2 v_size = new Vector2(0, 1);
            int letter_count = 0;

            letter_count = 0;
            float x = 0;
            int line_count = 0;

            // When AppendChars returns true, the reference glyph is added as well and the atlas is
            // rebuilt at this size, so the GetCharacterInfo calls below can find the glyphs.
            FontManager.FontData fd = FontManager.GetFontData(font);
            if (fd.AppendChars(font_size, str_backup))
            {
                bool b = fd.AppendChars(font_size, "하");
                fd.BuildTexture(font_size);
            }

            // Reference glyph. After layout, its vertical extent widens total_begin.y and
            // total_end.y, so the bounds have at least one glyph's height.
            CharacterInfo ci;
            bool result = font.GetCharacterInfo('하', out ci, font_size);


            // The blocks continue one another on the same line. last_x_pos holds the pen position
            // at which the current block began, and x is reset for measuring inside the block.
            if (blocks_backup != null)
            {
                foreach (TextBlock tb in blocks_backup)
                {
                    bool multi_new_line = false;
                    float last_x_pos = x;
                    float last_x = x;
                    x = 0;
                    // Scans the block until the first overflow, rewrites the block text with a
                    // break and rescans from the start until a scan completes. The choices are:
                    // replace the last space with '\n'; otherwise, if the block began mid-line,
                    // move the whole block to a new line with a leading '\n', replacing a leading
                    // space, without rescanning; otherwise break just before the glyph that
                    // overflows.
                    do
                    {
                        multi_new_line = false;
                        int last_space = 0;
                        for (int i = 0; i < tb.text.Length; ++i)
                        {
                            char ch = tb.text[i];
                            if (ch == '\n')
                            {
                                last_x = 0;
                                x = 0;
                                last_space = 0;
                                continue;
                            }

                            if (ch == ' ')
                            {
                                last_space = i;
                            }

                            CharacterInfo info;

                            // A glyph the font lacks is measured as font_size wide in this scan.
                            if (font.GetCharacterInfo(ch, out info, font_size) == false)
                            {
                                // Example with max_line_width 100 and glyphs 20 wide, including
                                // the space: in "ab cd ef", the pen reaches 100 at 'd', which
                                // fits. The space at index 5 would reach 120, so it becomes '\n'
                                // and the scan restarts.
                                if (max_line_width > 0 && last_x + x + font_size > max_line_width)
                                {
                                    if (last_space > 0)
                                    {
                                        tb.text = tb.text.Remove(last_space, 1);
                                        tb.text = tb.text.Insert(last_space, "\n");
                                        last_x = last_x_pos;
                                        x = 0;
                                        multi_new_line = true;
                                        break;
                                    }
                                    else if (last_x_pos != 0)
                                    {
                                        if (tb.text[0] == ' ')
                                        {
                                            tb.text = tb.text.Remove(0, 1);
                                            tb.text = tb.text.Insert(0, "\n");
                                        }
                                        else
                                        {
                                            tb.text = tb.text.Insert(0, "\n");
                                        }

                                        last_x = last_x_pos;
                                        x = 0;
                                        break;
                                    }
                                    else
                                    {
                                        tb.text = tb.text.Insert(i, "\n");
                                        last_x = last_x_pos;
                                        x = 0;
                                        multi_new_line = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    x += font_size;
                                }
                            }
                            else
                            {
                                if (max_line_width > 0 && last_x + x + info.width > max_line_width)
                                {
                                    if (last_space > 0)
                                    {
                                        tb.text = tb.text.Remove(last_space, 1);
                                        tb.text = tb.text.Insert(last_space, "\n");
                                        last_x = last_x_pos;
                                        x = 0;
                                        multi_new_line = true;
                                        break;
                                    }
                                    else if (last_x_pos != 0)
                                    {
                                        if (tb.text[0] == ' ')
                                        {
                                            tb.text = tb.text.Remove(0, 1);
                                            tb.text = tb.text.Insert(0, "\n");
                                        }
                                        else
                                        {
                                            tb.text = tb.text.Insert(0, "\n");
                                        }

                                        last_x = last_x_pos;
                                        x = 0;
                                        break;
                                    }
                                    else
                                    {
                                        tb.text = tb.text.Insert(i, "\n");
                                        last_x = last_x_pos;
                                        x = 0;
                                        multi_new_line = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    x += info.width;
                                }
                            }
                        }

                        // Underscores are drawn as spaces. They turn into spaces only after a
                        // scan, so a later rescan may break at them.
                        tb.text = tb.text.Replace("_", " ");
                    } while (multi_new_line);

                    // The wrapped block text is added to the atlas before the emit pass reads
                    // glyph metrics.
                    fd.AppendChars(font_size, tb.text);
                    fd.BuildTexture(font_size);
                    // The emit pass starts at the pen position where the block began, so a block
                    // continuing a line adds to that line's width.
                    x = last_x_pos;

                    for (int i = 0; i < tb.text.Length; ++i)
                    {
                        char ch = tb.text[i];

                        // A newline closes the line. Its width goes into line_size_list and later
                        // glyphs get the next line_index.
                        if (ch == '\n')
                        {
                            line_size_list.Add(x);
                            x = 0;
                            ++v_size.y;
                            v_size.y += additional_line_height;
                            ++line_count;
                            continue;
                        }

                        CharacterInfo info;

                        // In the emit pass, glyphs missing from the font produce no letter and no
                        // advance.
                        if (font.GetCharacterInfo(ch, out info, font_size) == false)
                            continue;

                        x += info.width;
                        v_size.x = Mathf.Max(v_size.x, x);

                        LetterMesh lm = new LetterMesh();
                        lm.char_value = ch;
                        lm.char_info = info;
                        lm.index = letter_count;
                        lm.line_index = line_count;
                        // In this path the colour comes from the block, and the colour field is
                        // not used.
                        lm.color = tb.color;
                        lm.color_outline = outline_color;
                        ++letter_count;

                        lists.Add(lm);

                        if (max_character_line_size < x)
                        {
                            max_character_line_size = x;
                        }
                    }
                }

                // Closes the last line. For n newlines across all blocks, line_size_list ends up
                // with n + 1 entries, matching the largest line_index + 1.
                line_size_list.Add(x);
            }
            else
            {

                // Plain text uses the same measure-and-rescan loop, but breaks are written as
                // "\r\n", glyphs missing from the font are not measured, and there is no
                // whole-block move.
                bool multi_new_line = false;
                float last_x = x;
                do
                {
                    multi_new_line = false;
                    int last_space = 0;
                    for (int i = 0; i < str_backup.Length; ++i)
                    {
                        char ch = str_backup[i];

                        if (ch == '\n')
                        {
                            x = 0;
                            last_space = 0;
                            continue;
                        }

                        if (ch == ' ')
                        {
                            last_space = i;
                        }

                        CharacterInfo info;

                        if (font.GetCharacterInfo(ch, out info, font_size) == false)
                        {
                            continue;
                        }

                        if (max_line_width > 0 && x + info.width > max_line_width)
                        {
                            if (last_space > 0)
                            {
                                str_backup = str_backup.Remove(last_space, 1);
                                str_backup = str_backup.Insert(last_space, "\r\n");
                                x = last_x;
                                multi_new_line = true;
                            }
                            else
                            {
                                str_backup = str_backup.Insert(i, "\r\n");
                                x = last_x;
                                multi_new_line = true;
                            }
                            break;
                        }

                        x += info.width;
                    }
                } while (multi_new_line);
                x = last_x;

                bool b = fd.AppendChars(font_size, str_backup);
                fd.BuildTexture(font_size);

                for (int i = 0; i < str_backup.Length; ++i)
                {
                    // For example, max_length 5 with "Hello world" emits only "Hello".
                    if (max_length != -1)
                    {
                        if (letter_count >= max_length) break;
                    }

                    char ch = str_backup[i];

                    if (ch == '\n')
                    {
                        line_size_list.Add(x);
                        x = 0;
                        ++v_size.y;
                        ++line_count;
                        continue;
                    }

                    CharacterInfo info;

                    if (font.GetCharacterInfo(ch, out info, font_size) == false)
                        continue;

                    x += info.width;
                    v_size.x = Mathf.Max(v_size.x, x);

                    LetterMesh lm = new LetterMesh();
                    lm.char_value = ch;
                    lm.char_info = info;
                    lm.index = letter_count;
                    lm.line_index = line_count;
                    lm.color = color;
                    lm.color_outline = outline_color;
                    ++letter_count;

                    lists.Add(lm);
                }

                line_size_list.Add(x);

            }

            // v is the pen. v.y stays 0 here, because each line's vertical offset is added from
            // line_index below.
            Vector2 v = Vector2.zero;

            total_begin = new Vector2(v.x / font_size, v.y / font_size);
            total_end = new Vector2(v.x / font_size, v.y / font_size);

            int index = -1;
            foreach (LetterMesh lm in lists)
            {
                if (index != lm.line_index)
                {
                    x = line_size_list[lm.line_index];

                    switch (halign)
                    {
                        case HAlign.Right:
                            v.x = -x;
                            break;

                        case HAlign.Center:
                            v.x = (float)x * -0.5f;
                            break;

                        case HAlign.Left:
                            v.x = 0;
                            break;
                    }
                    index = lm.line_index;
                }
                // The glyph's corners are the pen position plus the CharacterInfo vertex
                // rectangle, and the pen then advances by the glyph's width.
                lm.pos1 = new Vector2(v.x + lm.char_info.vert.xMin, v.y + lm.char_info.vert.yMin);
                lm.pos2 = new Vector2(v.x + lm.char_info.vert.xMax, v.y + lm.char_info.vert.yMax);
                lm.uv1 = new Vector2(lm.char_info.uv.xMin, lm.char_info.uv.yMin);
                lm.uv2 = new Vector2(lm.char_info.uv.xMax, lm.char_info.uv.yMax);

                v.x += lm.char_info.width;

                lm.pos1.y += -lm.line_index * font_size * (1f + additional_line_height);
                lm.pos2.y += -lm.line_index * font_size * (1f + additional_line_height);

                // Dividing by font_size makes the layout independent of size: a glyph 32 px tall
                // at size 32 becomes 1 unit tall.
                lm.pos1.x /= font_size;
                lm.pos1.y /= font_size;
                lm.pos2.x /= font_size;
                lm.pos2.y /= font_size;

                total_begin.x = Mathf.Min(total_begin.x, lm.pos1.x);
                total_end.x = Mathf.Max(total_end.x, lm.pos2.x);
                total_begin.y = Mathf.Min(total_begin.y, lm.pos2.y);
                total_end.y = Mathf.Max(total_end.y, lm.pos1.y);

                // The clipped copies start as the full glyph, and the clip stages replace them
                // later.
                lm.clipped_pos1 = new Vector2(lm.pos1.x, lm.pos1.y);
                lm.clipped_pos2 = new Vector2(lm.pos2.x, lm.pos2.y);
                lm.clipped_uv1 = new Vector2(lm.uv1.x, lm.uv1.y);
                lm.clipped_uv2 = new Vector2(lm.uv2.x, lm.uv2.y);
            }


            total_begin.y = Mathf.Min(total_begin.y, ci.vert.yMin / font_size);
            total_end.y = Mathf.Max(total_end.y, ci.vert.yMax / font_size);

            // Example: with total_begin.y = -1.2 and total_end.y = 0.3, Top gives v.y = -0.3,
            // Bottom gives +1.2 and Center gives +0.45.
            switch (valign)
            {
                case VAlign.Top:
                    v.y = -total_end.y;
                    break;

                case VAlign.Bottom:
                    v.y = -total_begin.y;
                    break;

                case VAlign.Center:
                    v.y = -(total_end.y + total_begin.y) / 2;
                    break;
            }

            // The same shift goes to the raw positions, the clipped positions and the bounds, so
            // later clipping starts from aligned rectangles.
            if (v.y != 0)
            {
                foreach (LetterMesh lm in lists)
                {
                    lm.pos1.y += v.y;
                    lm.pos2.y += v.y;
                    lm.clipped_pos1.y += v.y;
                    lm.clipped_pos2.y += v.y;
                }
                total_begin.y += v.y;
                total_end.y += v.y;
            }

            letters = lists.ToArray();

            update_mesh = true;

        
            // Any later rebuild of this font's texture raises the shared revision, so every label
            // relays out. Assigning the delegate replaces whatever callback was set on this font
            // before.
            font.textureRebuildCallback = FontTextureRebuildCallback;
        }


        /// <summary>
        /// The line of msg that starts at idx, wrapped to max_line_width as MakeLetters wraps plain
        /// text: at a newline, else at the last space, else before the glyph that overflows. idx
        /// moves to the next line's start, or to -1 after the last line.
        /// </summary>
        public string BuildLineString(ref int idx, string msg)
        {
            int start = idx;
            int last_space = -1;
            float x = 0;

            // The whole message is put into the atlas at font_size before widths are read.
            FontManager.FontData fd = FontManager.GetFontData(font);
            if (fd.AppendChars(font_size, msg))
            {
                fd.BuildTexture(font_size);
            }

            for (int i = start; i < msg.Length; ++i)
            {
                char ch = msg[i];
                if (ch == '\n')
                {
                    idx = i + 1;
                    return msg.Substring(start, i - start);
                }

                if (ch == ' ')
                {
                    last_space = i;
                }

                CharacterInfo info;
                if (font.GetCharacterInfo(ch, out info, font_size) == false)
                {
                    continue;
                }

                // The i > start condition keeps at least one glyph on every line, so idx always
                // moves forward. For example, "aa bb" with glyphs 10 wide and a width of 35
                // returns "aa" and sets idx to 3.
                if (max_line_width > 0 && x + info.width > max_line_width && i > start)
                {
                    // A space at the very start of the line does not count as a break point, since
                    // breaking there would return an empty line.
                    if (last_space > start)
                    {
                        idx = last_space + 1;
                        return msg.Substring(start, last_space - start);
                    }
                    idx = i;
                    return msg.Substring(start, i - start);
                }

                x += info.width;
            }

            idx = -1;
            return msg.Substring(start);
        }


        /// <summary>
        /// Set by Reserve_SetTextEllipsis and read by LateUpdate, so the cut happens after the next
        /// layout has written its wrap breaks.
        /// </summary>
        bool reserve_set_text_ellipsis = false;
        public void Reserve_SetTextEllipsis()
        {
            reserve_set_text_ellipsis = true;
        }


        /// <summary>
        /// Keeps the blocks up to the first one whose text has a '\n' at index 1 or later,
        /// truncates that block ahead of the newline and appends a white "..." block. If no such
        /// newline exists, the blocks are kept as they are. A break at index 0, written when a
        /// whole block is moved to a new line, is not counted. A rebuild is requested in every
        /// case.
        /// </summary>
        public void SetTextEllipsis()
        {
            if (text_blocks != null)
            {
                List<TextBlock> list_t_blocks = new List<TextBlock>();

                bool over = false;
                foreach (TextBlock t in text_blocks)
                {
  
                    if (over)
                    {
                        break;
                    }

                    for (int i = 1; i < t.text.Length; i++)
                    {
                        char ch = t.text[i];
                        if (ch == '\n')
                        {
                            t.text = t.text.Substring(0, i - 1);
                            over = true;
                            break;
                        }
                    }

                    list_t_blocks.Add(t);
                    
                }

                if(over)
                {
                    TextBlock append_block = new TextBlock();
                    append_block.text = "...";
                    append_block.color = Color.white;
                    list_t_blocks.Add(append_block);
                }

                text_blocks = list_t_blocks.ToArray();
            }
            rebuild_letters = true;   
        }

        /// <summary>
        /// Returns the widest laid-out line in font pixel units, not normalised, or 0 before any
        /// layout.
        /// </summary>
        public float GetCurLineWidth()
        {
            if (line_size_list.Count > 0)
            {
                float largest_w = 0.0f;

                foreach (float line_width in line_size_list)
                {
                    if (largest_w < line_width)
                        largest_w = line_width;
                }

                return largest_w;
            }

            return 0.0f;
        }

        /// <summary>
        /// Writes one quad per letter into fresh arrays. With outline on, pass 0 fills slots 0 to
        /// n-1 with copies shifted by outline_offset in the outline colour, and pass 1 fills slots
        /// n to 2n-1 with the text colour, so the body's triangles come later in the index array.
        /// For example, 3 letters with outline give 24 vertices and 36 indices, and letter 1 in
        /// pass 1 uses v_index 16 and t_index 24.
        /// </summary>
        public virtual void UpdateMesh()
        {
            update_mesh = false;

            Vector3[] vertices;
            Vector3[] normals;
            Vector2[] uv;
            Color32[] colors32;
            int[] triangles;

            int mul = 1;
            if (outline)
            {
                vertices = new Vector3[letters.Length * 4 * 2];
                normals = new Vector3[letters.Length * 4 * 2];
                uv = new Vector2[letters.Length * 4 * 2];
                colors32 = new Color32[letters.Length * 4 * 2];
                triangles = new int[letters.Length * 6 * 2];
                mul = 2;
            }
            else
            {
                vertices = new Vector3[letters.Length * 4];
                normals = new Vector3[letters.Length * 4];
                uv = new Vector2[letters.Length * 4];
                colors32 = new Color32[letters.Length * 4];
                triangles = new int[letters.Length * 6];
                mul = 1;
            }

            for (int i = 0; i < mul; ++i)
            {
                foreach (LetterMesh lm in letters)
                {
                    // Corner order is bottom-left, bottom-right, top-left, top-right, and the two
                    // triangles are (0, 1, 2) and (1, 3, 2).
                    int v_index = (lm.index + i * letters.Length) * 4;
                    int t_index = (lm.index + i * letters.Length) * 6;

                    vertices[v_index] = new Vector3(lm.clipped_pos1.x, lm.clipped_pos1.y);
                    vertices[v_index + 1] = new Vector3(lm.clipped_pos2.x, lm.clipped_pos1.y);
                    vertices[v_index + 2] = new Vector3(lm.clipped_pos1.x, lm.clipped_pos2.y);
                    vertices[v_index + 3] = new Vector3(lm.clipped_pos2.x, lm.clipped_pos2.y);

                    normals[v_index] = v_forward;
                    normals[v_index + 1] = v_forward;
                    normals[v_index + 2] = v_forward;
                    normals[v_index + 3] = v_forward;

                    if (outline && i == 0)
                    {
                        //outline을 그릴때는 본문을 그리기전이니까 본문을 그릴 때 영향을 줘서는 안됨.
                        vertices[v_index + 0].x += outline_offset.x;
                        vertices[v_index + 0].y += outline_offset.y;
                        vertices[v_index + 1].x += outline_offset.x;
                        vertices[v_index + 1].y += outline_offset.y;
                        vertices[v_index + 2].x += outline_offset.x;
                        vertices[v_index + 2].y += outline_offset.y;
                        vertices[v_index + 3].x += outline_offset.x;
                        vertices[v_index + 3].y += outline_offset.y;
                    }

                    // Invisible letters keep their slot, so the indices stay valid, but get
                    // transparent vertices.
                    if (lm.clip_state == ClipState.Invisible)
                    {
                        uv[v_index] = v_zero;
                        uv[v_index + 1] = v_zero;
                        uv[v_index + 2] = v_zero;
                        uv[v_index + 3] = v_zero;
                        colors32[v_index] = _invisibleColor;
                        colors32[v_index + 1] = _invisibleColor;
                        colors32[v_index + 2] = _invisibleColor;
                        colors32[v_index + 3] = _invisibleColor;
                    }
                    else
                    {
                        // The corner-to-UV mapping differs when CharacterInfo marks the glyph as
                        // flipped in the atlas.
                        if (lm.char_info.flipped)
                        {
                            uv[v_index] = new Vector2(lm.clipped_uv2.x, lm.clipped_uv1.y);
                            uv[v_index + 1] = new Vector2(lm.clipped_uv2.x, lm.clipped_uv2.y);
                            uv[v_index + 2] = new Vector2(lm.clipped_uv1.x, lm.clipped_uv1.y);
                            uv[v_index + 3] = new Vector2(lm.clipped_uv1.x, lm.clipped_uv2.y);
                        }
                        else
                        {
                            uv[v_index] = new Vector2(lm.clipped_uv1.x, lm.clipped_uv2.y);
                            uv[v_index + 1] = new Vector2(lm.clipped_uv2.x, lm.clipped_uv2.y);
                            uv[v_index + 2] = new Vector2(lm.clipped_uv1.x, lm.clipped_uv1.y);
                            uv[v_index + 3] = new Vector2(lm.clipped_uv2.x, lm.clipped_uv1.y);
                        }

                        if (outline && i == 0)
                        {
                            colors32[v_index] = lm.color_outline;
                            colors32[v_index + 1] = lm.color_outline;
                            colors32[v_index + 2] = lm.color_outline;
                            colors32[v_index + 3] = lm.color_outline;
                        }
                        else
                        {
                            colors32[v_index] = lm.color;
                            colors32[v_index + 1] = lm.color;
                            colors32[v_index + 2] = lm.color;
                            colors32[v_index + 3] = lm.color;
                        }
                    }

                    triangles[t_index] = v_index;
                    triangles[t_index + 1] = v_index + 1;
                    triangles[t_index + 2] = v_index + 2;
                    triangles[t_index + 3] = v_index + 1;
                    triangles[t_index + 4] = v_index + 3;
                    triangles[t_index + 5] = v_index + 2;
                }
            }

            Mesh mesh;
            // In play mode the filter's mesh is reused and cleared. In edit mode a new mesh is
            // made on every update.
            if (Application.isPlaying)
            {
                if (mf.mesh == null)
                {
                    mesh = new Mesh();
                    mf.mesh = mesh;
                }
                else
                {
                    mesh = mf.mesh;
                }
            }
            else
            {
                mesh = new Mesh();
                mf.mesh = mesh;
            }

            // An empty vertex array means no glyph was emitted. If there was something to show,
            // layout is retried on the next LateUpdate, and the renderer stays hidden until then.
            if (vertices.Length > 0)
            {
                mesh.Clear();
                mesh.vertices = vertices;
                mesh.normals = normals;
                mesh.uv = uv;
                mesh.colors32 = colors32;
                mesh.triangles = triangles;
                // This flag is also what OnDestroy checks before destroying the mesh.
                mesh.hideFlags = HideFlags.HideAndDontSave;

                bool b = MatManager.RenewMaterial(mr, GetShader(), font.material.mainTexture, (int)render_queue + render_queue_offset);
                mr.enabled = true;

                // While fading, a fresh fade copy is made from whatever material the renderer now
                // holds, keeping the current fade colour.
                if (alpha_fading)
                {
                    CreateAlphaFadingMaterial();
                }

                MarkGarbageCollect();
            }
            else
            {
                if ((text != null && text.Length > 0) || text_blocks != null)
                {
                    rebuild_letters = true;
                }
                mr.enabled = false;
            }

            revision_id++;
        }

        /// <summary>
        /// Virtual so that a subclass can draw with another shader. Both UpdateMesh and
        /// EndAlphaFading use it.
        /// </summary>
        public virtual Shader GetShader()
        {
            return default_font_shader;
        }

        /// <summary>
        /// Red marks total_begin and yellow marks total_end, both moved to world space through the
        /// transform.
        /// </summary>
        public virtual void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.TransformPoint(new Vector3(total_begin.x, total_begin.y)), 0.005f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.TransformPoint(new Vector3(total_end.x, total_end.y)), 0.005f); ;
        }

        /// <summary>
        /// The yellow line shows the max_line_width span and the green line, at y = -0.2, shows the
        /// widest laid-out line. Both are placed from localPosition.x according to halign and
        /// scaled by 0.001 on x before TransformPoint. For example, with a width of 10, font_size
        /// 32, Center and x = 0, the yellow line runs from -0.16 to 0.16.
        /// </summary>
        public void OnDrawGizmos()
        {
            if (draw_gizmo == false)
                return;

            {
                float begin = 0;
                float end = 0;

                switch (halign)
                {
                    case HAlign.Right:
                        begin = transform.localPosition.x;
                        end = transform.localPosition.x - (this.max_line_width * font_size);
                        break;

                    case HAlign.Center:
                        begin = transform.localPosition.x - (this.max_line_width * font_size) * 0.5f;
                        end = transform.localPosition.x + (this.max_line_width * font_size) * 0.5f;
                        break;

                    case HAlign.Left:
                        begin = transform.localPosition.x;
                        end = transform.localPosition.x + (this.max_line_width * font_size);
                        break;
                }

                Vector3 vb = new Vector3(begin, 0, 0);
                Vector3 ve = new Vector3(end, 0, 0);

                vb.x = vb.x * 0.001f;
                ve.x = ve.x * 0.001f;

                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(
                transform.TransformPoint(vb),
                transform.TransformPoint(ve)
                );
            }


            // This local hides the field of the same name and holds the widest entry of
            // line_size_list.
            float max_line_width = 0.0f;
            foreach (float line_width in line_size_list)
            {
                if (max_line_width < line_width)
                    max_line_width = line_width;
            }

            {
                float begin = 0;
                float end = 0;

                switch (halign)
                {
                    case HAlign.Right:
                        begin = transform.localPosition.x;
                        end = transform.localPosition.x - (max_line_width * font_size);
                        break;

                    case HAlign.Center:
                        begin = transform.localPosition.x - (max_line_width * font_size) * 0.5f;
                        end = transform.localPosition.x + (max_line_width * font_size) * 0.5f;
                        break;

                    case HAlign.Left:
                        begin = transform.localPosition.x;
                        end = transform.localPosition.x + (max_line_width * font_size);
                        break;
                }

                Vector3 vb = new Vector3(begin, -0.2f, 0);
                Vector3 ve = new Vector3(end, -0.2f, 0);

                vb.x = vb.x * 0.001f;
                ve.x = ve.x * 0.001f;

                Gizmos.color = Color.green;
                Gizmos.DrawLine(
                transform.TransformPoint(vb),
                transform.TransformPoint(ve)
                );
            }
        }

        /// <summary>
        /// Tests the whole text box against clipper first. Visible on this call and the last leaves
        /// the letters as they are and runs only the parent stage. Invisible on both hides the
        /// renderer and cancels any pending mesh update. On any other change, every letter is
        /// clipped again from its unclipped rectangle, the parent stage runs, and the mesh is
        /// rebuilt unless the parent's last state is Invisible.
        /// </summary>
        void ClipLetters()
        {
            if (letters == null)
            {
                last_clip_state = ClipState.Invisible;
                return;
            }

            ClipState clip_state;

            Vector2 clipped_pos1 = new Vector2(total_begin.x, total_begin.y);
            Vector2 clipped_pos2 = new Vector2(total_end.x, total_end.y);
            Vector2 clipped_uv1 = new Vector2(0, 0);
            Vector2 clipped_uv2 = new Vector2(1, 1);

            // The renderer is enabled before the test, and every hidden outcome below disables it
            // again.
            mr.enabled = true;
            clip_state = clipper.ClipRect(tr, ref clipped_pos1, ref clipped_pos2, ref clipped_uv1, ref clipped_uv2);

            //변경된게 없으면 멈춘다.
            if (clip_state == ClipState.Visible && last_clip_state == ClipState.Visible)
            {
                ClipParentLetters();
                return;
            }
            else if (clip_state == ClipState.Invisible && last_clip_state == ClipState.Invisible)
            {
                mr.enabled = false;
                update_mesh = false;
                return;
            }

            last_clip_state = clip_state;

            if (clip_state == ClipState.Invisible)
            {
                mr.enabled = false;
                update_mesh = false;
                return;
            }

            // Each letter restarts from its unclipped rectangle, so clipping never builds up
            // across calls.
            foreach (LetterMesh lm in letters)
            {
                lm.clipped_pos1 = new Vector2(lm.pos1.x, lm.pos1.y);
                lm.clipped_pos2 = new Vector2(lm.pos2.x, lm.pos2.y);
                lm.clipped_uv1 = new Vector2(lm.uv1.x, lm.uv1.y);
                lm.clipped_uv2 = new Vector2(lm.uv2.x, lm.uv2.y);

                if (lm.char_info.flipped)
                {
                    lm.clip_state = clipper.ClipRect_UVFlipped(tr, ref lm.clipped_pos1, ref lm.clipped_pos2, ref lm.clipped_uv1, ref lm.clipped_uv2);
                }
                else
                {
                    lm.clip_state = clipper.ClipRect(tr, ref lm.clipped_pos1, ref lm.clipped_pos2, ref lm.clipped_uv1, ref lm.clipped_uv2);
                }
            }

            ClipParentLetters();

            if (clipper_parent != null)
            {
                //parent가 invisible상태면 아예 진입하지 않는다.
                if (last_clip_state_parent == ClipState.Invisible)
                {
                    return;
                }
            }

            update_mesh = true;
        }


        //단계적으로 clip은 되어도 계속 invisible이 되거나 그런 상황이 발생함.
        //우선 clipper한번 거친후 parent한번더 거치는 형식임.

        public void ClipParentLetters()
        {
            if (clipper_parent != null)
            {
                ClipState clip_state;

                Vector2 clipped_pos1 = new Vector2(total_begin.x, total_begin.y);
                Vector2 clipped_pos2 = new Vector2(total_end.x, total_end.y);
                Vector2 clipped_uv1 = new Vector2(0, 0);
                Vector2 clipped_uv2 = new Vector2(1, 1);

                clip_state = clipper_parent.ClipRect(tr, ref clipped_pos1, ref clipped_pos2, ref clipped_uv1, ref clipped_uv2);

                //변경된게 없으면 멈춘다.
                if (clip_state == ClipState.Visible && last_clip_state_parent == ClipState.Visible)
                {
                    return;
                }
                else if (clip_state == ClipState.Invisible && last_clip_state_parent == ClipState.Invisible)
                {
                    mr.enabled = false;
                    last_clip_state_parent = clip_state;
                    return;
                }

                last_clip_state_parent = clip_state;

                if (clip_state == ClipState.Invisible)
                {
                    mr.enabled = false;
                    update_mesh = false;
                    return;
                }

                // Per-letter parent clipping runs when there is no first clipper, or when its box
                // reaches past the parent's box on x; otherwise the first clipper's result is kept.
                if (clipper == null ||
                    clipper.GetComponent<BoxCollider>().bounds.max.x > clipper_parent.GetComponent<BoxCollider>().bounds.max.x ||
                    clipper.GetComponent<BoxCollider>().bounds.min.x < clipper_parent.GetComponent<BoxCollider>().bounds.min.x)
                {
                    foreach (LetterMesh lm in letters)
                    {
                        lm.clipped_pos1 = new Vector2(lm.pos1.x, lm.pos1.y);
                        lm.clipped_pos2 = new Vector2(lm.pos2.x, lm.pos2.y);
                        lm.clipped_uv1 = new Vector2(lm.uv1.x, lm.uv1.y);
                        lm.clipped_uv2 = new Vector2(lm.uv2.x, lm.uv2.y);

                        if (lm.char_info.flipped)
                        {
                            lm.clip_state = clipper_parent.ClipRect_UVFlipped(tr, ref lm.clipped_pos1, ref lm.clipped_pos2, ref lm.clipped_uv1, ref lm.clipped_uv2);
                        }
                        else
                        {
                            lm.clip_state = clipper_parent.ClipRect(tr, ref lm.clipped_pos1, ref lm.clipped_pos2, ref lm.clipped_uv1, ref lm.clipped_uv2);
                        }
                    }
                    update_mesh = true;
                }
            }
        }

        /// <summary>
        /// Fetches the transform, filter and renderer once. SetText and SetTextBlocks call it so
        /// that mr can be used before the first LateUpdate.
        /// </summary>
        void CacheComponents()
        {
            if (tr == null)
            {
                tr = transform;
            }

            if (mf == null)
            {
                mf = GetComponent<MeshFilter>();
            }

            if (mr == null)
            {
                mr = GetComponent<MeshRenderer>();
            }
        }

        /// <summary>
        /// Earliest Time.time for the next clipper check in LateUpdate. Zero means no check is
        /// scheduled.
        /// </summary>
        float check_clipper_time = 0;

        /// <summary>
        /// Static and shared by every label. Each label sees the new revision in LateUpdate, hides
        /// itself and lays out again. The frame of the change is also recorded.
        /// </summary>
        public static void FontTextureRebuildCallback()
        {
            ++font_revision_id;
            font_revision_change_frame = Time.frameCount;
        }



        /// <summary>
        /// The string table's key of the text: setting it shows that string in the current language.
        /// </summary>
        public string text_id
        {
            get { return _text_id; }
            set
            {
                _text_id = value;
                SetText(MultiLangTable.GetString(value));
            }
        }
        /// <summary>
        /// Backing store for text_id. Setting text, SetText or SetTextBlocks does not change it.
        /// </summary>
        string _text_id;

        /// <summary>
        /// Does nothing when the text is unchanged and no blocks are in use. Otherwise it hides the
        /// renderer until the next mesh is built. Null or empty text becomes a single space.
        /// </summary>
        public void SetText(string t)
        {
            CacheComponents();

            max_character_line_size = 0.0f;

            if (text != t || text_blocks != null)
            {
                rebuild_letters = true;
                mr.enabled = false;
            }
            else
                return;

            text = t;

            if (string.IsNullOrEmpty(text))
            {
                text = " ";
            }


            if ( auto_multi_line == MultilineType.Dot ) //마침표를 Dot기준으로 찍어내주는 코드..
            {
                // Each period becomes a period plus '\n', with the pieces trimmed. For example,
                // "Hi. Bye." becomes "Hi.\nBye.\n".
                string[] strs = text.Split(new char[] { '.' });
                text = string.Empty;

                for (int i = 0; i < strs.Length; ++i)
                { 
                    if (i == strs.Length - 1)
                    {
                        text += strs[i].Trim();
                    }
                    else
                    {
                        text += strs[i].Trim();
                        text += ".\n";
                    }
                }
            }

                
            // Clearing the blocks moves MakeLetters onto the plain-text path.
            text_blocks = null;
        }

        /// <summary>
        /// Always rebuilds, with no equality check. The array is kept as given, and wrapping later
        /// rewrites the text of its blocks.
        /// </summary>
        public void SetTextBlocks(TextBlock[] blocks)
        {
            CacheComponents();

            max_character_line_size = 0.0f;
            text_blocks = blocks;
            rebuild_letters = true;
            mr.enabled = false;
        }

        /// <summary>
        /// Only the plain-text path uses color, since text blocks carry their own colours. The
        /// renderer may still be null here, which is why it is checked.
        /// </summary>
        public void SetColor(Color nc)
        {
            if (color == nc)
                return;

            color = nc;
            rebuild_letters = true;
            if (mr != null)
            {
                mr.enabled = false;
            }
        }

        /// <summary>
        /// A run of text drawn in one colour. MakeLetters lays out the runs one after another on
        /// the same line.
        /// </summary>
        public class TextBlock
        {
            public Color32 color;
            public string text;

            public TextBlock(Color c, string t)
            {
                color = c;
                text = t;
            }

            public TextBlock()
            {
                text = string.Empty;
                color = Color.white;
            }
        }


        public enum MultilineType
        {
            None,
            Dot,
            Length,
        }

        /// <summary>
        /// Indexed by the character after '^' in MakeTextBlocks, counted from '0'. Entries past 9
        /// are reached by the characters after '9', such as ':' for index 10.
        /// </summary>
        public static Color[] palettes = new Color[]
        {
            Color.white,
            new Color(158.0f / 255.0f, 149.0f / 255.0f, 149.0f / 255.0f),
            new Color(71.0f / 255.0f , 99.0f / 255.0f , 190.0f / 255.0f),
            Color.red,
            new Color(0.3f , 0.0f , 0.0f),
            new Color(61.0f / 255.0f , 84.0f / 255.0f , 160.0f / 255.0f),
            Color.yellow,
            Color.green,
            Color.blue,
            Color.magenta,
            new Color(54.0f / 255.0f , 251.0f / 255.0f , 254.0f / 255.0f),
            new Color(252.0f / 255.0f , 252.0f / 255.0f , 73.0f / 255.0f),
            new Color(99.0f / 255.0f , 108.0f / 255.0f , 149.0f / 255.0f),
            new Color(85.0f / 255.0f , 60.0f / 255.0f , 63.0f / 255.0f),
            new Color(0.6f , 0.13f , 0.79f),
            new Color(136.0f / 255.0f , 195.0f / 255.0f , 27.0f / 255.0f),
            new Color(0.11f , 0.92f , 0.97f),
            Color.yellow,
            new Color(0.54f , 0.44f , 0.27f),
            new Color(255.0f / 255.0f , 128.0f / 255.0f , 0.0f / 255.0f),
            new Color(191.0f / 255.0f , 148.0f / 255.0f , 101.0f / 255.0f),
            new Color(56.0f / 255.0f , 63.0f / 255.0f , 59.0f / 255.0f),
            new Color(76.0f / 255.0f , 161.0f / 255.0f , 0.0f / 255.0f),
            new Color(176.0f / 255.0f , 171.0f / 255.0f , 171.0f / 255.0f),
            new Color(86.0f / 255.0f , 63.0f / 255.0f , 59.0f / 255.0f),
            new Color(130.0f / 255.0f , 209.0f / 255.0f , 10.0f / 255.0f),
        };

        /// <summary>
        /// Splits the text at each '^' followed by a character. The current block is closed, and a
        /// new one starts in the palette colour given by that character; an out-of-range index is
        /// logged and replaced by 0. A '^' at the very end closes the last block. With color_lock
        /// set, '^' is kept as plain text. Example: "A^3B" gives a white "A" and a red "B", and a
        /// leading "^3" gives an empty white first block.
        /// </summary>
        public static TextBlock[] MakeTextBlocks(string text, bool color_lock = false)
        {
            List<TextBlock> blocks = new List<TextBlock>();

            TextBlock tb = new TextBlock();
            tb.color = Color.white;

            for (int i = 0; i < text.Length; ++i)
            {
                if (color_lock == false)
                {
                    if (text[i] == '^')
                    {
                        ++i;
                        if (i < text.Length)
                        {
                            blocks.Add(tb);
                            int color = text[i] - '0';

                            if (color < 0 || color >= palettes.Length)
                            {
                                Debug.Log("color_index : " + color + "/" + (int)text[i]);
                                color = 0;
                            }

                            tb = new TextBlock();
                            tb.color = palettes[color]; ;
                        }
                        else
                        {
                            blocks.Add(tb);
                            tb = null;
                        }
                        continue;
                    }
                }

                tb.text += text[i];
            }

            if (tb != null)
            {
                blocks.Add(tb);
            }

            return blocks.ToArray();
        }

        /// <summary>
        /// Returns a new array holding the same block references plus the new block at the end. The
        /// input array is not changed.
        /// </summary>
        public static TextBlock[] AddTail(TextBlock[] blocks, string text, Color c)
        {
            List<TextBlock> builds = new List<TextBlock>();

            for (int i = 0; i < blocks.Length; ++i)
            {
                builds.Add(blocks[i]);
            }

            TextBlock tb = new TextBlock();
            tb.color = c;
            tb.text = text;

            builds.Add(tb);

            return builds.ToArray();
        }

        /// <summary>
        /// Returns 1 plus the number of '\n' characters across all blocks. For example, "a\nb" and
        /// "c\n" give 3.
        /// </summary>
        public static int CalcTextBlockLineCounts(TextBlock[] ts)
        {
            int count = 1;

            foreach (TextBlock tb in ts)
            {
                string t = tb.text;
                for (int i = 0; i < t.Length; ++i)
                {
                    char ch = t[i];

                    if (ch == '\n')
                        ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// Joins the block texts and returns the character count of the longest line. This counts
        /// characters, not glyph widths.
        /// </summary>
        public static int CalcTextBlockMaxLength(TextBlock[] ts)
        {
            string str = string.Empty;
            foreach (TextBlock tb in ts)
            {
                str += tb.text;
            }

            return CalcTextMaxLength(str);
        }

        /// <summary>
        /// Returns 1 plus the number of '\n' characters, so an empty string gives 1.
        /// </summary>
        public static int CalcTextLineCounts(string s)
        {
            int count = 1;

            foreach (char ch in s)
            {
                if (ch == '\n')
                    ++count;
            }

            return count;
        }



        /// <summary>
        /// Returns the character count of the longest line, and at least 1. For example, "ab\ncde"
        /// gives 3 and "" gives 1.
        /// </summary>
        public static int CalcTextMaxLength(string s)
        {
            int count = 1;

            string[] strs = s.Split('\n');
            foreach (string st in strs)
            {
                if (count < st.Length)
                {
                    count = st.Length;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns 1 when there are no blocks. After layout, the count includes the breaks written
        /// into the blocks by wrapping.
        /// </summary>
        public int GetTextBlockLineCounts()
        {
            int count = 1;

            if (text_blocks != null)
            {
                foreach (TextBlock tb in text_blocks)
                {
                    string t = tb.text;
                    for (int i = 0; i < t.Length; ++i)
                    {
                        char ch = t[i];

                        if (ch == '\n')
                            count++;
                    }
                }
            }

            return count;
        }

        public float GetMaxLineSize()
        {
            return max_character_line_size;
        }


        /// <summary>
        /// Marks nothing dirty, so the new clipper takes effect on the next transform change or
        /// layout.
        /// </summary>
        public override void SetClipper(Clipper c)
        {
            clipper = c;
        }

        public override void SetParentClipper(Clipper c)
        {
            clipper_parent = c;
        }

        /// <summary>
        /// Destroys any earlier fade copy, then clones the renderer's current material, keeping its
        /// render queue and the fade colour, and makes the clone the renderer's material. Returns
        /// null when there is no renderer or material.
        /// </summary>
        public override Material CreateAlphaFadingMaterial()
        {
            if (mr != null)
            {
                if (mr.sharedMaterial != null)
                {
                    if (alpha_fade_material != null)
                    {
                        Destroy(alpha_fade_material);
                        alpha_fade_material = null;
                    }

                    Material m = new Material(mr.sharedMaterial);
                    m.renderQueue = mr.sharedMaterial.renderQueue;
                    m.color = alpha_fading_color;
                    m.hideFlags = HideFlags.HideAndDontSave;
                    mr.sharedMaterial = m;
                    alpha_fade_material = m;
                    return m;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the fading state before creating the copy, so a later UpdateMesh also makes a fade
        /// copy.
        /// </summary>
        public override void StartAlphaFading(Color start_color)
        {
            alpha_fading = true;
            alpha_fading_color = start_color;
            Material m = CreateAlphaFadingMaterial();
        }

        /// <summary>
        /// Destroys the fade copy and assigns the material MatManager holds for this shader, font
        /// atlas and render queue.
        /// </summary>
        public override void EndAlphaFading()
        {
            alpha_fading = false;
            if (alpha_fade_material != null)
            {
                Destroy(alpha_fade_material);
                alpha_fade_material = null;
            }

            if (mr != null)
            {
                mr.sharedMaterial = MatManager.Find_n_Create(GetShader(), font.material.mainTexture, (int)render_queue + render_queue_offset);
            }

        }
        bool alpha_fading = false;
        /// <summary>
        /// The first call starts fading, which puts a fade copy on the renderer when that works.
        /// The colour is then set on the renderer's current material, which is the fade copy at
        /// that point.
        /// </summary>
        public override void SetAlphaFading(Color c)
        {
            if(mr != null)
            {
                if(mr.sharedMaterial != null)
                {
                    if(alpha_fading == false)
                    {
                        StartAlphaFading(c);
                    }

                    mr.sharedMaterial.color = c;

                    alpha_fading_color = c;
                }
            }
        }


        Material alpha_fade_material;
        Color alpha_fading_color = Color.white;
        /// <summary>
        /// Only the mesh update is requested. UpdateMesh applies the new queue through
        /// MatManager.RenewMaterial.
        /// </summary>
        public override void MoveRenderQueueOffset(int delta)
        {
            render_queue_offset += delta;
            update_mesh = true;
        }

        /// <summary>
        /// Destroys the filter's mesh only when it carries HideAndDontSave, the flag UpdateMesh
        /// sets on the meshes it fills.
        /// </summary>
        public void OnDestroy()
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf.sharedMesh != null)
            {
                if (mf.sharedMesh.hideFlags == HideFlags.HideAndDontSave)
                {
                    Mesh m = mf.sharedMesh;
                    mf.sharedMesh = null;
                    DestroyImmediate(m);
                }
            }
        }
    }
}
