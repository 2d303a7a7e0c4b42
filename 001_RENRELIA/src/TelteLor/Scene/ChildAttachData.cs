/*
 * Keeps a local position, rotation and scale captured in edit mode, so the object can later be
 * snapped back to them under a new parent. Ticking update_local in the editor records the current
 * local transform and the main camera's field of view. At play time the component disables itself,
 * and the static ApplyLocalTransform and AttachToParent helpers reapply the stored values.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class ChildAttachData : MonoBehaviour
    {
        public bool update_local = false;
        public Vector3 local_position;
        public Vector3 local_scale;
        public Quaternion local_rot;
        public float width;
        public float height;
        public float camera_fov = 30.5f;


        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        public void Update()
        {
            // Disables itself at play time, so there is no per-frame work; the stored values are
            // only read through ApplyLocalTransform.
            if (Application.isPlaying)
            {
                enabled = false;
                return;
            }
            if (update_local)
            {
                UpdateLocalTransform();
                update_local = false;
            }
        }

        virtual public void UpdateLocalTransform()
        {
            local_position = transform.localPosition;
            local_scale = transform.localScale;
            local_rot = transform.localRotation;

            camera_fov = Camera.main.fieldOfView;
        }

        public void ApplyLocalTransform()
        {
            transform.localPosition = local_position;
            transform.localRotation = local_rot;
            transform.localScale = local_scale;
        }
        public static void ApplyLocalTransform(Component target)
        {
            ChildAttachData temp = target.GetComponent<ChildAttachData>();
            if (temp != null)
            {
                temp.ApplyLocalTransform();
            }
        }

        /// <summary>
        /// target 의 ChildAttachData 의 것으로 target 의 transform 을 설정한다.
        /// </summary>
        public static void AttachToParent(Transform parent, GameObject target)
        {
            ChildAttachData temp = target.GetComponent<ChildAttachData>();
            if (temp != null)
            {
                // Assigning parent keeps the world pose and changes the local values, so the
                // stored local transform is applied afterwards. A target without ChildAttachData
                // is not reparented at all.
                target.transform.parent = parent;
                temp.ApplyLocalTransform();
            }
        }

        public static void AttachToParent(Transform parent, Component target)
        {
            ChildAttachData temp = target.GetComponent<ChildAttachData>();
            if (temp != null)
            {
                target.transform.parent = parent;
                temp.ApplyLocalTransform();
            }
        }
    }
}
