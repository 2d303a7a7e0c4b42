using System;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The logged-in user's session: account, totals, characters and the server data the
	/// requests of GameServerClient answer with. GameServerClient holds the one instance (session, GetSession()).
	/// </summary>
	public sealed partial class GameSession
	{
		public string account_id;
		public string account_type;
		public int user_uid;
		public string nickname;

		public int gold;
		public long cash;
		public long friendship_point;

		/// <summary>
		/// The day of the daily attendance the last reward was for; 0 before any.
		/// </summary>
		public int attendance_day;

		/// <summary>
		/// The account's characters, in the order the server lists them.
		/// </summary>
		public List<PlayerCharacter> pcs = new List<PlayerCharacter>();

		/// <summary>
		/// GetCurrentCharacter() gives the character with this uid.
		/// </summary>
		public int cur_pc_uid;

		public DateTime server_time;

		/// <summary>
		/// Achievements by ref_id; UpdateAchievements replaces the entries it is given and keeps the others.
		/// </summary>
		public Dictionary<int, JsonDic> achievements = new Dictionary<int, JsonDic>();

		public JsonDic challenge_mode;
		public JsonDic challenge_info;
		public JsonDic rankers;
		public JsonDic vip;
		public List<object> dormancy_invitations;

		/// <summary>
		/// Energy cool times by friend "id:type".
		/// </summary>
		public Dictionary<string, JsonDic> friend_cool_times = new Dictionary<string, JsonDic>();

		public List<object> field_battle_info;
		public List<object> field_monster_info;
		public JsonDic team_info;

		public List<object> guardians;
		public List<object> guardian_slots;
		public List<object> cleared_battles;

		/// <summary>
		/// The last battle's before and after values, as SetUserGame got them, for the result screen.
		/// </summary>
		public JsonDic battle_result;

		private IngameFriendLists friends = new IngameFriendLists();
		private BattleContext battle_context = new BattleContext();
		private SubQuestMissionProgress sub_quest_mission = new SubQuestMissionProgress();
		private SubQuestTrainProgress sub_quest_train = new SubQuestTrainProgress();
		private ChallengeRanking challenge_ranking = new ChallengeRanking();
		private BoostInfo boost = new BoostInfo();

		// 현재 캐릭터
		public PlayerCharacter GetCurrentCharacter()
		{
			return this.pcs.Find(pc => pc.pc_uid == this.cur_pc_uid);
		}

		// 인게임 친구 목록
		public IngameFriendLists GetFriendLists()
		{
			return this.friends;
		}

		public void SetCash(long cash)
		{
			this.cash = cash;
		}

		public int GetGold()
		{
			return this.gold;
		}

		public void SetGold(long gold)
		{
			this.gold = (int)gold;
		}

		// 전투 정보
		public BattleContext GetBattleContext()
		{
			return this.battle_context;
		}

		/// <summary>
		/// Challenge mode counts; challenge info too when it is given.
		/// </summary>
		public void SetChallengeMode(JsonDic user_new_challenge_mode, JsonDic challenge_info)
		{
			this.challenge_mode = user_new_challenge_mode;
			if (challenge_info != null)
			{
				this.SetChallengeInfo(challenge_info);
			}
		}

		/// <summary>
		/// The account's totals from a _user_game record. Null leaves them as they are.
		/// </summary>
		public void SetUserGame(JsonDic user_game)
		{
			if (user_game == null)
			{
				return;
			}
			this.gold = user_game.GetInt("gold");
			this.cash = user_game.GetLong("cash");
			this.friendship_point = user_game.GetLong("friendship_point");
			this.extra_decompose_slot_count = user_game.GetInt("extra_decompose_slot_count");
			this.guardian_point = user_game.GetLong("guardian_point");
			this.revision++;
		}

		public int extra_decompose_slot_count;

		public int Get_Money()
		{
			return this.gold;
		}

		/// <summary>
		/// The decomposition slots the user may use: the game's number and those bought.
		/// </summary>
		public int GetDecomposeSlotCount()
		{
			return GameConstants.GetInstance().GetInt("decompose_slot_count") + this.extra_decompose_slot_count;
		}

		/// <summary>
		/// A finished battle: keeps the cleared battles and guardians the server sent, and the
		/// before and after values for the result screen.
		/// </summary>
		public void SetBattleResult(List<object> cleared_battles, List<object> dropped_items, List<object> reward_items, long gold_gained, long exp_before, long exp_after, short level_before, short level_after, int stat1_before, int stat1_after, int stat2_before, int stat2_after, int stat3_before, int stat3_after, int stat4_before, int stat4_after, long cash_before, long gold_gained_in_battle, List<object> guardian_slots, List<object> guardians)
		{
			this.cleared_battles = cleared_battles;
			if (guardian_slots != null)
			{
				this.guardian_slots = guardian_slots;
			}
			if (guardians != null)
			{
				this.guardians = guardians;
			}

			JsonDic result = new JsonDic();
			result["dropped_items"] = dropped_items;
			result["reward_items"] = reward_items;
			result["gold_gained"] = gold_gained;
			result["exp_before"] = exp_before;
			result["exp_after"] = exp_after;
			result["level_before"] = level_before;
			result["level_after"] = level_after;
			result["stats_before"] = new List<object> { stat1_before, stat2_before, stat3_before, stat4_before };
			result["stats_after"] = new List<object> { stat1_after, stat2_after, stat3_after, stat4_after };
			result["cash_before"] = cash_before;
			result["gold_gained_in_battle"] = gold_gained_in_battle;
			this.battle_result = result;
		}

		/// <summary>
		/// Friends' energy cool times: entries of friend_account_id, friend_account_type,
		/// friend_user_uid and cooltime_until.
		/// </summary>
		public void SetFriendCoolTimes(List<object> friend_infos)
		{
			foreach (JsonDic info in friend_infos)
			{
				string key = string.Format("{0}:{1}", info.GetString("friend_account_id"), info.GetString("friend_account_type"));
				this.friend_cool_times[key] = info;
			}
		}

		public void SetFieldInfo(List<object> field_battle_info, List<object> field_monster_info, JsonDic team_info)
		{
			this.field_battle_info = field_battle_info;
			this.field_monster_info = field_monster_info;
			this.team_info = team_info;
		}

		// 업적
		public void UpdateAchievements(List<object> user_achievements)
		{
			if (user_achievements == null)
			{
				return;
			}
			foreach (JsonDic achievement in user_achievements)
			{
				this.achievements[achievement.GetInt("ref_id")] = achievement;
			}
		}

		public void SetChallengeInfo(JsonDic challenge_info)
		{
			this.challenge_info = challenge_info;
		}

		public void SetRankers(JsonDic rankers)
		{
			this.rankers = rankers;
			this.challenge_ranking.ParseRankers(rankers);
		}

		public void SetVip(JsonDic user_vip)
		{
			this.vip = user_vip;
		}

		// 휴면 친구 초대 목록
		public void SetDormancyInvitations(List<object> invitation_list)
		{
			this.dormancy_invitations = invitation_list;
		}

		public SubQuestMissionProgress GetSubQuestMission()
		{
			return this.sub_quest_mission;
		}

		// 서브 미션 퀘스트 (GetSubQuestMission()와 같은 진행)
		public SubQuestMissionProgress GetSubMissionQuest()
		{
			return this.sub_quest_mission;
		}

		public SubQuestTrainProgress GetSubQuestTrain()
		{
			return this.sub_quest_train;
		}

		public ChallengeRanking GetChallengeRanking()
		{
			return this.challenge_ranking;
		}

		public BoostInfo GetBoostInfo()
		{
			return this.boost;
		}

		/// <summary>
		/// The raid being entered, or null outside a raid.
		/// </summary>
		public BattleContext raid_context;

		public BattleContext GetRaidContext()
		{
			return this.raid_context;
		}

		/// <summary>
		/// Supply (crystal) points from guardians changed into points.
		/// </summary>
		public long guardian_point;

		// 메인 퀘스트
		private MainQuests quest_main = new MainQuests();

		public MainQuests GetQuestMain()
		{
			return this.quest_main;
		}

		// 지금 보고 있는 화면 (팁)
		private GarriNex.SandBox.UIProcessTip process_tip = GarriNex.SandBox.UIProcessTip.nothing;

		public void ChangeProcessTip(GarriNex.SandBox.UIProcessTip tip)
		{
			this.process_tip = tip;
		}

		public void SetProcessTip(GarriNex.SandBox.UIProcessTip tip)
		{
			this.process_tip = tip;
		}

		public GarriNex.SandBox.UIProcessTip GetUIProcessTip()
		{
			return this.process_tip;
		}

		public GarriNex.SandBox.UIProcessTip UIProcessTip_0
		{
			get { return this.process_tip; }
			set { this.process_tip = value; }
		}

		public PlayerCharacter method_49() { return GetCurrentCharacter(); }

		// 라이벌 (용병): 후원 NPC와 레벨
		public GarriNex.SandBox.User_Mercenary mercenary = new GarriNex.SandBox.User_Mercenary();
		public GarriNex.SandBox.Guild method_38() { return GarriNex.GuildData_Manager.instance.guild; }

		/// <summary>
		/// The raid's schedule as the server last gave it, or null before any.
		/// </summary>
		public RaidSchedule raid_schedule;

		public RaidSchedule method_4() { return this.raid_schedule; }

		/// <summary>
		/// Contents that open with the current character's level (the level each needs).
		/// </summary>
		public enum MoonSlot
		{
			SkillPointReset,
		}

		private static readonly Dictionary<MoonSlot, int> moon_slot_levels = new Dictionary<MoonSlot, int> { { MoonSlot.SkillPointReset, 5 } };

		public static bool IsOpenMoonSlot(MoonSlot slot)
		{
			PlayerCharacter pc = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			return pc != null && pc.GetLevel() >= moon_slot_levels[slot];
		}

		// 수호영웅 원정
		private GuardianExpedition expedition = new GuardianExpedition();
		private GuardianJobs guardian_jobs = new GuardianJobs();

		public GuardianExpedition GetExpedition()
		{
			return this.expedition;
		}

		public GuardianJobs GetGuardianJobs()
		{
			return this.guardian_jobs;
		}
	}
}
