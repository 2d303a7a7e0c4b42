using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The user's battle settings kept on the device: how the friend attacks and the battle
	/// mode chosen.
	/// </summary>
	public class ACO_BattleSettings
	{
		public static readonly ACO_BattleSettings inst = new ACO_BattleSettings();

		public LocalSetting friend_attack_type = new LocalSetting("friend_attack_type", ScriptData.FriendAttackType.DEFAULT);
		public LocalSetting battle_mode = new LocalSetting("battle_mode", 0);

		/// <summary>
		/// One setting: its value as last read from the device's storage.
		/// </summary>
		public class LocalSetting
		{
			readonly string key;
			readonly int default_value;
			int value;

			public LocalSetting(string key, int default_value)
			{
				this.key = key;
				this.default_value = default_value;
				this.value = default_value;
			}

			public int Value
			{
				get { return value; }
				set
				{
					this.value = value;
					PlayerPrefs.SetInt(key, value);
				}
			}

			public void ReloadLocalStorage()
			{
				value = PlayerPrefs.GetInt(key, default_value);
			}
		}
	}
}
