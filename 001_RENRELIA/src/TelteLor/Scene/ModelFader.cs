/*
 * Fades the colors of every material under targets, and under the GameObject named named_target,
 * between color_fadein and color_fadeout. UpdateDataNow collects the distinct shared materials and
 * records each one's shader, a blackout shader to fade with, and its own color. FadeIn and FadeOut
 * build that list if it is missing and call StartFade, which switches the materials to their
 * fading shader. In play mode, Update then steps cur_color toward target_color and writes it into
 * each material. When the color arrives, EndFade restores the original shaders and colors, but
 * only after a fade-out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class ModelFader : MonoBehaviour 
    {
        public string named_target = "Background";
        public Transform[] targets;
        public float fade_duration = 0.1f;
        public Color color_fadein = new Color(0.5f, 0.5f, 0.5f, 1f);
        public Color color_fadeout = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Both colors start white, which equals the default color_fadeout, so with default colors
        /// FadeOut does nothing until a FadeIn has happened.
        /// </summary>
        protected Color target_color = new Color(1f, 1f, 1f, 1f);
        protected Color cur_color = new Color(1f, 1f, 1f, 1f);

        protected MatInfo[] mats;

        protected bool fading;
        protected bool is_fade_out;

        protected float fade_speed;

        /// <summary>
        /// use_material_color means the fade color is multiplied by or_color. has_tint_color means
        /// or_color was read from _TintColor, and restoring writes it back there.
        /// </summary>
        public class MatInfo
        {
            public Material material;
            public Shader back_shader;
            public Shader fading_shader;

            public bool use_material_color = false;
            public bool has_tint_color = false;
            public Color or_color = Color.white;
        }

        public virtual void Awake()
        {
        }

        public virtual void Start()
        {
            // fade_duration 0.1 gives 10 per second, passed to Util.MoveTowards scaled by the
            // frame time; a zero or negative duration also uses 10.
            if (fade_duration > 0)
            {
                fade_speed = 1f / fade_duration;
            }
            else
            {
                fade_speed = 10;
            }
            
        }

        public virtual void Update()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (target_color != cur_color)
            {
                cur_color = Util.MoveTowards(
                    cur_color, target_color, fade_speed * Time.deltaTime);

                foreach (MatInfo mat in mats)
                {
                    // A fade color of (0.5, 0.5, 0.5, 1) on an original of (1, 0.8, 0.6, 1) writes
                    // (0.5, 0.4, 0.3, 1).
                    Color calc_color = cur_color;
                    if (mat.use_material_color)
                    {
                        calc_color *= mat.or_color;
                    }
                    if (mat.has_tint_color)
                    {
                        mat.material.SetColor("_TintColor", calc_color);
                    }
                    mat.material.color = calc_color;
                }

                // Runs once, on the frame the color arrives. After a fade-in, the materials keep
                // their fading shader and darkened color.
                if (target_color == cur_color)
                {
                    EndFade();
                }
            }
        }

        /// <summary>
        /// Puts the fader in the faded-in state with a fade-out already targeted, but keeps the
        /// original shaders. The next Update moves colors toward color_fadeout without SetupMats
        /// being called.
        /// </summary>
        public void SetCurColorFromFadeIn()
        {
            cur_color = color_fadein;
            target_color = color_fadeout;
            is_fade_out = true;

            if (mats == null)
            {
                UpdateDataNow();
            }

            foreach (MatInfo mat in mats)
            {
                mat.material.shader = mat.back_shader;
            }

        }

        public virtual void FadeIn()
        {
            if (cur_color == color_fadein)
            {
                return;
            }

            if (mats == null)
            {
                UpdateDataNow();
            }
            target_color = color_fadein;
            is_fade_out = false;
            StartFade();
        }

        public virtual void FadeOut()
        {
            if (cur_color == color_fadeout)
            {
                return;
            }

            if (mats == null)
            {
                UpdateDataNow();
            }
            target_color = color_fadeout;
            is_fade_out = true;
            StartFade();
        }

        public virtual void StartFade()
        {
            fading = false;
            SetupMats();
        }

        /// <summary>
        /// Restoring puts or_color back into _TintColor or the main color. A material whose color
        /// was never read gets white.
        /// </summary>
        public virtual void EndFade()
        {
            fading = false;
            if (is_fade_out)
            {
                RestoreMats();
            }
        }

        public virtual void SetupMats()
        {
            foreach (MatInfo mat in mats)
            {
                mat.material.shader = mat.fading_shader;
            }
        }

        public virtual void RestoreMats()
        {
            foreach (MatInfo mat in mats)
            {
                mat.material.shader = mat.back_shader;
                if (mat.has_tint_color)
                {
                    mat.material.SetColor("_TintColor", mat.or_color);
                }
                else
                {
                    mat.material.color = mat.or_color;
                }
            }
        }

        public void UpdateDataNow()
        {
            // Keyed by material, so a material shared by several renderers, or found under both
            // sources, is recorded and faded once.
            Dictionary<Material, Shader> mat_dic = new Dictionary<Material, Shader>();

            foreach (Transform target in targets)
            {
                if (target == null)
                {
                    continue;
                }

                Renderer[] all_renderer = target.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer r in all_renderer)
                {
                    // Renderers whose first material is null are skipped entirely. Null entries
                    // later in their material list are skipped too.
                    if (r.sharedMaterial == null)
                    {
                        continue;
                    }
                    foreach (Material m in r.sharedMaterials)
                    {
                        if (m != null && !mat_dic.ContainsKey(m))
                        {
                            mat_dic.Add(m, m.shader);
                        }
                    }
                }
            }
            // GameObject.Find only finds active objects, so a named target that is inactive at
            // this moment adds nothing.
            if (!string.IsNullOrEmpty(named_target))
            {
                GameObject go = GameObject.Find(named_target);
                if (go)
                {
                    Renderer[] all_renderer = go.GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer r in all_renderer)
                    {
                        if (r.sharedMaterial == null)
                        {
                            continue;
                        }
                        foreach (Material m in r.sharedMaterials)
                        {
                            if (m != null && !mat_dic.ContainsKey(m))
                            {
                                mat_dic.Add(m, m.shader);
                            }
                        }
                    }
                }
            }

            List<MatInfo> mat_info_list = new List<MatInfo>();
            foreach (KeyValuePair<Material, Shader> pair in mat_dic)
            {
                MatInfo temp = new MatInfo();
                temp.material = pair.Key;
                temp.back_shader = temp.material.shader;

                // A queue of 3000 or more, on the material or its shader, is Unity's transparent
                // range, so those materials fade with the transparent blackout shader and the rest
                // with the opaque one.
                if (temp.material.renderQueue >= 3000 ||
                    temp.back_shader.renderQueue >= 3000)
                {
                    temp.fading_shader = Shader.Find("GarriNex/Blackout/Transparent");
                }
                else
                {
                    temp.fading_shader = Shader.Find("GarriNex/Blackout/Opaque");
                }

                if (temp.material.HasProperty("_TintColor"))
                {
                    // A tint color with alpha above 0 wins. Otherwise _Color is used if its alpha
                    // is above 0. If neither qualifies, or_color stays white and the fade color is
                    // written unmultiplied.
                    if (temp.material.GetColor("_TintColor").a > 0)
                    {
                        temp.or_color = temp.material.GetColor("_TintColor");
                        temp.has_tint_color = true;
                        temp.use_material_color = true;
                    }
                }
                if (!temp.has_tint_color && temp.material.HasProperty("_Color"))
                {
                    if (temp.material.GetColor("_Color").a > 0)
                    {
                        temp.or_color = temp.material.GetColor("_Color");
                        temp.use_material_color = true;
                    }
                }

                mat_info_list.Add(temp);
            }

            mats = mat_info_list.ToArray();
        }

    }
}
