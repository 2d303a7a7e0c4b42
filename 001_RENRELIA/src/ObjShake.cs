/*
 * Shakes this object's local pose in short bursts. Shake records the current pose and a starting
 * strength. Each Update then places the object at a random point inside a sphere of that radius
 * and nudges every rotation component, lowering the strength by shake_decay each frame. When the
 * strength reaches zero, the pose captured in Start is restored, not the one Shake recorded. A
 * positive delay_start makes each enable fire one Shake after that many seconds.
 */
using UnityEngine;

public class ObjShake : MonoBehaviour {

    public float shake_decay = 0.01f;
    public float shake_range = 0.04f;
    public float intensity = 0.2f;

    private float shake_intensity;
    private Vector3 oriPos;
    private Quaternion oriRot;
    public Vector3 pos;
     public Quaternion rot;

    public float delay_start = 0;

    bool bUpdate;
    float next_shake_time = 0;
    
    void Awake()
    {
          
    }
    void Start()
    {
        oriPos      = transform.localPosition;
        oriRot      = transform.localRotation;
    }
    void OnEnable()
    {
        if (delay_start > 0)
        {
            next_shake_time = Time.time + delay_start;
        }
    }
    void Update()
    {
        if (bUpdate == true)
        {
            if (shake_intensity > 0)
            {
                transform.localPosition = pos + Random.insideUnitSphere * shake_intensity;
                transform.localRotation = new Quaternion(
                    rot.x + Random.Range(-shake_intensity, shake_intensity) * shake_range,
                    rot.y + Random.Range(-shake_intensity, shake_intensity) * shake_range,
                    rot.z + Random.Range(-shake_intensity, shake_intensity) * shake_range,
                    rot.w + Random.Range(-shake_intensity, shake_intensity) * shake_range);
                // Decay is applied per frame, not per second, so 0.2 with a decay of 0.01 lasts
                // about 20 frames.
                shake_intensity -= shake_decay;
            }
            else
            {
                transform.localPosition = oriPos;
                transform.localRotation = oriRot;

                bUpdate = false;
            }
        }

        if (next_shake_time > 0)
        {
            if (next_shake_time < Time.time)
            {
                Shake();

                next_shake_time = 0;
            }
        }
    }
    public void Shake(float inten = 0)
    {
        pos = transform.localPosition;
        rot = transform.localRotation;

        // An argument of 0 falls back to the intensity field.
        if (inten != 0)
        {
            shake_intensity = inten;
        }
        else
        {
            shake_intensity = intensity;
        }

        bUpdate = true;
    }
    public void SetParameter(float decay, float range, float inten)
    {
        shake_decay = decay;
        shake_range = range;
        intensity = inten;
    }
}
