/*
 * Defines a rectangle in the local XY plane of its own transform, from begin to end, and tests or
 * trims content against it. IsPositionInside and IsTouchInside compare a point with the
 * world-space corners on x and y, with the border counting as inside. ClipRect maps the corners
 * into a caller's transform space and trims a quad's vertex and UV rectangles in place, returning
 * Invisible, Entire or Partial; ClipRect_UVFlipped does the same with the UV axes swapped. The
 * static helpers find the nearest clipper above an object, or hand one clipper to every RenderBase
 * beneath it.
 */
using UnityEngine;

namespace TelteLor.UI
{
    public class Clipper : MonoBehaviour
    {
        /// <summary>
        /// Corners in this object's local units, with z taken as 0. Either corner may be the larger
        /// on an axis, because each test reorders them per axis before comparing.
        /// </summary>
        public Vector2 begin;
        public Vector2 end = Vector2.one;

        public Transform update_anchor;
        private Transform self_tr;

        /// <summary>
        /// World-space corners cached by ClipRect and returned by GetWorldBegin and GetWorldEnd.
        /// They stay zero until ClipRect runs while self_tr.hasChanged is true, and they are
        /// refreshed only by such calls.
        /// </summary>
        Vector3 world_begin = Vector3.zero;
        Vector3 world_end = Vector3.zero;

        void Start()
        {
        }

        void Awake()
        {
        }


        void Update()
        {
        }

        public Vector3 GetWorldBegin()
        {
            return this.world_begin;
        }

        public Vector3 GetWorldEnd()
        {
            return this.world_end;
        }

