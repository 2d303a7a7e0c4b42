using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A reward of the quest panel: its kind (10 gold, 30 gem, 50 potion, 70 friendship point)
	/// and count; a reward to choose from marks the one chosen (seq_id: its reward row).
	/// </summary>
	public class UI_Quest_RewardItem_Slot : MonoBehaviour
	{
		public ButtonControl btn;
		public TextLabel txt_count;
		public MeshSprite icon;
		public MeshSprite select;

		[HideInInspector]
		public int seq_id;
		[HideInInspector]
		public bool is_select;

		public void Setup(GarriNex.SandBox.RefQuestReward.RefQuestReward_Record reward)
		{
			Setup(reward.reward_type, reward.reward_ref_id, reward.reward_count);
			seq_id = reward.ref_id;
			is_select = reward.is_select == 1;
		}

		public void Setup(int reward_type, int reward_ref_id, int count)
		{
			gameObject.SetActive(true);
			seq_id = 0;
			is_select = false;
			icon.SetTexture("icon_reward_" + (reward_type == 50 ? reward_ref_id : reward_type), TelteLor.Scene.AssetType.Atlas);
			txt_count.SetText(count.ToString());
			select.gameObject.SetActive(false);
		}

		public void SetSelected(bool b)
		{
			select.gameObject.SetActive(b);
		}
	}
}
