/*
 * Keeps spawned objects for reuse under one singleton. Each key gets an inactive container named
 * pool_ plus the key, placed under the pool object, which Start also deactivates. Spawn by file
 * name runs as a coroutine on AssetManager's instance. It reuses the container's first child, or
 * else loads and instantiates the asset, and reports through SpawnResult, which the caller reads
 * after yielding on the returned Coroutine. Despawn sends OnPool_Despawn and parks the item under
 * the container keyed by its name. Without an instance, the static calls fall back to plain
 * instantiate and destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TelteLor.Scene
{
	public partial class Pool : MonoBehaviour
	{
		public class SpawnResult
		{
			public Transform	tr_result;
		}

		private static Pool			instance;
		private Dictionary<string, Transform>	pool_items = new Dictionary<string, Transform>();

		#region MonoBehaviour

		private void Awake()
		{
			instance		= this;
		}

		private void OnDestroy()
		{
			instance		= null;
		}

		// Use this for initialization
		private void Start ()
		{
			// 전부 비활성화..
			gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		private void Update ()
		{
		}

		#endregion
		
		#region Private

		private IEnumerator _CreateNew(string filename, AssetType asset_type, SpawnResult sr)
		{
			// 새로운 객체 생성..
			sr.tr_result				= null;

			var	r	= new AssetLoadResult();
			yield return AssetManager.Load(filename, typeof(GameObject), asset_type, r);

			if (r.obj_result == null)
			{
				Debug.LogError("can't load : " + filename);
			}
			else
			{
				GameObject	game_obj	= r.obj_result as GameObject;
				GameObject	child_obj	= GameObject.Instantiate(game_obj) as GameObject;
				
				if (child_obj == null)
				{
					yield break;
				}
								
				child_obj.SetActive(true);
				// Naming the copy after the file name lets _Despawn find its container again.
				child_obj.name			= filename;
				sr.tr_result			= child_obj.transform;
			}

			yield break;
		}

		private Transform _CreateNew(Transform item_source)
		{
			GameObject	child_obj		= GameObject.Instantiate(item_source.gameObject) as GameObject;
			if (child_obj == null)
			{
				return null;
			}

			child_obj.SetActive(true);
			// The copy is named after the source's instance ID, so that string becomes its key
			// when it is despawned.
			child_obj.name					= item_source.GetInstanceID().ToString();
		
			return child_obj.transform;
		}

		private Transform _Reuse(Transform child, Transform root_item)
		{
			// Taking the child out of the inactive container makes it visible again, since it was
			// active when it was parked.
			child.parent					= null;

			// animation.
			Animation[]	anim_list			= child.GetComponentsInChildren<Animation>(true);
			foreach (Animation anim in anim_list)
			{
				if (anim.playAutomatically)
				{
					anim.Rewind();
				}
				else
				{
					anim.Stop();
				}
			}

			// Rebroadcasting Awake and Start lets components on the reused object run their setup
			// again.
			child.gameObject.BroadcastMessage("Awake", null, SendMessageOptions.DontRequireReceiver);
			child.gameObject.BroadcastMessage("Start", null, SendMessageOptions.DontRequireReceiver);

			// A container made by PrepareItemRoot keeps its default local pose, so this puts the
			// object at the origin with no rotation and unit scale.
			child.localPosition				= root_item.localPosition;
			child.localRotation				= root_item.localRotation;
			child.localScale				= root_item.localScale;

			return child;
		}
	
		private IEnumerator _Spawn(string filename, AssetType asset_type, SpawnResult sr)
		{
			sr.tr_result					= null;

			Transform	root_item			= PrepareItemRoot(filename);
			Transform	child				= root_item.childCount<=0 ? null : root_item.GetChild(0);

			// 비어 있으면 새로 생성..
			if (child == null)
			{
				yield return AssetManager.GetInstance().StartCoroutine(_CreateNew(filename, asset_type, sr));
			}
			else
			{
				sr.tr_result				= _Reuse(child, root_item);
			}

			yield break;
		}

		private void _Despawn(Transform item)
		{
			if (!pool_items.ContainsKey(item.name))
			{
				Destroy(item.gameObject);
				return;
			}

			var	root_item		= pool_items[item.name];

			item.parent			= root_item;
		}
		
		private void _Precache(Transform source_item, int count)
		{
			// 미리 동적생성하자..
			var	list			= new List<Transform>();

			// 새로 추가..
			for (int i = 0; i < count; ++i)
			{
				Transform	item= _Spawn(source_item);
				
				list.Add(item);
			}
			
			// 다시 리스폰 할수 있도록..
			foreach (Transform item in list)
			{
				if (item == null)
					continue;

				// _Despawn is called directly here, so precached items do not receive
				// OnPool_Despawn.
				_Despawn(item);
			}
		}

		private Transform PrepareItemRoot(string filename)
		{
			if (pool_items.ContainsKey(filename))
			{
				return pool_items[filename];
			}

			// 새로 컨테이너 생성
			var		new_root	= new GameObject();
			new_root.SetActive(false);
			new_root.name		= "pool_" + filename;
			new_root.transform.parent = this.transform;
			
			pool_items.Add(filename, new_root.transform);

			return new_root.transform;
		}

		#endregion

		#region Public

		public static void RemoveAll()
		{
			if (instance != null)
			{
				// Destroys every container together with the items parked in it; spawned items
				// live outside the pool and are not touched.
				Util.DestroyAllChildren(instance.gameObject);
				instance.pool_items.Clear();
			}
		}
		
		public static void Precache(Transform source_item, int count)
		{
			if (instance != null)
			{
				instance._Precache(source_item, count);
			}
		}

		public static Coroutine Spawn(string filename, AssetType asset_type, SpawnResult sr)
		{
			sr.tr_result		= null;

			if (instance == null)
				return null;

			return AssetManager.GetInstance().StartCoroutine(instance._Spawn(filename, asset_type, sr));
		}

		public static Transform Spawn(Transform source_item)
		{
			if (instance == null)
			{
				GameObject	child_obj		= GameObject.Instantiate(source_item.gameObject) as GameObject;

				return child_obj.transform;
			}

			return instance._Spawn(source_item);
		}

		public static void Despawn(Transform item)
		{
			if (instance == null)
			{
				if (!Application.isPlaying)
				{
					// 현재 에디트 상태..
					DestroyImmediate(item.gameObject);
				}
				else
				{
					Destroy(item.gameObject);
				}

				return;
			}

			item.SendMessage("OnPool_Despawn", null, SendMessageOptions.DontRequireReceiver);

			instance._Despawn(item);
		}

		#endregion
	}
}
