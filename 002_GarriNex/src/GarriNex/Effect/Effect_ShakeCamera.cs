/*
 * Shakes the field camera by intensity when the effect's hit event arrives, adding the shake
 * component to the camera the first time it is needed.
 */
using UnityEngine;

namespace GarriNex.Effect
{
    /// <summary>
    /// An effect's hit shakes the field's camera at this intensity.
    /// </summary>
    public class Effect_ShakeCamera : MonoBehaviour
    {
        public float intensity = 0.2f;

        void OnEvent_Hit()
        {
            if (Field.FieldCamera.instance == null)
            {
                return;
            }
            ObjShake shake = Field.FieldCamera.instance.GetComponent<ObjShake>();
            // The first hit adds the shaker to the camera, and later hits reuse it.
            if (shake == null)
            {
                shake = Field.FieldCamera.instance.gameObject.AddComponent<ObjShake>();
            }
            shake.Shake(intensity);
        }
    }
}
