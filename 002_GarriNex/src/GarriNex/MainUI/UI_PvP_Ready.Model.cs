/*
 * Builds the ready screen's two character models and their leader guardians. A refresh for either
 * side first destroys that side's previous pair, then creates a fresh pair and stores it in that
 * side's fields. The user's leader comes from guardian slot set 1 of the character. The opponent's
 * leader comes from the next gateway that UI_PvP reports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using A;
using CharModel = GarriNex.PCModel;
using pcdata = A.PlayerCharacter;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The ready screen's models: each side's character at its place, scaled and drawn after the
	/// popup's layers, with its leader guardian (the first of its deck: the user's slot set 1, the
	/// matched opponent's deck) beside it.
	/// </summary>
	public partial class UI_PvP_Ready
	{
		/// <summary>
		/// Calling this again for the same side replaces that side's models and never adds a second
		/// pair, because the release runs before anything is built.
		/// </summary>
		IEnumerator _RefreshCharModel(pcdata pc, bool is_mine)
		{
			if (is_mine)
			{
				ReleaseModels(ref my_pc_model, ref my_leader_guarian);
			}
			else
			{
				ReleaseModels(ref opponent_model, ref opponent_leader_guardian);
			}

			CharModel model = new GameObject(is_mine ? "my_pc" : "opponent_pc").AddComponent<CharModel>();
			model.char_data = pc;
			// With worldPositionStays false, the model keeps its local transform, so it lands
			// exactly on the anchor and then takes char_scale relative to it.
			model.transform.SetParent(is_mine ? char_pos : oppo_pos, false);
			model.transform.localScale = Vector3.one * char_scale;
			ModifyRenderQueue queue = model.gameObject.AddComponent<ModifyRenderQueue>();
			queue.queue_offset = char_render_queue_offset;
			model.Start_Stand();

			// leader stays null when the deck or gateway is empty, so no guardian model is made
			// and the side's leader field is set to null.
			Guardian leader = null;
			if (is_mine)
			{
				Guardian[] deck = GuardianManager.instance.GetGuardiansBySlot(pc.GetSlotSets().GetGuardianSlot(1).ToArray());
				leader = deck.Length > 0 ? deck[0] : null;
			}
			else if (UI_PvP.instance.GetNextGateway() != null && UI_PvP.instance.GetNextGateway().guardians.Count > 0)
			{
				leader = UI_PvP.instance.GetNextGateway().guardians[0];
			}
			GuardianModel leader_model = null;
			if (leader != null)
			{
				leader_model = ((GameObject)Instantiate(Resources.Load("model/guardian_" + leader.ref_id, typeof(GameObject)))).AddComponent<GuardianModel>();
				leader_model.gameObject.SetActive(true);
				leader_model.transform.SetParent(is_mine ? my_leader_pos : oppo_leader_pos, false);
			}

			if (is_mine)
			{
				my_pc_model = model;
				my_leader_guarian = leader_model;
			}
			else
			{
				opponent_model = model;
				opponent_leader_guardian = leader_model;
			}
			// The models are already in place before this yield, which only ends the coroutine a
			// frame later.
			yield return null;
		}

		/// <summary>
		/// Takes the fields by ref, so destroying the objects also nulls the caller's fields and a
		/// later release skips them.
		/// </summary>
		void ReleaseModels(ref CharModel model, ref GuardianModel leader)
		{
			if (model != null)
			{
				Destroy(model.gameObject);
				model = null;
			}
			if (leader != null)
			{
				Destroy(leader.gameObject);
				leader = null;
			}
		}
	}
}
