using UnityEngine;

namespace TelteLor.UI
{
	/// <summary>
	/// The base of the UI renderers (MeshSprite, TextLabel, FrameBoard, SpriteGauge, ThreeDivFrame):
	/// clippers and faders reach them through these virtuals. Mesh rebuilds leave garbage behind,
	/// which the statics collect at most once per gc_interval.
	/// </summary>
	public partial class RenderBase : MonoBehaviour
	{
		public static float gc_interval = 5.0f;
		static float gc_due_time = -1.0f;
		static float last_gc_time = -1000.0f;
		static GarbageCollector collector;

		public virtual void SetClipper(Clipper c)
		{
		}

		public virtual void SetParentClipper(Clipper c)
		{
		}

		public virtual Material CreateAlphaFadingMaterial()
		{
			return null;
		}

		public virtual void StartAlphaFading(Color start_color)
		{
		}

		public virtual void EndAlphaFading()
		{
		}

		public virtual void SetAlphaFading(Color c)
		{
		}

		public virtual void MoveRenderQueueOffset(int delta)
		{
		}

		/// <summary>
		/// Ends the fade of every renderer under root, inactive ones included.
		/// </summary>
		public static void EndAlphaFading(Transform root)
		{
			foreach(RenderBase r in root.GetComponentsInChildren<RenderBase>(true))
				r.EndAlphaFading();
		}

		/// <summary>
		/// Asks for a collection, which runs once gc_interval has passed since the last one.
		/// </summary>
		public static void MarkGarbageCollect()
		{
			if(gc_due_time < 0)
				ScheduleGarbageCollect(Mathf.Max(Time.time, last_gc_time + gc_interval));
		}

		/// <summary>
		/// A collection after delay seconds, whatever the interval.
		/// </summary>
		public static void ForceMarkGarbageCollect(float delay)
		{
			ScheduleGarbageCollect(Time.time + delay);
		}

		static void ScheduleGarbageCollect(float due_time)
		{
			gc_due_time = due_time;
			if(collector == null)
			{
				GameObject go = new GameObject("RenderBase_GarbageCollector");
				DontDestroyOnLoad(go);
				collector = go.AddComponent<GarbageCollector>();
			}
		}

		class GarbageCollector : MonoBehaviour
		{
			void Update()
			{
				if(gc_due_time < 0 || Time.time < gc_due_time)
					return;
				gc_due_time = -1.0f;
				last_gc_time = Time.time;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
		}
	}
}
