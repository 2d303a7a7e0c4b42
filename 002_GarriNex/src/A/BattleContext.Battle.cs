using System.Collections.Generic;
using aga = A.OfflineGameMode;
using TelteLor.MiniJSON;
using GarriNex.Field;

namespace A
{
	/// <summary>
	/// The battle as the field plays it: its mode under each name the field's files use, the
	/// teams (guardians, friend, opponent), the monsters by sequence, the raid slots, the record
	/// a replay reads, and what the battle earned.
	/// </summary>
	public sealed partial class BattleContext
	{
		public PlayerCharacter opponent_character;					// the PVP opponent's character
		public Guardian[] pvp_opponent_guardians;				// the PVP opponent's guardians
		public Guardian[] deck_guardians;				// the guardians of the PVP slot set
		public ABY_BattleFieldManager battle_object_manager = new ABY_BattleFieldManager();

		public Guardian[] guardian_array = new Guardian[0];
		public Guardian[] opponent_guardian_array = new Guardian[0];
		public Guardian friend_guardian;
		public List<ABX_BattleEnemySequence> monster_sequense = new List<ABX_BattleEnemySequence>();
		public List<AttackRecord> battle_record_array = new List<AttackRecord>();
		public PVPReplayScene replay_scene;
		public int battle_id;

		public long gold;
		public long gold_lose;
		public int trophy_count;
		public int score;
		public int monsters_hp_full_sum;
		public int monsters_hp_not_full_sum;
		int rewarded_sequence;

		BattleObject[] raid_slots = new BattleObject[3];

		public aga main_battle_mode
		{
			get { return game_mode; }
			set { game_mode = value; }
		}

		public aga CurrentBattleType
		{
			get { return game_mode; }
		}

		public aga battle_mode
		{
			get { return game_mode; }
		}

		public PlayerCharacter friendPC
		{
			get { return friend_character; }
		}

		public PlayerCharacter opponent_pc
		{
			get { return opponent_character; }
		}

		public Guardian[] opponent_guardians
		{
			get { return pvp_opponent_guardians != null ? pvp_opponent_guardians : opponent_guardian_array; }
		}

		public BattleRecord replay_record
		{
			get { return battle_record; }
		}

		/// <summary>
		/// The key of the friend's character (GetFriendCharacterKey) and of the friend's guardian (GetFriendGuardianKey) among the
		/// battle objects.
		/// </summary>
		public string GetFriendCharacterKey()
		{
			return friend_character != null ? friend_character.GetKey() : string.Empty;
		}

		public string GetFriendGuardianKey()
		{
			return friend_guardian != null ? friend_guardian.GetKey() : string.Empty;
		}

		/// <summary>
		/// The raid monster of a slot (1 to 3) of the group, null where none.
		/// </summary>
		public BattleObject GetRaidSlot(int group, int slot)
		{
			if (slot < 1 || slot > raid_slots.Length)
			{
				return null;
			}
			return raid_slots[slot - 1];
		}

		public void SetRaidSlot(int slot, BattleObject monster)
		{
			raid_slots[slot - 1] = monster;
		}

		/// <summary>
		/// A battle starting from the sequence given: nothing earned yet.
		/// </summary>
		public void StartFromSequence(int sequence)
		{
			rewarded_sequence = sequence;
			gold = 0;
			gold_lose = 0;
			score = 0;
		}

		/// <summary>
		/// The monsters of the battle from the server's list, each as a battle object.
		/// </summary>
		public List<BattleMonster> GetMonsters(List<object> field_monster_info)
		{
			List<BattleMonster> list = new List<BattleMonster>();
			if (field_monster_info == null)
			{
				return list;
			}
			foreach (JsonDic info in field_monster_info)
			{
				list.Add(new BattleMonster(info));
			}
			return list;
		}

		/// <summary>
		/// The monsters by sequence, in sequence order; the sequences also become
		/// monster_sequense.
		/// </summary>
		public List<List<BattleMonster>> GroupMonsters(List<BattleMonster> monsters)
		{
			SortedDictionary<int, List<BattleMonster>> groups = new SortedDictionary<int, List<BattleMonster>>();
			foreach (BattleMonster m in monsters)
			{
				List<BattleMonster> g;
				if (!groups.TryGetValue(m.sequence, out g))
				{
					g = new List<BattleMonster>();
					groups.Add(m.sequence, g);
				}
				g.Add(m);
			}
			monster_sequense.Clear();
			List<List<BattleMonster>> result = new List<List<BattleMonster>>();
			foreach (List<BattleMonster> g in groups.Values)
			{
				result.Add(g);
				monster_sequense.Add(new ABX_BattleEnemySequence(result.Count, g));
			}
			monsters_hp_full_sum = 0;
			foreach (BattleMonster m in monsters)
			{
				monsters_hp_full_sum += m.max_hp;
			}
			return result;
		}

