/*
 * Plays background music on one shared AudioSource that survives scene loads and is created on
 * first use by Play or Stop. Update carries out a fade started by Stop, lowering the volume until
 * it reaches zero and then stopping the source.
 */
using UnityEngine;

namespace TelteLor.Audio
{
	/// <summary>
	/// The background music: one AudioSource on a lasting object. Stop fades the volume out over
	/// the given seconds.
	/// </summary>
	public class BGMModule : MonoBehaviour
	{
		static BGMModule instance;
		AudioSource source;
		float fade_speed = 0f;

		static BGMModule GetInstance()
		{
			if(instance == null)
			{
				GameObject go = new GameObject("BGMModule");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BGMModule>();
				instance.source = go.AddComponent<AudioSource>();
			}
			return instance;
		}

		public static void Play(AudioClip clip, bool loop)
		{
			BGMModule m = GetInstance();
			// Clearing the speed cancels any fade in progress, so the fade can't silence the new
			// clip.
			m.fade_speed = 0f;
			m.source.Stop();
			m.source.clip = clip;
			m.source.loop = loop;
			m.source.volume = 1f;
			if(clip != null)
				m.source.Play();
		}

		public static void Stop(float fade_time)
		{
			BGMModule m = GetInstance();
			if(fade_time <= 0f)
				m.source.Stop();
			else
				m.fade_speed = m.source.volume / fade_time;
		}

		void Update()
		{
			if(fade_speed <= 0f)
				return;
			source.volume = Mathf.MoveTowards(source.volume, 0f, fade_speed * Time.deltaTime);
			if(source.volume <= 0f)
			{
				fade_speed = 0f;
				source.Stop();
			}
		}
	}
}
