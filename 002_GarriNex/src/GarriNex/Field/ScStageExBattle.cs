namespace GarriNex.Field
{
	/// <summary>
	/// The packet that starts a battle on the server: the battle's data, the course, the battle
	/// id, the dice shaking, and the battle mode (a stage) or the opponent's gateway (PVP); and
	/// what handles the answer.
	/// </summary>
	public class ScStageExBattle
	{
		public delegate void ResponseHandler(ScStageExBattle packet, TelteLor.MiniJSON.JsonDic result);

		public BD_BattlePacket packet;
		public int course_id;
		public int battle_id;
		public int dice_shaking_version;
		public int dice_shaking_content;
		public int battle_mode;
		public object pvp_gateway;
		public ResponseHandler response_handler;

		public void setParameters(BD_BattlePacket packet, int course_id, int battle_id, int dice_shaking_version, int dice_shaking_content, int battle_mode)
		{
			Set(packet, course_id, battle_id, dice_shaking_version, dice_shaking_content);
			this.battle_mode = battle_mode;
		}

		public void setParameters(BD_BattlePacket packet, int course_id, int battle_id, int dice_shaking_version, int dice_shaking_content, object pvp_gateway)
		{
			Set(packet, course_id, battle_id, dice_shaking_version, dice_shaking_content);
			this.pvp_gateway = pvp_gateway;
		}

		void Set(BD_BattlePacket packet, int course_id, int battle_id, int dice_shaking_version, int dice_shaking_content)
		{
			this.packet = packet;
			this.course_id = course_id;
			this.battle_id = battle_id;
			this.dice_shaking_version = dice_shaking_version;
			this.dice_shaking_content = dice_shaking_content;
		}

		public void setResponseHandling(ResponseHandler handler)
		{
			response_handler = handler;
		}
	}
}
