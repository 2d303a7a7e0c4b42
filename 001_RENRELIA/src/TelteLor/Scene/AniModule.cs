/*
 * Adds timed events to legacy Animation clips on a GameObject. Init matches the inspector-filled
 * anis array against the Animation component's states. Each time CrossFadeQueued plays a listed
 * clip, that clip's event keys become EventInstance entries with absolute times, kept sorted in
 * event_list. Update sends due entries as the OnDSAni_Event message to go, which is the
 * component's own GameObject unless SetCallback changes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelteLor.Scene
{
    public class AniModule : MonoBehaviour
    {
        [Serializable]
        public class EventKey
        {
            /// <summary>
            /// A frame number in the clip, turned into seconds with the clip's frame rate.
            /// </summary>
            public int frame_time = 0;
            public string name;

            public string u_str;
            public Quaternion u_rot;
            public Vector3 u_vec;
            public AudioClip u_audio;
        }

        [Serializable]
        public class AniData
        {
            public string name;
            public EventKey[] events;

            /// <summary>
            /// Set in Init from the matching animation state.
            /// </summary>
            [HideInInspector]
            public AnimationClip clip;
        }

        public AniModule.AniData[] anis;
        private Dictionary<string,AniData> aniMap;

        [HideInInspector]
        public Animation ani;
        private GameObject go;
        private bool init = false;
        void Start()
        {
        }

        void Awake()
        {
            Init();
        }

        private void Init()
        {
            // Both Awake and CrossFadeQueued call Init, so the flag keeps it to a single run.
            if (init) { return; }
            else { init = true; }

            ani = animation;
            go = gameObject;

            aniMap = new Dictionary<string, AniData>();
            event_list = new List<EventInstance>();

            foreach (AniModule.AniData data in anis)
            {
                // Entries without a matching state are logged and skipped; when a name repeats,
                // the first entry stays in aniMap.
                if (ani[data.name] != null)
                {
                    data.clip = ani[data.name].clip;

                    if (aniMap.ContainsKey(data.name))
                    {
                        Debug.LogError("already ani added : " + data.name);
                        continue;
                    }
                    aniMap.Add(data.name, data);
                }
                else
                {
                    Debug.LogError("can't find ani : " + data.name);
                }
            }
        }

        public class EventInstance
        {
            public float time;
            public AniModule.AniData ani_data;
            public AniModule.EventKey key;
            public UnityEngine.Object param;
        }
        /// <summary>
        /// Sorted by time after every addition, so the earliest entry is always at index 0.
        /// </summary>
        private List<EventInstance> event_list;
		
        void Update()
        {
            if (event_list == null) { return; }
            if (event_list.Count == 0) { return; }

            List<EventInstance>.Enumerator e = event_list.GetEnumerator();
            e.MoveNext();
            EventInstance instance = e.Current;

            // Only the first entry is checked, so at most one event fires per frame even when
            // several are due.
            if (Time.time >= instance.time)
            {
                go.SendMessage("OnDSAni_Event", instance, SendMessageOptions.DontRequireReceiver);
                event_list.RemoveAt(0);
            }
        }

        public float CrossFadeQueued(string name,float fade_length, UnityEngine.Object event_param = null)
        {
            Init();

            if (aniMap == null)
            {
                return 0.1f;
            }
            AniData ani_data;
            if (aniMap.TryGetValue(name, out ani_data))
            {
                // Events from earlier calls stay queued, and the new ones are merged in by time.
                PrepareEvents(ani_data, event_param);
            }

            if (ani[name] != null) 
            {
                // PlayNow starts the crossfade at once instead of after queued clips. The return
                // value is the clip length in seconds, or 0.1 when no state exists.
                AnimationState state = ani.CrossFadeQueued(name, fade_length, QueueMode.PlayNow);

                return ani[name].length;
            }
            else 
            {
                Debug.LogWarning("can't find ani : " + name);
                return 0.1f;
            }
        }

        /// <summary>
        /// List.Sort is not stable, so events sharing one time may fire in either order.
        /// </summary>
        static int CompareEventInstance(EventInstance a,EventInstance b)
        {
            if (a.time < b.time) { return -1; }
            if (a.time > b.time) { return 1; }
            return 0;
        }

        private void PrepareEvents(AniData data,UnityEngine.Object event_param)
        {
            foreach(EventKey key in data.events)
            {
               EventInstance new_instance = new EventInstance();
               float base_time = Time.time;
               // E.g. frame_time 15 on a 30 fps clip fires 0.5 s from now; the float frameRate
               // keeps the division fractional.
               new_instance.time = base_time + (key.frame_time / data.clip.frameRate);
               new_instance.ani_data = data;
               new_instance.key = key;
               new_instance.param = event_param;
               event_list.Add(new_instance);
            }

            event_list.Sort(CompareEventInstance);
        }

        /// <summary>
        /// Returns the first key with that name in the named animation, or null when either is
        /// missing.
        /// </summary>
        public EventKey FindEventKey(string name, string key_name)
        {
            AniData ani_data;
            if (!aniMap.TryGetValue(name, out ani_data))
            {
                return null;
            }

            foreach (EventKey key in ani_data.events)
            {
                if (key.name == key_name) { return key; }
            }
            return null;
        }

        public int GetEventKeyCount(string name, string key_name)
        {
            int count = 0;
            AniData ani_data;
            if (!aniMap.TryGetValue(name, out ani_data))
            {
                return count;
            }

            foreach (EventKey key in ani_data.events)
            {
                if (key.name == key_name) 
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Init sets go to the own GameObject, so a call made before Init has run is overwritten.
        /// </summary>
        public void SetCallback(GameObject g)
        {
            go = g;
        }
    }
}
