/*
 * Manages swappable parts on a rig through named slots, each holding a default part and the
 * current one. Awake maps every descendant's name to its Transform and makes each slot's current
 * part its default. Attach puts a part into every slot it lists, then parents it under the node
 * named by its target and rebinds its light-probe anchor and bones by name. Default parts are only
 * hidden and shown again, while other parts are destroyed when replaced, detached or when the
 * manager is destroyed. Enabling the manager hides, on the next Update, every default whose slot
 * holds something else.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TelteLor.Scene
{
	public class RigManager :  MonoBehaviour
	{
		[Serializable]
		public class PartSlot
		{
			public string		name;
			public RigData		def;
			
			[HideInInspector]
			public RigData		cur;
		}

		// params
		public PartSlot[]	PartSlots;

		[HideInInspector]
		public Transform[] 	ChildNodes;

		[HideInInspector]
		public Dictionary<string, Transform>	ChildNodeMap;

		bool			reactive_parts;

		#region MonoBehaviour
		// Use this for initialization
		void Start ()
		{
		}

		void Awake ()
		{
			ChildNodes		= gameObject.GetComponentsInChildren<Transform>(true);
			ChildNodeMap	= new Dictionary<string, Transform>();

			foreach (Transform node in ChildNodes)
			{
				// The root itself is skipped, and for repeated names the first node found wins.
				if (node == transform)
					continue;

				if (!ChildNodeMap.ContainsKey(node.name))
				{
					ChildNodeMap.Add(node.name, node);
				}
			}

			foreach (PartSlot slot in PartSlots)
			{
				slot.cur	= slot.def;
			}

			reactive_parts	= false;
		}

		// Update is called once per frame
		void Update ()
		{
			// 에셋이 로드되면서... 다시 적용해줘야 함~
			if (reactive_parts)
			{
				ReactiveParts();

				reactive_parts	= false;
			}
		}

		void OnDestroy()
		{
			// 내 인스턴스를 정리..
			foreach (PartSlot slot in PartSlots)
			{
				if (slot.cur == null)
					continue;

				if (slot.cur == slot.def)
					continue;

				// slot 장착된 놈들 제거..
				GameObject.Destroy(slot.cur.gameObject);
				slot.cur	= null;
			}
		}

		public void ReactiveParts()
		{
			foreach (PartSlot slot in PartSlots)
			{
				if (slot.def != slot.cur)
				{
					if (slot.def != null)
					{
						slot.def.gameObject.SetActive(false);
					}
				}
			}
		}

		void OnEnable ()
		{
			reactive_parts	= true;
		}
		#endregion

		#region Public
		/// <summary>
		/// Slot names that are not found are logged and skipped, but the part is still attached to
		/// its target.
		/// </summary>
		public void Attach(RigData data)
		{
			foreach (string slot_name in data.slots)
			{
				PartSlot	slot	= FindSlot(slot_name);

				if (slot == null)
				{
					Debug.LogError("can't find slot : " + slot_name);
					continue;
				}

				OccupySlot(slot, data);
			}

			// Add to graphic
			AttachGameObject(data);
		}

		public void Detach(string slot_name)
		{
			PartSlot	slot	= FindSlot(slot_name);

			if (slot == null)
			{
				Debug.LogError("can't find slot : " + slot_name);
				return;
			}

			UnoccupySlot(slot);
		}

		public void Detach(RigData	data)
		{
			foreach (var slot in data.slots)
			{
				Detach(slot);
			}
		}
		
		public Transform	FindChild(string name)
		{
			// ChildNodeMap exists only after Awake has run.
			Transform	tfrm;
			if (!ChildNodeMap.TryGetValue(name, out tfrm))
			{
				return null;
			}

			return tfrm;
		}

		#endregion

		#region Private

		PartSlot FindSlot(string name)
		{
			
			foreach (PartSlot slot in PartSlots)
			{
				if (slot.name == name)
				{
					return slot;
				}
			}
			
			return null;
		}

		public void SetActiveSlot(string name, bool active)
		{
			var slot	= FindSlot(name);
			if (slot != null)
			{
				if (slot.cur != null)
				{
					slot.cur.gameObject.SetActive(active);
				}
			}
		}

		private void OccupySlot(PartSlot slot, RigData data)
		{
			// A slot holding an attached part destroys it, while a slot holding its default only
			// hides it.
			if (slot.cur != null)
			{
				if (slot.cur != slot.def)
				{
					// 기존에 장착된 놈 제거..
					GameObject.Destroy(slot.cur.gameObject);
					slot.cur	= null;
				}
				else if (slot.cur == slot.def)
				{
					// 기존에 장착된 놈 비활성화..
					slot.cur.gameObject.SetActive(false);
				}
			}
			
			// 현재걸로..
			slot.cur	= data;
		}

		private void UnoccupySlot(PartSlot slot)
		{
			if (slot.cur != null)
			{
				if (slot.cur != slot.def)
				{
					// 기존에 장착된 놈 제거..
					GameObject.Destroy(slot.cur.gameObject);
					slot.cur	= null;
				}
			}
			
			// 기존에 장착된 놈 비활성화..
			if (slot.def != null)
			{
				// Reverting brings the default back into view; a slot with no default is left
				// empty.
				slot.def.gameObject.SetActive(true);
				slot.cur	= slot.def;
			}
			else
			{
				slot.cur	= null;
			}
		}

		// 그래픽 장착..
		private void AttachGameObject(RigData data)
		{
			Transform	target	= FindChild(data.target);
			
			if (target == null)
			{
				Debug.LogError("can't find target" + data.target);
				return;
			}
			
			// Setting parent keeps the world pose, and the stored local pose is applied at the
			// end, relative to target.
			data.transform.parent	= target;

			Renderer	renderer	= data.GetComponent<Renderer>();
			SkinnedMeshRenderer	sk	= data.GetComponent<SkinnedMeshRenderer>();

			if (renderer != null)
			{
				if (renderer.useLightProbes)
				{
					renderer.lightProbeAnchor	= FindChild(data.lightProbeAnchor);
				}
			}

			if (sk != null)
			{
				// Without bone data, the method stops before applying the stored local pose.
				if (data.bones == null)
				{
					Debug.LogError("skinned mesh renderer need bone data !!");
					return;
				}

				// Replaces the mesh's bounds with a fixed 50-unit box around the local origin.
				sk.localBounds		= new Bounds(Vector3.zero, new Vector3(50, 50, 50));

				Transform[]	bones	= new Transform[data.bones.Length];
				for (int i = 0; i < data.bones.Length; ++i)
				{
					Transform	node	= FindChild(data.bones[i]);
					if (node == null)
					{
						Debug.LogError("can't find bone : " + data.bones[i]);
						// A missing bone leaves a null entry in the array.
						continue;
					}
					
					bones[i]	= node;
				}
				sk.bones			= bones;
			}
			
			data.transform.localPosition		= data.local_position;
			data.transform.localRotation		= data.local_rot;
			data.transform.localScale			= data.local_scale;
		}
		#endregion
	}
}
