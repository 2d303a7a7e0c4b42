/*
 * Reuses the base condition panel for the PVP opponent. Its own static instance is loaded from
 * field/UI_FieldCondition_OpponentPC, and GetTarget returns the opponent, so the inherited Refresh
 * reads that character's HP and shield.
 */
using UnityEngine;

namespace GarriNex.Field
{
	/// <summary>
	/// The PVP opponent's condition: its HP and shield.
	/// </summary>
	public class UI_FieldCondition_OpponentPC : UI_FieldCondition
	{
		static UI_FieldCondition_OpponentPC _instance_opponent_pc;

		public static UI_FieldCondition_OpponentPC instance_opponent_pc
		{
			get
			{
				if (_instance_opponent_pc == null)
				{
					_instance_opponent_pc = Create<UI_FieldCondition_OpponentPC>("UI_FieldCondition_OpponentPC");
				}
				return _instance_opponent_pc;
			}
		}

		protected override FieldPC GetTarget()
		{
			return FieldControl.instance != null ? FieldControl.instance.GetOpponentPC() : null;
		}
	}
}
