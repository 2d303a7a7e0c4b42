using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The monsters of the stage on the team pick: the strip of the map's battle groups, each at
	/// its group's level, the map's boss first; a boss's rage skill told below it. The challenge's
	/// boss deck places a boss by its skill count (ref_skill_pos).
	/// </summary>
	public partial class UI_Stage_Deck_Select
	{
		public UI_Stage_FieldMonsterDeck monster_deck;
		public UI_Stage_FieldMonsterDeck challenge_boss_deck;
		public TextLabel txt_boss_skill_info;

		/// <summary>
		/// The map's battle groups 1 to 10 that it has, with their monsters' levels (mlv).
		/// </summary>
		public static DeckGroupInfo[] GetMapBattleGroups(RefMap.RefMap_Record map)
		{
			int[] groups = { map.battle_group1, map.battle_group2, map.battle_group3, map.battle_group4, map.battle_group5,
				map.battle_group6, map.battle_group7, map.battle_group8, map.battle_group9, map.battle_group10 };
			int[] levels = { map.mlv1, map.mlv2, map.mlv3, map.mlv4, map.mlv5, map.mlv6, map.mlv7, map.mlv8, map.mlv9, map.mlv10 };
			System.Collections.Generic.List<DeckGroupInfo> list = new System.Collections.Generic.List<DeckGroupInfo>();
			for (int i = 0; i < groups.Length; ++i)
			{
				if (groups[i] != 0)
				{
					list.Add(new DeckGroupInfo(groups[i], levels[i]));
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The strip of a stage's monsters; none before a PvP or rival battle. A boss the map names
		/// that the monster table doesn't hold is not shown.
		/// </summary>
		void SetupMonsterDeck()
		{
			txt_boss_skill_info.SetText(string.Empty);
			monster_deck.gameObject.SetActive(map != null);
			if (map == null)
			{
				return;
			}
			int boss = RefMonster.GetInstance().GetMonster(map.monster_ref_id) != null ? map.monster_ref_id : 0;
			monster_deck.MakeItem(GetMapBattleGroups(map), boss);
		}

		/// <summary>
		/// The boss's skill told (UI_Stage_FieldMonsterDeck_Item_Boss sends it).
		/// </summary>
		public void SetBossSkillInfo(TextLabel.TextBlock[] blocks)
		{
			txt_boss_skill_info.SetTextBlocks(blocks);
		}
	}
}
