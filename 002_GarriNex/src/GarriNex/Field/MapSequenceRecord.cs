namespace GarriNex.Field
{
	/// <summary>
	/// One sequence of a map: its battle group and the monsters' level.
	/// </summary>
	public class MapSequenceRecord
	{
		public int map_ref_id;
		public int sequence;
		public int battle_group;
		public int monster_level;
	}
}
