/*
 * Holds one player character's values as parsed from a server _pc record, with setters for values
 * that change later and many alias members that return the same data under other names. Parse
 * fills the plain fields and stats, then hands the item and skill lists to the inventory and skill
 * objects. Those lists stay as the raw JSON lists and are shared with those objects rather than
 * copied. The active skill set is rebuilt lazily, only when the skill_active list reference
 * changes. The display name falls back to the session's nickname when this character has none.
 */
using System;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A player character, the user's own or a friend's, as a _pc record of the server gives it.
	/// </summary>
	public sealed partial class PlayerCharacter : BattleObject
	{
		public int pc_uid;
		public int class_type;
		public short level;
		public long exp;
		public int hp;
		public int energy;
		public DateTime last_energy_charged_time;
		public int rp;
		public DateTime last_rp_charged_time;
		public int max_energy;
		public int max_rp;
		public int passive_skill_point;

		// 친구 캐릭터
		public bool energy_sendable = true;
		public DateTime last_energy_sent_time;
		public int last_map_ref_id_normal;
		public int last_map_ref_id_train;

		public List<object> items = new List<object>();
		public List<object> equip_slots = new List<object>();
		public List<object> skill_active = new List<object>();
		public List<object> skill_selected = new List<object>();

		private PcStats stats = new PcStats();
		private CharacterItems inventory = new CharacterItems();
		private Decomposition decompose = new Decomposition();
		public int inventory_size;

		public PlayerCharacter()
		{
		}

		public PlayerCharacter(JsonDic pc)
		{
			this.Parse(pc);
		}

		/// <summary>
		/// The character's values from a _pc record (the snapshot's "pc" too).
		/// </summary>
		public void Parse(JsonDic pc)
		{
			this.pc_uid = pc.GetInt("pc_uid");
			this.class_type = pc.GetInt("class_type");
			this.nickname = pc.GetString("nickname");
			// level is stored as a short, so the int from the record is cut to 16 bits.
			this.level = (short)pc.GetInt("level");
			this.exp = pc.GetLong("exp");
			this.hp = pc.GetInt("hp");
			this.energy = pc.GetInt("energy");
			this.rp = pc.GetInt("rp");
			this.max_energy = pc.GetInt("max_energy");
			this.max_rp = pc.GetInt("max_rp");
			this.passive_skill_point = pc.GetInt("passive_skill_point");
			// A missing time leaves the previous value (DateTime's default on a new object), while
			// DateTime.Parse throws on a present but malformed string.
			string time = pc.GetString("last_energy_charged_time");
			if (time != null)
			{
				this.last_energy_charged_time = DateTime.Parse(time);
			}
			time = pc.GetString("last_rp_charged_time");
			if (time != null)
			{
				this.last_rp_charged_time = DateTime.Parse(time);
			}
			this.stats.attack = pc.GetInt("attack");
			this.stats.defense = pc.GetInt("defense");
			this.stats.max_hp = pc.GetInt("max_hp");
			this.stats.critical = pc.GetInt("critical");
			// 스킬 목록이 온 기록만
			if (pc.ContainsKey("skill_active"))
			{
				this.ParseActiveSkills(pc.GetArray("skill_active"));
			}
			// The presence of items alone decides this branch, and equip_slots is read alongside
			// it without a check of its own.
			if (pc.ContainsKey("items"))
			{
				this.ParseItems(pc.GetArray("equip_slots"), pc.GetArray("items"));
			}
			// inventory_size and decompose are read from every record, unlike the skill and item
			// lists.
			this.inventory_size = pc.GetInt("inventory_size");
			this.decompose.Parse(pc.GetDic("decompose"));
		}

		public int GetPcUid()
		{
			return this.pc_uid;
		}

		public short GetLevel()
		{
			return this.level;
		}

		public void SetLevel(short level)
		{
			this.level = level;
		}

		public void SetEnergySendable(bool energy_sendable)
		{
			this.energy_sendable = energy_sendable;
		}

		public void SetLastEnergySentTime(DateTime last_energy_sent_time)
		{
			this.last_energy_sent_time = last_energy_sent_time;
		}

		public long GetExp()
		{
			return this.exp;
		}

		public void SetExp(long exp)
		{
			this.exp = exp;
		}

		public void SetLastEnergyChargedTime(DateTime last_energy_charged_time)
		{
			this.last_energy_charged_time = last_energy_charged_time;
		}

		public void SetEnergy(int energy)
		{
			this.energy = energy;
		}

		public void SetRp(int rp)
		{
			this.rp = rp;
		}

		public void SetLastRpChargedTime(DateTime last_rp_charged_time)
		{
			this.last_rp_charged_time = last_rp_charged_time;
		}

		public void SetLastMapRefIdNormal(int last_map_ref_id_normal)
		{
			this.last_map_ref_id_normal = last_map_ref_id_normal;
		}

		public void SetLastMapRefIdTrain(int last_map_ref_id_train)
		{
			this.last_map_ref_id_train = last_map_ref_id_train;
		}

		public void SetPassiveSkillPoint(int passive_skill_point)
		{
			this.passive_skill_point = passive_skill_point;
		}

		public void SetHp(int hp)
		{
			this.hp = hp;
		}

		// 보상 아이템
		public void AddRewardItems(List<object> reward_items)
		{
			if (reward_items != null)
			{
				// Appends to the current list and reparses the whole list with null for the equip
				// slots, so the inventory is rebuilt from all items each time.
				this.items.AddRange(reward_items);
				this.inventory.Parse(this.items, null);
			}
		}

		// 드랍 아이템
		public void AddDroppedItems(List<object> dropped_items)
		{
			if (dropped_items != null)
			{
				this.items.AddRange(dropped_items);
				this.inventory.Parse(this.items, null);
			}
		}

		public PcStats GetStats()
		{
			return this.stats;
		}

		// 장비와 아이템
		public void ParseItems(List<object> equip_slots, List<object> items)
		{
			// Keeps the very lists given and passes them to the inventory; a later AddRewardItems
			// or AddDroppedItems appends into the caller's items list.
			this.equip_slots = equip_slots;
			this.items = items;
			this.inventory.Parse(items, equip_slots);
		}

		// 인벤토리
		public CharacterItems GetBag()
		{
			return this.inventory;
		}

		// 분해
		public Decomposition GetDecomposition()
		{
			return this.decompose;
		}

		// 엑티브 스킬
		public void ParseActiveSkills(List<object> skill_active)
		{
			this.skill_active = skill_active;
		}

		// 선택 스킬
		public void ParseSelectedSkills(List<object> skill_selected)
		{
			this.skill_selected = skill_selected;
		}

		public SkillSlotData GetSkillSlotData()
		{
			// Builds a new SkillSlotData from skill_selected on every call.
			return new SkillSlotData(this.skill_selected);
		}

		// 스킬 (skill_active 목록에서 만든다)
		private skill_active active_skill_set = new skill_active();
		private List<object> active_skill_source;

		public skill_active active_skills
		{
			get
			{
				// Compares references: assigning a new skill_active list reruns Setup, while
				// adding to the same list in place returns the old set unchanged.
				if (this.active_skill_source != this.skill_active)
				{
					this.active_skill_source = this.skill_active;
					this.active_skill_set.Setup(this.class_type, this.skill_active);
				}
				return this.active_skill_set;
			}
		}

		public byte character_type
		{
			// class_type is cast to byte, keeping only its low 8 bits.
			get { return (byte)this.class_type; }
		}

		// 남은 스킬 포인트
		public int skill_point
		{
			get { return this.passive_skill_point; }
		}

		public int GetRemainSkillPoint()
		{
			return this.passive_skill_point;
		}

		public skill_active GetSkillPointInfo()
		{
			return this.active_skills;
		}

		public skill_active GetSkillTrainings()
		{
			return this.active_skills;
		}

		public skill_active GetPassiveSkills()
		{
			return this.active_skills;
		}

		/// <summary>
		/// Changes with the character's skills and its skill points.
		/// </summary>
		public int revision
		{
			// Packs the skill set's revision and the skill points into one number: revision 3 with
			// 25 points gives 3025.
			get { return this.active_skills.revision * 1000 + this.passive_skill_point; }
		}

		// 보상 종류
		public enum EnumRewardType
		{
			REWARD_TYPE_NONE = 0,
			REWARD_TYPE_GOLD = 1,
			REWARD_TYPE_CASH = 2,
			REWARD_TYPE_ITEM = 3,
			REWARD_TYPE_TOKEN = 4,
			REWARD_TYPE_EXP = 5,
			REWARD_TYPE_USER_EXP = 6,
			REWARD_TYPE_ABILITY_POINT = 7,
			REWARD_TYPE_MISSION = 8,
			REWARD_TYPE_UNKNOWNITEM = 9,
			REWARD_TYPE_ENERGY = 10,
			REWARD_TYPE_PREMIUM_POINT = 11,
		}

		// 수호영웅이 하는 일 (훈련 종류)
		public enum EnumTrainingSip
		{
			EXPEDITION = 1,
		}

		// 라이벌 상대 (GD_ACCOUNT)
		public string nickname;

		public string NickName
		{
			// Goes through String_2, so it gets the session nickname fallback.
			get { return this.String_2; }
		}

		public int Class
		{
			get { return this.class_type; }
		}

		// 우편 보상의 등급: 직업 (1 ~ 3)
		public int Grade
		{
			get { return this.class_type; }
		}

		public short Level
		{
			get { return this.level; }
		}

		// 인벤토리와 장착: 같은 아이템 목록
		public CharacterItems inven { get { return this.inventory; } }

		public CharacterItems mountingPoint { get { return this.inventory; } }

		/// <summary>
		/// GetInventory, GetEquippedItems and GetEquipments all return the one inventory object,
		/// which holds equipped and carried items together.
		/// </summary>
		public CharacterItems GetInventory()
		{
			return this.inventory;
		}

		public CharacterItems GetEquippedItems()
		{
			return this.inventory;
		}

		public CharacterItems GetEquipments()
		{
			return this.inventory;
		}

		// 2nd decompiler dialect (GClass41: UI_DeadV2, UI_HowToStrong, UI_GarriNex)
		public int Int32_12 { get { return this.energy; } }
		public int Int32_11 { get { return this.GetRemainSkillPoint(); } }
		/// <summary>
		/// inventory_size is cast to short, which keeps only its low 16 bits.
		/// </summary>
		public short Int16_1 { get { return (short)this.inventory_size; } }
		public CharacterItems method_37() { return this.inventory; }
		public short charLv { get { return this.level; } }
		public int CharType() { return this.class_type; }

		// 이름: 라이벌은 그의 닉네임, 내 캐릭터는 계정의 닉네임
		public string String_2
		{
			// A null or empty nickname counts as none; the fallback reads the session on every
			// call, so it follows later changes to the session nickname.
			get { return string.IsNullOrEmpty(this.nickname) ? GameServerClient.GetInstance().GetSession().nickname : this.nickname; }
		}

		public string GetNickname()
		{
			return this.String_2;
		}

		// 대전 준비 화면의 이름 (UI_PvP_Ready): 캐릭터 슬롯, 이름
		public int pc_slot
		{
			// pc_slot returns pc_uid itself, not a slot position.
			get { return this.pc_uid; }
		}

		public string char_name_kr
		{
			get { return GetNickname(); }
		}
	}
}
