using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using GarriNex.SandBox;
using TelteLor.Scene;

namespace GarriNex.Field
{
	/// <summary>
	/// A player character on the field (FieldPC_Warrior, FieldPC_Wizard derive from it): its data,
	/// where it stands, its moves to a position, its attack (the hit lands at HIT_TIME, the attack
	/// ends at ATTACK_TIME; the classes play theirs), its pose and the dummy its status markers
	/// hang on. It is the character's model on the field (PCModel: its data, the worn items' parts),
	/// so the item screens equip on it as on the town's.
	/// </summary>
	public partial class FieldPC : PCModel
	{
		public const float PC_SUMMON_DELAY = 0.5f;
		public const float HIT_TIME = 0.3f;
		public const float ATTACK_TIME = 0.8f;
		public const float SEEK_SPEED = 10f;

		public enum Step
		{
			Stand,
			Seek,
			Attack,
			Victory,
			Hit,
			Event,
			Custom1,
		}

		public Transform status_head_dummy;
		public Transform[] victory_guardian_poses = new Transform[0];

		protected Step step = Step.Stand;
		protected float step_end_time;
		protected Vector3 target_pos;
		protected Skill attack_skill;
		protected AttackResult attack_result;
		protected BattleObject target_battle_object;
		protected float hit_time;
		protected bool hit_done;

		// The model's parts the classes play their attacks with: the transform and its local
		// position while the attack moves it, the clips, the clips with their events, the rig.
		protected Transform tr;
		protected Vector3 cur_pos;
		protected Animation ani;
		protected AniModule ds_ani;
		protected RigManager rig_man;

		protected virtual void Awake()
		{
			tr = transform;
			cur_pos = tr.localPosition;
			ani = animation;
			ds_ani = GetComponent<AniModule>();
			rig_man = GetComponent<RigManager>();
		}

		/// <summary>
		/// Loads the character's field object under the parent, offset from it, and links it to
		/// the character; the object comes back in result.
		/// </summary>
		public static IEnumerator CreateModel(PlayerCharacter pc, Transform parent, Vector3 offset, AssetLoadResult result, int slot_set_id)
		{
			GameObject pfb = Resources.Load("field/FieldPC_" + pc.class_type, typeof(GameObject)) as GameObject;
			yield return null;
			if (pfb == null)
			{
				yield break;
			}
			GameObject go = Instantiate(pfb) as GameObject;
			go.transform.parent = parent;
			go.transform.localPosition = offset;
			FieldPC fpc = go.GetComponent<FieldPC>();
			fpc.char_data = pc;
			pc.view = fpc;
			// The class's attack expressions, one for each of its skills (by the skill's resource).
			List<string> skill_res_list = new List<string>();
			foreach (RefSkillActive.RefSkillActive_Record r in RefSkillActive.GetInstance().GetList((byte)pc.class_type))
			{
				skill_res_list.Add(r.res_obj);
			}
			yield return fpc.StartCoroutine(fpc.LoadSkillDatas(skill_res_list.ToArray()));
			result.obj_result = go;
		}

		public Vector3 GetPos()
		{
			return transform.position;
		}

		public void Spawn(Vector3 pos)
		{
			transform.position = pos;
			gameObject.SetActive(true);
			step = Step.Stand;
		}

		/// <summary>
		/// Appears at pos, hanging at the hang point given (its offset) when there is one.
		/// </summary>
		public void Spawn(Vector3 pos, Vector3? hang_point, int event_type, string res_tag)
		{
			Spawn(hang_point.HasValue ? pos + hang_point.Value : pos);
		}

		/// <summary>
		/// A friend's character appears with its data.
		/// </summary>
		public void Spawn(Vector3 pos, PlayerCharacter data, int event_type)
		{
			if (data != null)
			{
				char_data = data;
			}
			Spawn(pos);
		}

		/// <summary>
		/// The class's look (its job) is on from the start.
		/// </summary>
		public void SpawnJob()
		{
			SetActiveEquipSlot("weapon", true);
		}

		public void SetActiveEquipSlot(string slot, bool active)
		{
			Transform t = transform.Find(slot);
			if (t != null)
			{
				t.gameObject.SetActive(active);
			}
		}

		public void AttachToField(Transform parent, Vector3 offset)
		{
			transform.parent = parent;
			transform.localPosition = offset;
		}

		public void Start_Seek(Vector3 pos)
		{
			target_pos = pos;
			step = Step.Seek;
		}

		public bool IsSeekEnd()
		{
			return step != Step.Seek;
		}

		public new void Start_Stand()
		{
			step = Step.Stand;
		}

		public void Start_Victory()
		{
			step = Step.Victory;
		}

		/// <summary>
		/// The PVP presentation of the character; how long it takes.
		/// </summary>
		public float Start_PresentPVP()
		{
			step = Step.Stand;
			return 1f;
		}

		public void Start_SpawnGuardian()
		{
			SendMessage("OnSpawnGuardian", SendMessageOptions.DontRequireReceiver);
		}

		public AttackResult GetCurrentAttackResult()
		{
			return attack_result;
		}

		public bool IsAttackEnd()
		{
			return step != Step.Attack;
		}

		public bool IsDead()
		{
			return char_data != null && char_data.IsDead();
		}

		/// <summary>
		/// The friend took damage along (the affinity): shown over the friend.
		/// </summary>
		public void play_affinity_result(int friend_hp_damage, string partner_type, bool check_friend_hp)
		{
			if (check_friend_hp && friend_hp_damage > 0)
			{
				UI_Damage.Spawn(status_head_dummy != null ? status_head_dummy : transform, friend_hp_damage, 0);
			}
		}

		/// <summary>
		/// The character's side of the affinity: shown only when both it and the friend are on
		/// the field.
		/// </summary>
		public void play_affinity_result(bool self_hp, int friend_hp_damage, string partner_type, bool has_pc, bool has_friend)
		{
			if (self_hp && has_pc && has_friend && friend_hp_damage > 0)
			{
				UI_Damage.Spawn(status_head_dummy != null ? status_head_dummy : transform, friend_hp_damage, 0);
			}
		}

	}
}
