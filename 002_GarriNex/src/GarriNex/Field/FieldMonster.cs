using UnityEngine;
using System.Collections;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A monster on the field: its battle info and the step it is in.
	/// </summary>
	public class FieldMonster : MonoBehaviour
	{
		public enum Step
		{
			Idle,
			BattleReady,
			Attack,
			AttackEnd,
			Hit,
			Dying,
			Dead
		}

		public Transform status_head_dummy;

		protected ack monster_info;
		protected Step step = Step.Idle;

		public ack GetBattleMonsterInfo()
		{
			return monster_info;
		}

		public Step GetStep()
		{
			return step;
		}
	}
}
