/*
 * Uses the same billboard and detach scheme as BillboardRotation, but zeroes the y of every facing
 * direction before normalizing, so the object only turns about the world up axis and stays
 * upright. A mirrored world scale either triggers PrepareFollower or, after SetDoNotDetach(true),
 * is made up for in the rotation. PrepareFollower reparents the object under a new object with a
 * BillboardGameObjectFollower and tracks the old parent's point each frame.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class BillboardRotation_YLock : MonoBehaviour 
    {
        Transform tr;

        bool follow_parent = false;
        Vector3 local_position;
        Vector3 local_scale;
        Transform follow_target;
        GameObject follow_target_go;

        bool do_not_detach = false;

        void Awake()
        {
            tr = transform;
        }

        public void SetDoNotDetach(bool b)
        {
            do_not_detach = b;
        }

        /// <summary>
        /// Records the old parent and local position for LateUpdate, then flips negative local
        /// scale components to positive after the reparent, e.g. (1, -1, 1) becomes (1, 1, 1).
        /// </summary>
        void PrepareFollower()
        {
            follow_parent = true;
            follow_target = tr.parent;
            follow_target_go = follow_target.gameObject;
            local_position = tr.localPosition;

            GameObject new_o = new GameObject(string.Empty);
            BillboardGameObjectFollower follower = new_o.AddComponent<BillboardGameObjectFollower>();
            follower.Setup(follow_target_go, gameObject);
            tr.parent = new_o.transform;

            local_scale = tr.localScale;
            if (local_scale.x < 0)
            {
                local_scale.x = -local_scale.x;
            }
            if (local_scale.y < 0)
            {
                local_scale.y = -local_scale.y;
            }
            if (local_scale.z < 0)
            {
                local_scale.z = -local_scale.z;
            }
            tr.localScale = local_scale;
        }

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

            if (!do_not_detach)
            {
                if (tr.lossyScale.x < 0 || tr.lossyScale.y < 0 || tr.lossyScale.z < 0)
                {
                    PrepareFollower();
                }
            }
            if (follow_parent)
            {
                // Unity's == treats a destroyed object as null even while the reference is still
                // set, so the object stops moving once the old parent is destroyed.
                if (follow_target_go == null)
                {
                    if (!object.ReferenceEquals(follow_target_go, null))
                    {
                        return;
                    }
                }
                tr.position = follow_target.TransformPoint(local_position);
                Vector3 dir = -Camera.main.transform.forward;
                // Flattens the direction onto the horizontal plane. A camera pitched down gives a
                // back direction of (0, 0.5, -0.87), which becomes (0, 0, -1) after zeroing y and
                // normalizing.
                dir.y = 0;
                dir.Normalize();
                tr.rotation = Quaternion.LookRotation(dir);
            }
            else
            {
                if (do_not_detach)
                {
                    if (tr.lossyScale.x < 0 || tr.lossyScale.y < 0 || tr.lossyScale.z < 0)
                    {
                        Vector3 v = -Camera.main.transform.forward;
                        // Only x and z are divided by the world scale, because y is set to zero
                        // right after.
                        v.x /= tr.lossyScale.x;
                        v.z /= tr.lossyScale.z;
                        v.y = 0;
                        v.Normalize();
                        tr.rotation = Quaternion.LookRotation(v);
                    }
                    else
                    {
                        Vector3 dir = -Camera.main.transform.forward;
                        dir.y = 0;
                        dir.Normalize();
                        tr.rotation = Quaternion.LookRotation(dir);
                    }
                }
                else
                {
                    Vector3 dir = -Camera.main.transform.forward;
                    dir.y = 0;
                    dir.Normalize();
                    tr.rotation = Quaternion.LookRotation(dir);
                }
            }
        }
    }
}
