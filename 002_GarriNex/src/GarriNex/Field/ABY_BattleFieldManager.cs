using System.Collections.Generic;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The battle objects on the field by key (acm.ibb()): the characters, guardians and
	/// monsters, registered as the field sets them up.
	/// </summary>
	public class ABY_BattleFieldManager
	{
		protected Dictionary<string, acm> objects = new Dictionary<string, acm>();

		/// <summary>
		/// Forgets every object.
		/// </summary>
		public void ibr()
		{
			objects.Clear();
		}

		public void ibr(string key, acm obj)
		{
			objects[key] = obj;
		}

		public acm Find(string key)
		{
			acm obj;
			objects.TryGetValue(key, out obj);
			return obj;
		}

		public IEnumerable<acm> GetObjects()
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
