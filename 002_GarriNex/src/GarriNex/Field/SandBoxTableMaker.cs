/*
 * Builds SandBoxTable records of a finished battle. Each of the three UpdatePurchasableData
 * overloads first calls Make, which fills the keys every mode shares (mode, result, auto, turns,
 * guardians, reward_items), and then adds its own mode's keys to the same data. The stage overload
 * fixes the mode to "stage" and the challenge overload to "challenge", while the third takes the
 * mode from its caller.
 */
using System.Collections.Generic;
using A;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// Makes a battle's outcome record: a stage, a challenge or a PVP battle, with how it ended,
	/// the turns, the gold and the guardians played.
	/// </summary>
	public static class SandBoxTableMaker
	{
		public static SandBoxTable UpdatePurchasableData(RefMap.RefMap_Record map, bool auto_select, string result, int sequence_index, int turns, int gold_diff, int gold, int trophy_count, Guardian[] played_guardians, List<object> reward_items)
		{
			SandBoxTable t = Make("stage", result, auto_select, turns, played_guardians, reward_items);
			// A null map records map_ref_id 0 rather than failing.
			t.data.Add("map_ref_id", map != null ? map.ref_id : 0);
			t.data.Add("sequence", sequence_index);
			t.data.Add("gold_diff", gold_diff);
			t.data.Add("gold", gold);
			t.data.Add("trophy_count", trophy_count);
			return t;
		}

		public static SandBoxTable UpdatePurchasableData(int challenge_id, string result, bool auto_select, int turns, int level, int score, long gold, int gold_win, int gold_lose, Guardian[] played_guardians, List<object> reward_items)
		{
			SandBoxTable t = Make("challenge", result, auto_select, turns, played_guardians, reward_items);
			t.data.Add("challenge_id", challenge_id);
			t.data.Add("level", level);
			t.data.Add("score", score);
			t.data.Add("gold", gold);
			t.data.Add("gold_win", gold_win);
			t.data.Add("gold_lose", gold_lose);
			return t;
		}

		public static SandBoxTable UpdatePurchasableData(string game_mode, string result, bool auto_select, int turns, int hp_sum, int gold, int score, Guardian[] played_guardians, List<object> reward_items)
		{
			SandBoxTable t = Make(game_mode, result, auto_select, turns, played_guardians, reward_items);
			t.data.Add("hp_sum", hp_sum);
			t.data.Add("gold", gold);
			t.data.Add("score", score);
			return t;
		}

		static SandBoxTable Make(string mode, string result, bool auto_select, int turns, Guardian[] played_guardians, List<object> reward_items)
		{
			SandBoxTable t = new SandBoxTable();
			t.data.Add("mode", mode);
			t.data.Add("result", result);
			// auto is stored as 1 or 0, not as a bool.
			t.data.Add("auto", auto_select ? 1 : 0);
			t.data.Add("turns", turns);
			// Only the ref_id of each non-null guardian is kept, so [g1, null, g2] gives
			// [g1.ref_id, g2.ref_id], and a null array gives an empty list.
			List<object> guardians = new List<object>();
			if (played_guardians != null)
			{
				foreach (Guardian g in played_guardians)
				{
					if (g != null)
					{
						guardians.Add(g.ref_id);
					}
				}
			}
			t.data.Add("guardians", guardians);
			// A null reward list becomes an empty list, so the key is always present.
			t.data.Add("reward_items", reward_items != null ? reward_items : new List<object>());
			return t;
		}
	}
}
