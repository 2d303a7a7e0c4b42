/*
 * Shows a speech bubble that follows a GuardianModel and, on a timer, plays a random localized tip
 * chosen for the player's level. The static TooltipManager scans the language table once for tip
 * keys grouped by level range. ChangeTarget sets the guardian and starts that scan. Update tracks
 * the guardian's position and scale, draws a tip when next_show_time passes and splits it on '#'.
 * ProcessShow then shows the pieces one per speech_index_time and schedules the next tip.
 */
using UnityEngine;
using System.Collections;
using A;
using TelteLor.UI;
using System.Collections.Generic;

namespace GarriNex.MainUI
{
	public class UI_GuardianSpeechTooltip : MonoBehaviour {
		public static UI_GuardianSpeechTooltip instance = null; 
		private GuardianModel anchor_target;
		public Transform msg_pivot;
		public TextLabel txt_speach;

		/// <summary>
		/// Divisor for the guardian parent's lossy Y scale: a parent scale of 2.0 with a
		/// scale_factor of 4 gives a bubble scale of 0.5.
		/// </summary>
		public float scale_factor;
		private float org_scale;
		
		private float speech_index_time;
		private float speech_show_delay;
		/// <summary>
		/// Absolute Time.time at which the next tip is drawn; 0 means no tip is scheduled and timed
		/// tips stay off.
		/// </summary>
		private float next_show_time;
		/// <summary>
		/// Absolute Time.time at which ProcessShow shows the next '#'-separated line; 0 stops the
		/// line sequence.
		/// </summary>
		private float next_index_time;
		private int show_index;
		private string[] talk_tooltips;

		private sealed class TooltipManager
		{
			sealed class TooltipData {
				public int			start_lv;
				public int			end_lv;
				public int			count;
			}


			const int ref_lv_turm = 5;
			bool initialize = false;
			sealed class CompairLvforTooltip : IComparer<TooltipData> {
				public int Compare(TooltipData x, TooltipData y) {					
					if( x.start_lv != y.start_lv )
						return x.start_lv - y.start_lv;
					return x.end_lv - y.end_lv;
				}
			}

			List<TooltipData> _datas = new List<TooltipData>();
			static readonly string tip_string_template = "GUARDIAN_SPEECH_BUBBLE_TIP_{0}_{1}_{2}";

			public void Initialze()
			{
				if( initialize )
					return;
				BuildTooltip ();
			}

			public void BuildTooltip()
			{
				initialize = true;
				_datas.Clear ();
				int max_lv_cap = ModuleHelper.GetModuleOp().GetInt( "max_level_cap" );

				// Ranges step by ref_lv_turm up to max_level_cap, so a cap of 10 gives the pairs
				// 0-5, 0-10 and 5-10.
				for( int idx_start = 0; idx_start < max_lv_cap; idx_start += ref_lv_turm ) {
					for( int idx_end = idx_start + ref_lv_turm; idx_end <= max_lv_cap; idx_end += ref_lv_turm ) {

						TooltipData new_data = null;
						int sub_idx = 1;
						string str;
						// Sub indexes start at 1 and stop at the first key the table lacks, so a
						// gap ends the count for that range.
						while( MultiLangTable.HasString( (str = string.Format(tip_string_template,idx_start,idx_end,sub_idx)) )) {
							if( new_data == null ) {
								new_data = new TooltipData();
								new_data.start_lv = idx_start;
								new_data.end_lv = idx_end;
								new_data.count = 1;
							} else {
								new_data.count ++;
							}
							sub_idx ++;
						}

						if( new_data != null ) 
							_datas.Add(new_data);
					}
				}
				_datas.Sort(new CompairLvforTooltip());

				initialize = true;
			}

			public string NextTooltip(int lv)
			{
				List<TooltipData> tmp_tool_tips = new List<TooltipData>();
				int total_count = 0;
				foreach( var data in _datas ) {
					// Both bounds are inclusive, so level 5 matches both 0-5 and 5-10.
					if( data.start_lv <= lv && lv <= data.end_lv ) {
						tmp_tool_tips.Add(data);
						total_count += data.count;
					}
				}

				// Weighted pick over all sub tips: counts 2 and 3 give a total of 5, and a draw of
				// 3 skips the first range (3-2=1) and yields sub index 2 of the second. With no
				// matching range, the loop finds nothing and null is returned.
				int cur_index = UnityEngine.Random.Range(0,total_count);
				foreach( var tmp_data in tmp_tool_tips ) {
					if( cur_index < tmp_data.count ) {
						return string.Format(tip_string_template,tmp_data.start_lv,tmp_data.end_lv, cur_index+1 );
					} else {
						cur_index -= tmp_data.count;
					}
				}

				return null;
			}
		}

