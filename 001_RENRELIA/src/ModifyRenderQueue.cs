/*
 * Sets a render queue of base plus offset on this object's renderer, or on every renderer below it
 * including inactive ones, in Awake and again whenever Reset runs. With use_shared, each shared
 * material is swapped for one from MatManager matched by shader, main texture and queue. Each of
 * those materials is recorded so OnDestroy can hand it back. Otherwise the queue is written
 * straight onto the renderer's own material instances.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor.UI;

// 3D 오브젝트 렌더큐 변경
public class ModifyRenderQueue : MonoBehaviour
{
	public QueueTag			queue_base	= QueueTag.Geometry;
	public int				queue_offset= 0;
	public bool				children	= true;
	public bool				use_shared	= true;

	/// <summary>
	/// Grows by one entry per material slot on every pass, so a later Reset adds more entries, and
	/// each one is discarded separately.
	/// </summary>
	protected List<Material>	mat_list	= new List<Material>();	// MatManager 에서 관리하는 Material

	#region MonoBehaviour

	void Awake ()
	{
		UpdateRenderQueue();
	}

	// Use this for initialization
	void Start ()
	{	
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
		// Materials are handed back to MatManager only in play mode.
		if (Application.isPlaying)
		{
            foreach (Material mat in mat_list)
            {
                MatManager.DiscardMaterial(mat);
            }
            mat_list.Clear();
        }
	}

	#endregion

	#region Public
	
	public void Reset()
	{
		UpdateRenderQueue();
	}

	#endregion

	#region Private

	private void UpdateRenderQueue()
	{
		// QueueTag converts to its integer value, so an offset of 5 renders five places after that
		// base.
		int curent_queue = (int)queue_base + queue_offset;

		if (children)
		{
			foreach (Renderer render_target in GetComponentsInChildren<Renderer>(true))
			{
				if (use_shared)
				{
					// The array is written back whole below, because changing elements of the
					// array read from sharedMaterials does not change the renderer.
					Material[] change_mat = render_target.sharedMaterials.Clone() as Material[];

					for (int i = 0; i < render_target.sharedMaterials.Length; ++i)
					{
						Material original = render_target.sharedMaterials[i];
						change_mat[i] = MatManager.Find_n_Create(original.shader, original.mainTexture, curent_queue);
						mat_list.Add(change_mat[i]);
					}

					render_target.sharedMaterials = change_mat;
				}
				else
				{
					foreach (Material mat in render_target.materials)
					{
						mat.renderQueue = curent_queue;
					}
				}
			}
		}
		else
		{
			Renderer my_render = GetComponent<Renderer>();
			if (my_render != null)
			{
				if (use_shared)
				{
					Material[] change_mat = my_render.sharedMaterials.Clone() as Material[];

					for (int i = 0; i < my_render.sharedMaterials.Length; ++i)
					{
						Material original = my_render.sharedMaterials[i];
						change_mat[i] = MatManager.Find_n_Create(original.shader, original.mainTexture, curent_queue);
						mat_list.Add(change_mat[i]);
					}

					my_render.sharedMaterials = change_mat;
				}
				else
				{
					foreach (Material mat in my_render.materials)
					{
						mat.renderQueue = curent_queue;
					}
				}
			}
		}
	}
	#endregion
}
