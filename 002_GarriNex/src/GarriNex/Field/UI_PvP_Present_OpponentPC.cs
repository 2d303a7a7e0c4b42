using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The PVP presentation's name tag of the opponent's character (the battle's opponent_character, whose record carries its name).
	/// </summary>
	public class UI_PvP_Present_OpponentPC : UI_PvP_Present
	{
		static UI_PvP_Present_OpponentPC _instance_opponent;

		public static new UI_PvP_Present_OpponentPC instance
		{
			get
			{
				if (_instance_opponent == null)
				{
					_instance_opponent = Create<UI_PvP_Present_OpponentPC>("UI_PvP_Present_OpponentPC");
				}
				return _instance_opponent;
			}
		}

		protected override PlayerCharacter GetCharacter()
		{
			return GameServerClient.GetInstance().GetSession().GetBattleContext().opponent_character;
		}

		protected override string GetName()
		{
			return GetCharacter().NickName;
		}
	}
}
