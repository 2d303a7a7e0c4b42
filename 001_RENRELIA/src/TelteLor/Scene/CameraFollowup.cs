/*
 * Each LateUpdate, and also in edit mode, sets the rotation to origin's rotation followed by the
 * local_rot Euler offset. It then places the object at origin's position plus local_pos, turned by
 * that combined rotation.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class CameraFollowup : MonoBehaviour
    {
        public Transform origin;
        public Vector3 local_rot = Vector3.zero;
        public Vector3 local_pos = Vector3.zero;
        Transform tr;


        void Awake()
        {
            tr = transform;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void LateUpdate()
        {
            if (origin)
            {
                tr.rotation = origin.rotation * Quaternion.Euler(local_rot);
                tr.position = origin.position + tr.rotation * local_pos;
            }
        }
    }
}
