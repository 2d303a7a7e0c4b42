using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.Field
{
	/// <summary>
	/// An item the battle dropped: its icon and count.
	/// </summary>
	public class UI_BattleResult_Item : MonoBehaviour
	{
		public MeshSprite icon;
		public TextLabel txt_count;
		public float width = 100f;

		public int item_ref_id;

		public void Setup(int item_ref_id, int count)
		{
			this.item_ref_id = item_ref_id;
			icon.SetTexture("icon/item_" + item_ref_id, AssetType.UI);
			txt_count.SetText(count.ToString());
		}
	}
}
