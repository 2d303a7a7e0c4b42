/*
 * Keeps an object at a fixed place on screen across aspect ratios and field-of-view changes by
 * moving its parent. In edit mode, ticking update_now records the object's normalized screen
 * position, its depth and the camera's field of view. At play time, UpdateAnchor turns that record
 * back into a world point and shifts the parent by the difference. In the editor this happens
 * every frame. In a build it happens once, or every frame with realtime_update, and Init forces
 * one more pass.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    [ExecuteInEditMode]
    public class CameraAlignAnchor : MonoBehaviour
    {
        public enum AlignType
        {
            Left,
            Right,
            Center
        }
        public AlignType align = AlignType.Left;
        public bool realtime_update = false;
        public bool update_now = false;
        public Vector3 or_pos;
        public Vector3 screen_pos;
        public float camera_fov = 30.5f;
        public Vector3 target_pos;
        Transform tr;
        bool init;


        // Use this for initialization
        void Start()
        {
        }
        void Awake()
        {
            tr = transform;
            init = false;
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 0.01f);
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (Application.isPlaying)
            {
                if (Application.isEditor)
                {
                    UpdateAnchor();
                }
                else
                {
                    if (!init || realtime_update)
                    {
                        UpdateAnchor();
                        init = true;
                    }
                }
            }
            else
            {
                if (update_now)
                {
                    update_now = false;
                    or_pos = transform.position;
                    // x and y become 0 to 1 fractions of the screen, with x measured from the
                    // right edge for Right alignment. z stays as the distance from the camera that
                    // WorldToScreenPoint returns.
                    screen_pos = Camera.main.WorldToScreenPoint(transform.position);
                    if (align == AlignType.Right)
                    {
                        screen_pos.x = Screen.width - screen_pos.x;

                    }
                    screen_pos.x /= Screen.width;
                    screen_pos.y /= Screen.height;
                    camera_fov = Camera.main.fieldOfView;
                }
            }

        }

        void UpdateAnchor()
        {

            Vector3 pos;
            pos = new Vector3();

            // 마지막으로 찍었던 화면 너비에 대한 비율이다.
            // 예를 들어 16:10으로 찍었으면 1.6f
            // 4:3이면 1.3333f 이다.
            float base_screen_ratio = 1.3333334f;

            float cur_screen_ratio = (float)Screen.width / (float)Screen.height;
            float z_distance_offset = 0.0f;
            // When the field of view differs from the recorded one, the depth is rescaled so the
            // visible half-height at the new depth matches the recorded one. A recorded 60
            // degrees, a current 90 degrees and z = 10 give 10 * tan 30 / tan 45 ≈ 5.77, an offset
            // of about -4.23.
            if (Camera.main.fieldOfView != camera_fov)
            {
                // 마지막으로 찍었던 Field of view 를 다시 사용한다고 가정할때
                // 이 카메라와의 거리는 다음과 같다.
                float required_z_distance = (screen_pos.z * Mathf.Tan(camera_fov * 0.5f * Mathf.Deg2Rad)) / Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);

                z_distance_offset = required_z_distance - screen_pos.z;
            }
            pos.z = screen_pos.z + z_distance_offset;

            // 좌우 정렬인 경우 cur_screen_ratio 에 따라 x 축을 재계산
            pos.x = screen_pos.x * base_screen_ratio / cur_screen_ratio;
            // x was just rescaled by the ratio of the base aspect to the current one. A 4:3 base
            // on a 16:9 screen turns 0.3 into 0.3 * 1.333 / 1.778 ≈ 0.225, toward the aligned
            // edge. Center ignores this and uses the screen middle.
            if (align == AlignType.Center)
            {
                pos.x = 0.5f;
            }
            pos.y = screen_pos.y;
            pos.x *= Screen.width;
            pos.y *= Screen.height;
            if (align == AlignType.Right)
            {
                pos.x = Screen.width - pos.x;
            }

            target_pos = Camera.main.ScreenToWorldPoint(pos);

            // Moves the parent rather than this object, so this object's offset inside the parent
            // is kept. This requires a parent.
            if (target_pos != tr.position)
            {
                Vector3 diff = target_pos - transform.position;
                transform.parent.position += diff;
            }
        }

        public void Init()
        {
            init = false;
        }
    }
}
