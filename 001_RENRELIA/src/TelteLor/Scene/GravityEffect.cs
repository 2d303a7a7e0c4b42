/*
 * Holds settings and state for an effect drawn toward gravity_target, and swaps it for a hit
 * effect at the end. Awake hides hit_effect_root. DeleteNow destroys this object, then shows the
 * hit effect at gravity_target's position and restarts its animations and one-shot particle
 * systems through Restart_Particle_n_Anis.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class GravityEffect : MonoBehaviour
    {
        public float init_speed = 5;
        public float gravity_speed = 10; //초당 가속도
        public float destroy_distance = 0.1f; //충돌 인식 거리

        public float delay_time;
        public float gravity_delay_time;

        public Transform gravity_target;
        public Transform hit_effect_root;

        public bool do_not_hide_in_delay_time;

        protected Vector3 cur_speed;

        protected float remain_delay_time;
        protected Vector3 cur_pos;
        protected Transform tr;
        protected float remain_gravity_delay_time;

        void Awake()
        {
            //hit effect가 있으면 숨김
            if (hit_effect_root != null)
            {
                hit_effect_root.gameObject.SetActive(false);
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + transform.right * 2);
        }

        public virtual void DeleteNow()
        {
            // Destroy takes effect at the end of the frame, so the lines below still run and can
            // read gravity_target.
            GameObject.Destroy(gameObject);
            if (hit_effect_root != null)
            {
                hit_effect_root.gameObject.SetActive(true);
                hit_effect_root.position = gravity_target.position;
                Restart_Particle_n_Anis(hit_effect_root);
            }
        }

        public static void Restart_Particle_n_Anis(Transform tr_root)
        {
            // Passing true includes inactive children, which matters because Awake deactivated
            // hit_effect_root. Animations without a clip are skipped; the others are stopped and
            // played from the start. Looping particle systems are left running, and one-shot ones
            // are stopped and played again.
            Animation[] all_animation = tr_root.GetComponentsInChildren<Animation>(true);
            foreach (Animation an in all_animation)
            {
                if (an.clip == null)
                {
                    continue;
                }
                an.Stop();
                bool b = an.Play();
            }

            ParticleSystem[] particle_systems = tr_root.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem particle_system in particle_systems)
            {
                if (particle_system.loop)
                {
                    continue;
                }
                particle_system.Stop();
                particle_system.Play();
            }
        }
    }
}