		static TooltipManager tooltip_manager = new TooltipManager();

		private void InitSingleton()
		{
			instance = this;
			anchor_target = null;
			msg_pivot.gameObject.SetActive( false );
			instance.next_show_time = 0;
		}

		public void Show()
		{
			speech_index_time = ModuleHelper.GetModuleOp().GetFloat( "guardian_speech_delay_next" );
			speech_show_delay = ModuleHelper.GetModuleOp().GetFloat( "guardian_speech_delay" );
			
			// A zero for either delay leaves next_show_time at 0, which turns off timed tips.
			if( speech_index_time == 0 || speech_show_delay == 0 )
				this.next_show_time = 0;
			else 
				this.next_show_time = Time.time + speech_show_delay;
			HideTip();
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			next_index_time = 0;
			HideTip ();
			gameObject.SetActive(false);
		}

		public void ChangeTarget( GuardianModel guardian )
		{
			if( guardian != null ) {
				anchor_target = guardian;
				// Zeroing org_scale makes the next Update see a change and recompute the bubble's
				// scale.
				org_scale = 0;
			} else {
				anchor_target = null;
				org_scale = 0;
			}
			speech_index_time = ModuleHelper.GetModuleOp().GetFloat( "guardian_speech_delay_next" );
			speech_show_delay = ModuleHelper.GetModuleOp().GetFloat( "guardian_speech_delay" );

			if( speech_index_time == 0 || speech_show_delay == 0 )
				this.next_show_time = 0;
			else 
				this.next_show_time = Time.time + speech_show_delay;

			tooltip_manager.Initialze();
		}

		public void HideTip()
		{
			msg_pivot.gameObject.SetActive( false );
		}

		void AjustScale()
		{
			float s = org_scale / scale_factor;
			gameObject.transform.localScale = new Vector3(s, s, s );
		}

		void Update()
		{
			// Without a target, a background manager or a guardian parent there is nothing to
			// anchor to, so the bubble is hidden.
			if( anchor_target == null || BgManager.instance == null || anchor_target.transform.parent == null ) {
				if( gameObject.activeSelf && msg_pivot.gameObject.activeSelf )
					HideTip();
				return;
			}

			if( org_scale != anchor_target.transform.parent.lossyScale.y ) {
				org_scale = anchor_target.transform.parent.lossyScale.y;
				AjustScale();
			}

			transform.position = anchor_target.transform.position;

			if( next_show_time != 0 && next_show_time < Time.time ) {
				next_show_time = 0;
				show_index = 0;
				// Setting next_index_time to now makes ProcessShow show the first line in this
				// same frame.
				next_index_time = Time.time;

				if( GameData.instance.get_user().Player == null ) {
					// next_show_time was just cleared, so this leaves it equal to
					// speech_show_delay, a nonzero time that keeps the tip step armed.
					next_show_time += speech_show_delay;
					return;
				}
				var tip_info = tooltip_manager.NextTooltip (GameData.instance.get_user().Player.level);
				if( tip_info == null ) {
					next_show_time += speech_show_delay;
					return;
				}
				string	mesg = MultiLangTable.GetString ( tip_info );
				// A message such as "Hi # Bye" becomes the lines "Hi" and "Bye".
				talk_tooltips = mesg.Split('#');
				for( int idx = 0; idx < talk_tooltips.Length ; idx ++) {
					talk_tooltips[idx] = talk_tooltips[idx].Trim();
				}
				msg_pivot.gameObject.SetActive( true );
			}

			if( next_index_time != 0 && next_index_time <= Time.time ) {
				ProcessShow();
			}
		}

		bool ProcessShow()
		{
			if( talk_tooltips != null && show_index < talk_tooltips.Length ) {
				txt_speach.SetText( talk_tooltips[show_index] );
				next_index_time = Time.time + speech_index_time;
				show_index ++;
				return true;
			} else {
				// After the last line, the bubble hides, line timing stops and the next tip is
				// scheduled speech_show_delay seconds from now.
				show_index = -1;
				HideTip ();
				next_index_time = 0;
				next_show_time = Time.time + speech_show_delay;
			}
			return false;
		}
	}
}
