/*
 * Each LateUpdate, and in edit mode, places the object at its parent's point at offset, moved to
 * height static_y, and keeps only its yaw. It therefore lies flat at a fixed height whatever the
 * parent's height, pitch or roll.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class FlatShadow : MonoBehaviour
    {
        Transform tr;
        public float static_y = 0.001f;
        public Vector3 offset = Vector3.zero;


        // Use this for initialization
        void Start()
        {
            tr = transform;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void LateUpdate()
        {
            if (tr == null)
            {
                tr = transform;
            }

            tr.localPosition = Vector3.zero;

            Vector3 p = tr.parent.TransformPoint(offset);
            p.y = static_y;
            tr.position = p;

            tr.rotation = Quaternion.Euler(0, tr.rotation.eulerAngles.y, 0);
        }
    }
}
