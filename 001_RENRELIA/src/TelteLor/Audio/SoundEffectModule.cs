using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.Audio
{
	/// <summary>
	/// Plays short sounds over a set of AudioSources on one lasting object; a sound that finds them
	/// all busy gets a new one.
	/// </summary>
	public class SoundEffectModule : MonoBehaviour
	{
		static SoundEffectModule instance;
		List<AudioSource> sources = new List<AudioSource>();

		static SoundEffectModule GetInstance()
		{
			if(instance == null)
			{
				GameObject go = new GameObject("SoundEffectModule");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundEffectModule>();
			}
			return instance;
		}

		/// <summary>
		/// Plays the clip after delay; gives the seconds until it has played (0 with no clip).
		/// </summary>
		public static float Play(AudioClip clip, float delay = 0f)
		{
			if(clip == null)
				return 0f;

			SoundEffectModule m = GetInstance();
			AudioSource src = m.sources.Find(s => !s.isPlaying);
			if(src == null)
			{
				src = m.gameObject.AddComponent<AudioSource>();
				m.sources.Add(src);
			}
			src.clip = clip;
			src.loop = false;
			src.PlayDelayed(delay);
			return delay + clip.length;
		}

		public static void PlayFromResources(string path, float delay = 0f)
		{
			Play(Resources.Load(path, typeof(AudioClip)) as AudioClip, delay);
		}

		public static void PlayDefaultButtonTouch()
		{
			PlayFromResources("audio_common/battle@skill_button_touch");
		}
	}
}
