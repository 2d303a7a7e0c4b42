/*
 * Turns the object every LateUpdate to face opposite the main camera's forward direction. A parent
 * can give it a mirrored (negative) world scale. If detaching is allowed, PrepareFollower then
 * moves it under a new unnamed object that carries a BillboardGameObjectFollower, and from then on
 * the object copies its position from the old parent each frame. With SetDoNotDetach(true) it
 * stays where it is, and the rotation makes up for the mirroring instead.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class BillboardRotation : MonoBehaviour 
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


        // Use this for initialization
        void Start()
        {
            tr = transform;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// PrepareFollower leaves follow_parent permanently true, so turning this on after a detach
        /// does not reattach the object.
        /// </summary>
        public void SetDoNotDetach(bool b)
        {
            do_not_detach = b;
        }

        /// <summary>
        /// Stores the old parent and the local position before reparenting, so LateUpdate can keep
        /// placing the object at the same point in that parent's space. Negative scale components
        /// are then flipped, e.g. (-2, 1, 1) becomes (2, 1, 1).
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
                // Unity's == reports a destroyed object as null while the C# reference is still
                // set, so this is true once the old parent has been destroyed, and the object
                // stops updating.
                if (follow_target_go == null && !object.ReferenceEquals(follow_target_go,null))
                {
                    return;
                }
                tr.position = follow_target.TransformPoint(local_position);
                tr.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
            }
            else
            {
                if (do_not_detach)
                {
                    if (tr.lossyScale.x < 0 || tr.lossyScale.y < 0 || tr.lossyScale.z < 0)
                    {
                        // Divides the view direction by the world scale, one component at a time,
                        // so the mirrored result still faces the camera. With scale (-1, 1, 1),
                        // (0.6, 0, 0.8) becomes (-0.6, 0, 0.8).
                        Vector3 v = -Camera.main.transform.forward;
                        v.x /= tr.lossyScale.x;
                        v.y /= tr.lossyScale.y;
                        v.z /= tr.lossyScale.z;
                        v.Normalize();
                        tr.rotation = Quaternion.LookRotation(v);
                    }
                    else
                    {
                        tr.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
                    }
                }
                else
                {
                    tr.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);

                }
            }
        }
    }
}
