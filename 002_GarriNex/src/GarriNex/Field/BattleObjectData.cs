namespace GarriNex.Field
{
	/// <summary>
	/// The battle objects of the field as a sequence of the battle sees them, for the damage
	/// calculation.
	/// </summary>
	public class BattleObjectData
	{
		public int sequence_index;
		public ABY_BattleFieldManager manager;

		public BattleObjectData(int sequence_index, ABY_BattleFieldManager manager)
		{
			this.sequence_index = sequence_index;
			this.manager = manager;
		}
	}
}
