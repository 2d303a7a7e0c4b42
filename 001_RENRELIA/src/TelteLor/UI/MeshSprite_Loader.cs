using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor.Scene;

namespace TelteLor.UI
{
	/// <summary>
	/// Loads the textures sprites ask for by path, one at a time: from its bundle through
	/// AssetManager for a bundle category, from Resources otherwise. MeshSprite._loading_texture
	/// is set while a load runs, so sprites hold their requests until it ends.
	/// </summary>
	public class MeshSprite_Loader : MonoBehaviour
	{
		class Job
		{
			public GameObject owner;
			public MeshSprite ms;
			public string path;
			public AssetType src;
		}

		static MeshSprite_Loader _instance;
		Queue<Job> jobs = new Queue<Job>();
		bool running = false;

		public static MeshSprite_Loader instance
		{
			get
			{
				if(_instance == null)
				{
					GameObject go = new GameObject("MeshSprite_Loader");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<MeshSprite_Loader>();
				}
				return _instance;
			}
		}

		public void AppendJob(GameObject owner, MeshSprite ms, string path, AssetType src)
		{
			Job job = new Job();
			job.owner = owner;
			job.ms = ms;
			job.path = path;
			job.src = src;
			jobs.Enqueue(job);
			if(!running)
				StartCoroutine(RunJobs());
		}

		IEnumerator RunJobs()
		{
			running = true;
			while(jobs.Count > 0)
			{
				Job job = jobs.Dequeue();
				// A sprite destroyed while it waited needs nothing.
				if(job.owner == null || job.ms == null)
					continue;

				MeshSprite._loading_texture = true;
				MeshSprite._last_loading_frame = Time.frameCount;

				Texture tex = null;
				if((int)job.src < AssetManager.is_divided.Length)
				{
					AssetLoadResult r = new AssetLoadResult();
					yield return AssetManager.Load(job.path, typeof(Texture), job.src, r);
					tex = r.obj_result as Texture;
				}
				else
				{
					tex = Resources.Load(job.path, typeof(Texture)) as Texture;
					yield return null;
				}

				MeshSprite._loading_texture = false;
				if(tex == null)
					Debug.LogError("can't load texture : " + job.path + " (" + job.src + ")");
				else if(job.ms != null)
					job.ms.OnDeferredLoadComplete(job.path, job.src, tex);
			}
			running = false;
		}
	}
}
