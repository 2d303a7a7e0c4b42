using System.Collections.Generic;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The battle objects on the field by key (BattleObject.GetKey()): the characters, guardians and
	/// monsters, registered as the field sets them up.
	/// </summary>
	public class ABY_BattleFieldManager
	{
		protected Dictionary<string, BattleObject> objects = new Dictionary<string, BattleObject>();

		/// <summary>
		/// Forgets every object.
		/// </summary>
		public void Clear()
		{
			objects.Clear();
		}

		public void Add(string key, BattleObject obj)
		{
			objects[key] = obj;
		}

		public BattleObject Find(string key)
		{
			BattleObject obj;
			objects.TryGetValue(key, out obj);
			return obj;
		}

		public IEnumerable<BattleObject> GetObjects()
		{
			return objects.Values;
		}

		/// <summary>
		/// The objects of the field during sequence seq_index.
		/// </summary>
		public BattleObjectData GetSequenceData(int seq_index)
		{
			return new BattleObjectData(seq_index, this);
		}
	}
}