		/// <summary>
		/// A PVP battle's sides as its sequences: 1 the player's record, 2 the opponent's, each
		/// holding the side's defence (AVH_PVPResultFiled) as the battle fills it.
		/// </summary>
		public void BeginPvpRecords()
		{
			monster_sequense.Clear();
			monster_sequense.Add(new ABX_BattleEnemySequence(1, new List<BattleMonster> { new BattleMonster() }));
			monster_sequense.Add(new ABX_BattleEnemySequence(2, new List<BattleMonster> { new BattleMonster() }));
		}

		/// <summary>
		/// The squads of the recorded sequences, by sequence index (from 1), each with the field
		/// monsters that show its monsters.
		/// </summary>
		public Dictionary<int, Squad> getMonsterSequenceWithSlot(ABY_BattleFieldManager objects)
		{
			Dictionary<int, Squad> squads = new Dictionary<int, Squad>();
			foreach (ABX_BattleEnemySequence seq in monster_sequense)
			{
				Squad squad = new Squad();
				List<FieldMonster> list = new List<FieldMonster>();
				foreach (BattleMonster m in seq.monsters)
				{
					if (m.GetFieldMonster() != null)
					{
						list.Add(m.GetFieldMonster());
					}
				}
				squad.monsters = list.ToArray();
				squad.is_last = seq.index == monster_sequense.Count;
				squads.Add(seq.index, squad);
			}
			return squads;
		}

		/// <summary>
		/// The player's side of the battle.
		/// </summary>
		public BattleSide pc_info
		{
			get { return battle_record.GetPlayerSide(); }
		}

		/// <summary>
		/// The PVP match: how the battle was entered, with the opponent's defence.
		/// </summary>
		public BattleEntry pvp_match
		{
			get { return battle_entry; }
		}

		public ABX_BattleEnemySequence getMonsterSequenceIndex(int index)
		{
			if (index < 1 || index > monster_sequense.Count)
			{
				return null;
			}
			return monster_sequense[index - 1];
		}

		/// <summary>
		/// The sequence beaten: its reward is counted.
		/// </summary>
		public void CalcStageReward(int sequence_index)
		{
			rewarded_sequence = sequence_index;
		}

		/// <summary>
		/// Every sequence is beaten: the stage's reward is due.
		/// </summary>
		public bool IsStageReward()
		{
			return rewarded_sequence >= monster_sequense.Count;
		}

		public long get_gold
		{
			get { return gold; }
		}

		public long GetGold()
		{
			return gold;
		}

		public long GetGoldLose()
		{
			return gold_lose;
		}

		public long GetGoldSumWinLose()
		{
			return gold + gold_lose;
		}

		public long GetGoldSumLose()
		{
			return gold_lose;
		}

		/// <summary>
		/// The items the battle dropped, as the server listed them on the win.
		/// </summary>
		public List<object> GetRewardItemList()
		{
			return dropped_items;
		}

		public List<object> dropped_items = new List<object>();

		// 결과: 이겼나, 라이벌 전의 보상 (골드는 gold)
		public bool won;
		public long cash;
		public int friendship_point;
		public List<GameItem> reward_items = new List<GameItem>();
		public List<Guardian> reward_guardians = new List<Guardian>();

		// 2nd decompiler dialect (GClass50: UI_BattleResult_Rival)
		public bool bool_1 { get { return won; } }
		public long Int64_0 { get { return gold; } }
		public long Int64_9 { get { return cash; } }
		public int Int32_0 { get { return friendship_point; } }
		public GameItem[] method_21() { return reward_items.ToArray(); }
		public Guardian[] method_22() { return reward_guardians.ToArray(); }
		public BattleEntry gclass150_0 { get { return battle_entry; } }

		public int GetCurrentScore()
		{
			return score;
		}

		public void SetTrophyCount(int count)
		{
			trophy_count = count;
		}
	}
}
