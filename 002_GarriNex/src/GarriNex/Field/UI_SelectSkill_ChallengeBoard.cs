using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// The challenge's board on the skill select screen: the turns left and the squads still to
	/// beat.
	/// </summary>
	public class UI_SelectSkill_ChallengeBoard : MonoBehaviour
	{
		public TextLabel remain_turn;
		public TextLabel remain_sequence;

		public void Setup()
		{
			Refresh();
		}

		public virtual void Update()
		{
			Refresh();
		}

		void Refresh()
		{
			if (FieldControl.instance == null) { return; }
			remain_turn.SetText(FieldControl.instance.GetRemainEventTurn().ToString());
			remain_sequence.SetText(FieldControl.instance.GetRemainSequenceCount().ToString());
		}
	}
}
