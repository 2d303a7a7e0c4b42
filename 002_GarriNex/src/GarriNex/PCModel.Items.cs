using System.Collections;
using UnityEngine;

namespace GarriNex
{
	/// <summary>
	/// The model when the character's equipment changes: it plays the change and stands again.
	/// </summary>
	public partial class PCModel
	{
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

		// 벗은 뒤: 바꾸는 동작이 끝날 때까지
		public IEnumerator UnequipItem(A.agq item)
		{
			Start_EquipChange();
			while (GetComponent<Animation>().IsPlaying("equip_change"))
				yield return null;
		}
	}
}