        void OnDrawGizmos()
        {
            // Each edge is mapped through the transform, so the red outline follows position,
            // rotation and scale. OnDrawGizmosSelected below draws the same outline.
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y)),
                transform.TransformPoint(new Vector3(end.x, begin.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, end.y)),
                transform.TransformPoint(new Vector3(end.x, end.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y)),
                transform.TransformPoint(new Vector3(begin.x, end.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(end.x, begin.y)),
                transform.TransformPoint(new Vector3(end.x, end.y)));
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y)),
                transform.TransformPoint(new Vector3(end.x, begin.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, end.y)),
                transform.TransformPoint(new Vector3(end.x, end.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y)),
                transform.TransformPoint(new Vector3(begin.x, end.y)));
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(end.x, begin.y)),
                transform.TransformPoint(new Vector3(end.x, end.y)));
        }

        // 座標がクリッパー内に存在するかチェック
        public bool IsPositionInside(Vector3 tr_pos)
        {
            if (null == self_tr)
            {
                self_tr = transform;
            }
            // tr_pos is a world point whose z is ignored. Example: with world corners (0,0) and
            // (4,2), the point (4,1) is inside and (4.1,1) is not.
            Vector3 begin = self_tr.TransformPoint(new Vector3(this.begin.x, this.begin.y));
            Vector3 end = self_tr.TransformPoint(new Vector3(this.end.x, this.end.y));
            if (begin.x > end.x)
            {
                Util.Swap(ref begin.x, ref end.x);
            }
            if (begin.y > end.y)
            {
                Util.Swap(ref begin.y, ref end.y);
            }
            if (tr_pos.x < begin.x || tr_pos.x > end.x)
            {
                return false;
            }
            if (tr_pos.y < begin.y || tr_pos.y > end.y)
            {
                return false;
            }
            return true;
        }

        // タッチがクリッパー内に存在するかチェック
        public bool IsTouchInside(TouchData touch)
        {
            if (null == self_tr)
            {
                self_tr = transform;
            }
            // The clipper's screen depth under Camera.main is passed to the touch conversion. This
            // yields a world point at that depth, which is then compared with the corners on x and
            // y, borders inclusive.
            Vector3 cp = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 touch_tr_pos = touch.ToWorldPoint_InvY(cp.z);

            Vector3 v_begin = self_tr.TransformPoint(new Vector3(begin.x, begin.y));
            Vector3 v_end = self_tr.TransformPoint(new Vector3(end.x, end.y));
            if (v_begin.x > v_end.x)
            {
                Util.Swap(ref v_begin.x, ref v_end.x);
            }
            if (v_begin.y > v_end.y)
            {
                Util.Swap(ref v_begin.y, ref v_end.y);
            }
            if (touch_tr_pos.x < v_begin.x)
            {
                return false;
            }
            if (touch_tr_pos.y < v_begin.y)
            {
                return false;
            }
            if (touch_tr_pos.x > v_end.x)
            {
                return false;
            }
            if (touch_tr_pos.y > v_end.y)
            {
                return false;
            }
            return true;
        }
        public static bool IsTouchInside(Transform obj, TouchData touch)
        {
            // Starts at obj itself and walks up through its parents. It takes the clipper of the
            // first ScrollBoardControl that has one; a ScrollBoardControl whose clipper is null is
            // passed over and the search continues upward.
            Clipper c = null;
            Transform t = obj;
            while (null != t)
            {
                ScrollBoardControl sbc = t.GetComponent<ScrollBoardControl>();
                if (sbc)
                {
                    c = sbc.clipper;
                    if (null != c)
                        break;
                }
                t = t.parent;
            }
            // With no such ancestor the object is treated as unclipped, so every touch counts as
            // inside.
            if (null == c)
            {
                return true;
            }
            return c.IsTouchInside(touch);
        }

        // 座標系tr上でクリッピングする
        public ClipState ClipRect(Transform tr, ref Vector2 v_begin, ref Vector2 v_end, ref Vector2 uv_begin, ref Vector2 uv_end)
        {
            if (null == self_tr)
            {
                self_tr = transform;
            }

            // The world corners are recomputed only when the transform reports a change, and the
            // flag is then cleared. This also clears hasChanged for any other code that reads it
            // on this transform.
            if (self_tr.hasChanged)
            {
                world_begin = self_tr.TransformPoint(new Vector3(this.begin.x, this.begin.y));
                world_end = self_tr.TransformPoint(new Vector3(this.end.x, this.end.y));
                self_tr.hasChanged = false;
            }


            // The clip corners are brought into tr's local space so they can be compared directly
            // with the quad's vertex coordinates, which the caller gives in that space.
            Vector3 begin = tr.InverseTransformPoint(world_begin);
            Vector3 end = tr.InverseTransformPoint(world_end);
            if (begin.x > end.x)
            {
                Util.Swap(ref begin.x, ref end.x);
            }
            if (begin.y > end.y)
            {
                Util.Swap(ref begin.y, ref end.y);
            }
            // On x the quad is expected to run from v_begin to v_end in increasing order. On y it
            // may run either way, and v_begin.y above v_end.y is handled as a vertically flipped
            // quad in every y test.
            if (v_end.x < begin.x || v_begin.x > end.x)
            {
                return ClipState.Invisible;
            }
            if (v_begin.y > v_end.y)
            {
                if (v_begin.y < begin.y || v_end.y > end.y)
                {
                    return ClipState.Invisible;
                }
            }
            else
            {
                if (v_end.y < begin.y || v_begin.y > end.y)
                {
                    return ClipState.Invisible;
                }
            }

            // A zero size never reaches the divisions below, because a zero-width quad is either
            // fully outside or not trimmed on that axis. Both sizes are taken before any trimming,
            // so each edge is scaled against the original quad.
            Vector2 v_size = v_end - v_begin;
            Vector2 uv_size = uv_end - uv_begin;

            ClipState state = ClipState.Entire;

            // Each trimmed vertex edge moves its UV edge by the same fraction of the quad.
            // Example: v.x from 0 to 10, uv.x from 0 to 1 and clip begin.x 2 give uv_begin.x = 0 +
            // 1 * 2 / 10 = 0.2 and v_begin.x = 2.
            if (v_begin.x < begin.x)
            {
                uv_begin.x += uv_size.x * (begin.x - v_begin.x) / (v_size.x);
                v_begin.x = begin.x;
                state = ClipState.Partial;
            }
            if (v_end.x > end.x)
            {
                uv_end.x -= uv_size.x * (v_end.x - end.x) / v_size.x;
                v_end.x = end.x;
                state = ClipState.Partial;
            }

            // Here v_size.y is negative, which reverses the sign of each UV step. Example:
            // v_begin.y 10, v_end.y 0, uv.y from 0 to 1 and clip begin.y 2 give uv_begin.y -= 1 *
            // 2 / -10, so uv_begin.y rises to 0.2 while v_end.y becomes 2.
            if (v_begin.y > v_end.y)
            {
                if (v_end.y < begin.y)
                {
                    uv_begin.y -= uv_size.y * (begin.y - v_end.y) / (v_size.y);
                    v_end.y = begin.y;
                    state = ClipState.Partial;
                }
                if (v_begin.y > end.y)
                {
                    uv_end.y += uv_size.y * (v_begin.y - end.y) / v_size.y;
                    v_begin.y = end.y;
                    state = ClipState.Partial;
                }
            }
            else
            {
                if (v_begin.y < begin.y)
                {
                    uv_begin.y += uv_size.y * (begin.y - v_begin.y) / (v_size.y);
                    v_begin.y = begin.y;
                    state = ClipState.Partial;
                }
                if (v_end.y > end.y)
                {
                    uv_end.y -= uv_size.y * (v_end.y - end.y) / v_size.y;
                    v_end.y = end.y;
                    state = ClipState.Partial;
                }
            }
            return state;
        }

        public ClipState ClipRect_UVFlipped(Transform tr, ref Vector2 v_begin, ref Vector2 v_end, ref Vector2 uv_begin, ref Vector2 uv_end)
        {
            if (null == self_tr)
            {
                self_tr = transform;
            }
            // Unlike ClipRect, the corners are mapped on every call, and the world cache is
            // neither read nor updated.
            Vector3 begin = tr.InverseTransformPoint(self_tr.TransformPoint(new Vector3(this.begin.x, this.begin.y)));
            Vector3 end = tr.InverseTransformPoint(self_tr.TransformPoint(new Vector3(this.end.x, this.end.y)));
            if (begin.x > end.x)
            {
                Util.Swap(ref begin.x, ref end.x);
            }
            if (begin.y > end.y)
            {
                Util.Swap(ref begin.y, ref end.y);
            }
            if (v_end.x < begin.x || v_begin.x > end.x)
            {
                return ClipState.Invisible;
            }
            if (v_begin.y > v_end.y)
            {
                if (v_begin.y < begin.y || v_end.y > end.y)
                {
                    return ClipState.Invisible;
                }
            }
            else
            {
                if (v_end.y < begin.y || v_begin.y > end.y)
                {
                    return ClipState.Invisible;
                }
            }

            Vector2 v_size = v_end - v_begin;
            Vector2 uv_size = uv_end - uv_begin;
            ClipState state = ClipState.Entire;

            // Trimming on x moves the UV y edges, and trimming on y moves the UV x edges; a left
            // trim lowers uv_end.y. Example: v.x from 0 to 10, uv.y from 0 to 1 and clip begin.x 2
            // give uv_end.y = 1 - 1 * 2 / 10 = 0.8.
            if (v_begin.x < begin.x)
            {
                uv_end.y -= uv_size.y * (begin.x - v_begin.x) / (v_size.x);
                v_begin.x = begin.x;
                state = ClipState.Partial;
            }
            if (v_end.x > end.x)
            {
                uv_begin.y += uv_size.y * (v_end.x - end.x) / v_size.x;
                v_end.x = end.x;
                state = ClipState.Partial;
            }

            if (v_begin.y > v_end.y)
            {
                if (v_end.y < begin.y)
                {
                    uv_begin.x -= uv_size.x * (begin.y - v_end.y) / (v_size.y);
                    v_end.y = begin.y;
                    state = ClipState.Partial;
                }
                if (v_begin.y > end.y)
                {
                    uv_end.x += uv_size.x * (v_begin.y - end.y) / v_size.y;
                    v_begin.y = end.y;
                    state = ClipState.Partial;
                }
            }
            else
            {
                if (v_begin.y < begin.y)
                {
                    uv_begin.x += uv_size.x * (begin.y - v_begin.y) / (v_size.y);
                    v_begin.y = begin.y;
                    state = ClipState.Partial;
                }
                if (v_end.y > end.y)
                {
                    uv_end.x -= uv_size.x * (v_end.y - end.y) / v_size.y;
                    v_end.y = end.y;
                    state = ClipState.Partial;
                }
            }
            return state;
        }


        public static void Setup_R(GameObject o, Clipper clipper)
        {
            // Passing true includes inactive objects and o itself, so every RenderBase in the
            // subtree receives the clipper. Setup_R_ParentClipper below walks the subtree the same
            // way but calls SetParentClipper.
            RenderBase[] array = o.GetComponentsInChildren<RenderBase>(true);
            foreach (RenderBase r in array)
            {
                r.SetClipper(clipper);
            }
        }

        public static void Setup_R_ParentClipper(GameObject o, Clipper clipper)
        {
            RenderBase[] array = o.GetComponentsInChildren<RenderBase>(true);
            foreach (RenderBase r in array)
            {
                r.SetParentClipper(clipper);
            }
        }
    }
}
