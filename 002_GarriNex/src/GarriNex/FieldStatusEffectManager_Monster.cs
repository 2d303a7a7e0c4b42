/*
 * Refreshes monster status visuals whenever the battle status revision changes, using the
 * FieldMonster's head anchor. Without battle info, the manager does nothing after Start.
 */
using UnityEngine;
using A;
using GarriNex.Field;

namespace GarriNex
{
namespace Field
{
	public class FieldStatusEffectManager_Monster : FieldStatusEffectManager
	{
		BattleMonster monster_info;

		public override void Start()
		{
			base.Start();
			
			FieldMonster fm = GetComponent<FieldMonster>();
			status_head_dummy = fm.status_head_dummy;
			monster_info = fm.GetBattleMonsterInfo();
			if(monster_info == null ) {
				return;
			}
			
			// Starting from the current revision means effects already present are not shown until
			// the revision changes.
			revision_id = monster_info.GetBattleStatus().revision;
		}
	
		public override void Update()
		{
			base.Update();
			
			if(monster_info==null) {
				return;
			}
			if(refreshing_effects==false) {
				if(revision_id != monster_info.GetBattleStatus().revision) {
					Coroutine ro = StartCoroutine(RefreshStatusEffects(monster_info.GetBattleStatus().GetEffects(), monster_info.GetBattleStatus().revision));
				}
			}
		}
	}
}
}
