using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The sides of the battle (GetPlayerSide() the player's, GetOpponentSide() the opponent's) and the attacks and
	/// resurrections in the order they happened, which a replay reads back one by one.
	/// </summary>
	public sealed partial class BattleRecord
	{
		public BattleSide player;
		public BattleSide opponent;
		public List<AttackRecord> attacks = new List<AttackRecord>();
		public List<MonsterResurrection> resurrections = new List<MonsterResurrection>();
		public List<GarriNex.Field.ReplayMonsterData> monsters = new List<GarriNex.Field.ReplayMonsterData>();
		int monster_read;
		int attack_read;
		int resurrection_read;

		public BattleSide GetPlayerSide()
		{
			return player;
		}

		public BattleSide GetOpponentSide()
		{
			return opponent;
		}

		/// <summary>
		/// A new battle: the player's side, nothing recorded, read from the start.
		/// </summary>
		public void Begin(BattleSide player, BattleSide opponent)
		{
			this.player = player;
			this.opponent = opponent;
			attacks.Clear();
			resurrections.Clear();
			entries.Clear();
			monsters.Clear();
			attack_read = 0;
			resurrection_read = 0;
			monster_read = 0;
		}

		public void Add(AttackRecord attack)
		{
			attacks.Add(attack);
			entries.Add(string.Format("{0}:{1}:{2}", attack.actor.GetKey(), attack.skill != null ? attack.skill.ref_id : 0, attack.target != null ? attack.target.GetKey() : string.Empty));
		}

		/// <summary>
		/// The next recorded attack, null when the record is read to its end.
		/// </summary>
		public AttackRecord src(GarriNex.Field.ABY_BattleFieldManager objects)
		{
			if (attack_read >= attacks.Count)
				return null;
			return attacks[attack_read++];
		}

		/// <summary>
		/// The next recorded resurrection, null when there is none.
		/// </summary>
		public MonsterResurrection NextResurrection(GarriNex.Field.ABY_BattleFieldManager objects)
		{
			if (resurrection_read >= resurrections.Count)
				return null;
			return resurrections[resurrection_read++];
		}

		/// <summary>
		/// The next recorded monster's data, null when there is none.
		/// </summary>
		public GarriNex.Field.ReplayMonsterData GetReplayMonsterData(GarriNex.Field.ABY_BattleFieldManager objects)
		{
			if (monster_read >= monsters.Count)
				return null;
			return monsters[monster_read++];
		}

		/// <summary>
		/// Whether the actor is of the player's side.
		/// </summary>
		public bool IsPlayerSide(BattleObject actor)
		{
			return actor.GetSide() == "A";
		}
	}
}
