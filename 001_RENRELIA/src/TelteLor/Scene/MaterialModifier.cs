/*
 * Replaces a renderer's shared material with one from UI.MatManager.Find_n_Create, overriding its
 * shader, main texture or render queue with whichever fields are set. This runs in Awake, and
 * again in edit mode each time apply_now is ticked. RecreateMaterial_RenderQueue applies only a
 * render queue to every renderer under a transform.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class MaterialModifier : MonoBehaviour 
    {
        public Shader shader;
        public Texture texture;
        public UI.QueueTag render_queue = UI.QueueTag.None;
        public int render_queue_offset = 0;
        public bool apply_now;

        void Awake()
        {
            ModifyMaterial();
        }

        void Start()
        {
            
        }

        void Update()
        {
            if (Application.isPlaying)
            {
                return;
            }

            if (apply_now)
            {
                ModifyMaterial();
                apply_now = false;
            }
        }

        void ModifyMaterial()
        {
            Material m = renderer.sharedMaterial;
            Shader mat_s = null;
            Texture mat_t = null;
            int mat_r = 0;
            // With no current material the starting values stay a null shader, a null texture and
            // queue 0, so only the overrides set here shape the requested material.
            if (m != null)
            {
                mat_s = m.shader;
                mat_t = m.mainTexture;
                mat_r = m.renderQueue;
            }
            bool need_change = false;
            if (shader != null)
            {
                if (mat_s != shader)
                {
                    mat_s = shader;
                    need_change = true;
                }
            }
            if (texture != null)
            {
                if (mat_t != texture)
                {
                    mat_t = texture;
                    need_change = true;
                }
            }
            // The requested queue is the tag's integer value plus the offset, e.g. a tag of 3000
            // with offset 2 gives 3002. None leaves the queue as it is.
            if (render_queue != UI.QueueTag.None)
            {
                if (mat_r != (int)render_queue + render_queue_offset)
                {
                    mat_r = (int)render_queue + render_queue_offset;
                    need_change = true;
                }
            }

            // The material is swapped only when at least one override differs from what the
            // renderer already uses, so repeating a call with the same settings changes nothing.
            if (need_change)
            {
                Material new_mat = UI.MatManager.Find_n_Create(mat_s, mat_t, mat_r);
                renderer.sharedMaterial = new_mat;
            }
        }

        public static void RecreateMaterial_RenderQueue(Transform t, UI.QueueTag render_queue, int render_queue_offset)
        {
            Renderer[] all_renderer = t.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer r in all_renderer)
            {
                if (r.sharedMaterial == null)
                {
                    continue;
                }

                Material m = r.sharedMaterial;
                Shader mat_s = null;
                Texture mat_t = null;
                int mat_r = 0;
        
                mat_s = m.shader;
                mat_t = m.mainTexture;
                mat_r = (int)render_queue + render_queue_offset;
      
                Material new_mat = UI.MatManager.Find_n_Create(mat_s, mat_t, mat_r);
                // The replacement gets the old material's _TintColor, because the lookup is given
                // only the shader, texture and queue.
                new_mat.SetColor("_TintColor", m.GetColor("_TintColor"));
 
                r.sharedMaterial = new_mat;
            }
        }
    }
}
