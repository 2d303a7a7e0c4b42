using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// One skill's icon on the skill select board: the skill (pc_skill), the guardian it belongs
	/// to or null for the character's, whether it is a friend's, its slot, its cool-down cover
	/// and the collider a touch hits.
	/// </summary>
	public class UI_SelectSkill_Icon : MonoBehaviour
	{
		public MeshSprite icon;
		public TextLabel cool_turn;
		public Transform cool_image;
		public Transform down_image;
		public Transform use_image;
		public Collider col;
		public float width = 100f;

		public Skill pc_skill;
		public Guardian guardian;
		public bool is_friend;
		public int slot_index;

		public void Setup(Skill skill)
		{
			guardian = null;
			is_friend = false;
			ChangeSkill(skill);
		}

		public void Setup(Guardian g, Skill skill)
		{
			guardian = g;
			is_friend = false;
			ChangeSkill(skill);
		}

		public void Setup_FriendPC(PlayerCharacter pc)
		{
			guardian = null;
			is_friend = true;
			pc_skill = null;
		}

		public void Setup_FriendGuardian(Guardian g)
		{
			guardian = g;
			is_friend = true;
			pc_skill = null;
		}

		/// <summary>
		/// Shows the skill: its icon and, while it cools down, the cover with the turns left.
		/// </summary>
		public void ChangeSkill(Skill skill)
		{
			pc_skill = skill;
			if (skill != null && skill.GetRef() != null)
			{
				icon.SetTexture("icon/skill/" + skill.GetRef().icon, AssetType.UI);
			}
			Refresh();
		}

		public void Refresh()
		{
			int remain = pc_skill != null ? pc_skill.GetRemainCoolTurn() : 0;
			cool_image.gameObject.SetActive(remain > 0);
			cool_turn.SetText(remain > 0 ? remain.ToString() : string.Empty);
		}

		public virtual void Update()
		{
			if (is_friend == false)
			{
				Refresh();
			}
		}

		public float GetLocalWidth()
		{
			return width;
		}

		public void OnDown()
		{
			down_image.gameObject.SetActive(true);
		}

		public void OnUp()
		{
			down_image.gameObject.SetActive(false);
		}

		/// <summary>
		/// The icon marks its skill in use (begin) or clears the mark; no_effect skips the use
		/// effect.
		/// </summary>
		public void SetUse(bool begin, bool no_effect)
		{
			use_image.gameObject.SetActive(begin);
			if (begin && no_effect == false)
			{
				GarriNex.Effect.Effect_BasicParam.Spawn("ui_skill_use", AssetType.Effect, transform, transform, null);
			}
		}

		/// <summary>
		/// The passive skill took effect on this turn's attack.
		/// </summary>
		public void SpawnPassiveAffectedEffect()
		{
			GarriNex.Effect.Effect_BasicParam.Spawn("ui_passive_affected", AssetType.Effect, transform, transform, null);
		}
	}
}
