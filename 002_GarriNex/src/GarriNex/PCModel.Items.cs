using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// The model when the character's equipment changes: each worn item's model hangs on it by
	/// the item's part, and the model plays the change and stands again.
	/// </summary>
	public partial class PCModel
	{
		// 부위(item_type)별 장비 모델
		public Dictionary<int, GameObject> parts = new Dictionary<int, GameObject>();

		public void Start_WeaponChange()
		{
			GetComponent<Animation>().CrossFade("weapon_change");
			GetComponent<Animation>().CrossFadeQueued("stand01");
		}

		public void Start_EquipChange()
		{
			GetComponent<Animation>().CrossFade("equip_change");
			GetComponent<Animation>().CrossFadeQueued("stand01");
		}

		// 그 부위의 모델을 바꿔 단다
		public IEnumerator EquipItem(A.GameItem item)
		{
			RemovePart(item.item_type);
			GameObject part = (GameObject)Instantiate(Resources.Load("model/item_" + item.item_ref_id, typeof(GameObject)));
			part.name = "part_" + item.item_type;
			part.transform.parent = transform;
			parts[item.item_type] = part;
			yield return null;
		}

		// 벗은 뒤: 바꾸는 동작이 끝날 때까지
		public IEnumerator UnequipItem(A.GameItem item)
		{
			RemovePart(item.item_type);
			Start_EquipChange();
			while (GetComponent<Animation>().IsPlaying("equip_change"))
				yield return null;
		}

		void RemovePart(int item_type)
		{
			GameObject old;
			if (parts.TryGetValue(item_type, out old))
			{
				Destroy(old);
				parts.Remove(item_type);
			}
		}
	}
}
