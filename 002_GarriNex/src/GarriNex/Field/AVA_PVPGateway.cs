using System;
using System.Collections.Generic;
using System.Text;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The way to the opponent of a PvP battle, as the server matched it for the next battle (or
	/// as a player's deck is shown): who it is (account, character, name, points) and the character
	/// and guardians it defends with, unpacked from the server's snapshot. The battle's packet
	/// carries it.
	/// </summary>
	public class AVA_PVPGateway
	{
		public string account_id;
		public string account_type;
		public int pc_uid;
		public string nickname;
		public long point;
		public int defense_slot_set_id;
		public A.PlayerCharacter pc;
		public List<A.Guardian> guardians = new List<A.Guardian>();

		public AVA_PVPGateway(JsonDic opponent)
		{
			account_id = opponent.GetString("account_id");
			account_type = opponent.GetString("account_type");
			pc_uid = opponent.GetInt("pc_uid");
			nickname = opponent.GetString("nickname");
			point = opponent.GetLong("point");
			defense_slot_set_id = opponent.GetInt("defense_slot_set_id");

			// The snapshot is base64 of zlib of JSON, as the rivals' (MercenaryOpponent) are.
			byte[] unzip_bytes = Util.Uncompress(Convert.FromBase64String(opponent.GetString("snapshot_data")));
			MercenaryOpponent snapshot = new MercenaryOpponent();
			snapshot.ParseSnapshot(Json.Deserialize(Encoding.UTF8.GetString(unzip_bytes)) as JsonDic);
			pc = snapshot.pc_data;
			pc.account_id = account_id;
			pc.account_type = account_type;

			// The deck: the snapshot's guardians in the order of the deck's uids.
			foreach (object uid in opponent.GetArray("deck"))
			{
				foreach (A.Guardian g in snapshot.guardians)
				{
					if (g != null && g.guardian_uid == Convert.ToInt64(uid))
					{
						guardians.Add(g);
						break;
					}
				}
			}
		}

		/// <summary>
		/// The team the opponent defends with.
		/// </summary>
		public A.BattleTeam GetDefenseTeam()
		{
			A.BattleTeam team = new A.BattleTeam();
			team.list_guardian.AddRange(guardians);
			team.cur_defense_slot_set_id = defense_slot_set_id;
			return team;
		}
	}
}
