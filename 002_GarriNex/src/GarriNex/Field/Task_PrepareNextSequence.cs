using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The field's preparation of its sequences: what it was started with (the character, the
	/// squad, the battle's packet, objects and context, the action data and condition), and the
	/// task that prepares the following sequence.
	/// </summary>
	public class Task_PrepareNextSequence
	{
		public BattleContext battle_context;
		public FieldPC pc;
		public bool replay;
		public Squad squad;
		public BD_BattlePacket packet;
		public ABY_BattleFieldManager objects;
		public ACD_ActionData action_data;
		public object condition;
		public int sequence_index;
		public Task_PrepareNextSequence next;

		public Task_PrepareNextSequence()
		{
		}

		public Task_PrepareNextSequence(BattleContext battle_context)
		{
			this.battle_context = battle_context;
		}

		public void Init(FieldPC pc, bool replay, Squad squad, BD_BattlePacket packet, ABY_BattleFieldManager objects, BattleContext battle_context, ACD_ActionData action_data, object condition, int sequence_index, Task_PrepareNextSequence next)
		{
			this.pc = pc;
			this.replay = replay;
			this.squad = squad;
			this.packet = packet;
			this.objects = objects;
			this.battle_context = battle_context;
			this.action_data = action_data;
			this.condition = condition;
			this.sequence_index = sequence_index;
			this.next = next;
		}
	}
}
