/*
 * Refreshes player-character status visuals from the character's battle status whenever its
 * revision changes. It takes the head anchor from FieldPC.
 */
using UnityEngine;
using A;
using GarriNex.Field;

namespace GarriNex
{
namespace Field
{
	public class FieldStatusEffectManager_PC : FieldStatusEffectManager
	{
		PlayerCharacter pc_data;
		BattleContext battle_context;


		public override void Start()
		{
			base.Start();
			
			FieldPC fm = GetComponent<FieldPC>();
			status_head_dummy = fm.status_head_dummy;
			if(fm.char_data == null) {
				return;
			}
			
			pc_data = fm.char_data;
			// Setting the revision to -1 makes the first Update run a refresh, unless the status
			// revision is itself -1.
			revision_id = -1;
		}
	
		public override void Update()
		{
			base.Update();
			
			if(pc_data == null) {
				return; 
			}
			if(refreshing_effects==false) {
				if(revision_id != pc_data.GetBattleStatus().revision) {
					Coroutine ro = StartCoroutine(RefreshStatusEffects(pc_data.GetBattleStatus().GetEffects(), pc_data.GetBattleStatus().revision));
				}
			}
		}
	}
}
}
