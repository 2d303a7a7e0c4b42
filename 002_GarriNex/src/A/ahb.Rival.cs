using System.Collections.Generic;
using aga = A.OfflineGameMode;

namespace A
{
	public sealed partial class ahb
	{
		/// <summary>
		/// Enters the arena's map against a rival of the bucket with the character and the deck:
		/// the battle's sides, the rival's character and guardians (its team jni, the rival kept
		/// on the entry), then the field (scene 2).
		/// </summary>
		public void EnterRival(GarriNex.SandBox.MercenaryOpponent rival, List<agw> deck, GarriNex.SandBox.RefMap.RefMap_Record map)
		{
			kxm.raid_context = null;
			awd.rxb.rxc((agh.agi)null);
			List<agw> guardians = new List<agw>();
			foreach (agw g in rival.guardians)
			{
				if (g != null)
				{
					guardians.Add(g);
				}
			}
			BattleTeam team = new BattleTeam();
			team.list_guardian.AddRange(guardians);
			ass context = kxm.kcs();
			context.jnk = aga.PVP;
			context.jnn = map;
			context.jno = null;
			context.jnt = rival.pc_data;
			context.jnu = guardians.ToArray();
			context.jnv = deck.ToArray();
			context.jod.jnj(map.ref_id, 0, rival.pc_data.account_id, rival.pc_data.account_type, rival.pc_data.pc_uid);
			context.jod.jnh = null;
			context.jod.jni = team;
			context.jod.mercenary_opponent = rival;
			context.jpd.Begin(new acw(kxm.svf(), deck), new acw(rival.pc_data, guardians));

			UnityEngine.GameObject[] first_pass_release_objects = null;
			if (GarriNex.MainUI.MainControl.instance != null)
			{
				first_pass_release_objects = GarriNex.MainUI.MainControl.instance.first_pass_release_objects;
				GarriNex.MainUI.BgManager.HideMainHud();
			}
			GarriNex.EnterToField.Spawn(map.res_obj, 2, first_pass_release_objects, GarriNex.SceneChangeHint.MoveToField_PVP);
		}
	}
}
