/*
 * Drives the sub-quest popup. Show reads the three quest progress objects from the user control
 * data and picks the tabbed v2 layout or the single-list layout from the "sub_quest_v2" patch
 * flag. It then calls Setup to fill the slots and the reward item, and RefreshResetTime to show
 * countdowns. Update recounts badges when a progress object's revision changes, and once a second
 * re-runs RefreshResetTime. That method starts a server reload coroutine once a reset time has
 * passed, and a successful reload calls Setup again. A slot tap hides this panel and hands the
 * slot to the quest panel, and OpenSlot finds the finished, accepted slot that matches a given or
 * stored quest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.Scene;
using TelteLor.MiniJSON;
using TelteLor.UI;


using GarriNex.Field;
using GarriNex.SandBox;
using UserSubQuest = A.SubQuestMissionProgress;
using UserSubMissionQuest = A.SubQuestMissionProgress;
using UserSubTrainQuest = A.SubQuestTrainProgress;

namespace GarriNex.MainUI
{
	public class UI_SubQuest : PopupPanel
	{
		/// <summary>
		/// Set in InitSingleton; UI_SubQuest_Icon reads tex_board through it, so slot icons depend
		/// on that call having run first.
		/// </summary>
		public static UI_SubQuest instance;

		public ButtonControl	btn_close;
		public MeshSprite		frame_reward;
		public MeshSprite		icon_reward;
		public TextLabel		txt_complete_count;
		public TextLabel		txt_reset_time;
		public TextLabel		txt_reward_title;
		public TextLabel		txt_reward;
		public TextLabel		txt_train_quest_reset_time;
		public TextLabel		txt_train_complete_count;
		public TextLabel		txt_sub_mission_complete_count;
		public FrameBoard		icon_new_sub_mission;
		public Transform		root_slot;
		public Transform		root_daily_quest_slot;
		public Transform		root_reward_info;
		/// <summary>
		/// Setup fills these in order, one per displayable quest, so the array length bounds how
		/// many quests can be shown.
		/// </summary>
		public UI_SubQuest_Icon[] sub_quest_slot;
		public Transform		tabs_root;
		public Transform		txt_title;
		public UI_Booties_Item	reward_item;
		public MeshSprite		reward_check;
		public MeshSprite		reward_icon_energy;
		public UI_Stage_Tab[]	tabs;
		public Texture[] 		tex_icons;
		/// <summary>
		/// Status bar textures picked by UI_SubQuest_Icon: 0 not accepted, 1 accepted and in
		/// progress, 2 accepted with the goal reached.
		/// </summary>
		public Texture[] 		tex_board;
		/// <summary>
		/// root_slot position per shown slot count: entry n-1 serves n slots and entry 0 also
		/// serves none, so it needs an entry for every slot count that can occur.
		/// </summary>
		public Vector3[]		ref_slot_pos;

		public UI_DailyQuest_Board	daily_quest_board;

		UserSubQuest user_sub_quest;
		UserSubTrainQuest user_sub_train_quest;
		UserSubMissionQuest user_sub_mission_quest;
		/// <summary>
		/// Starting at -1 makes the first Update after Show see a change and count badges, unless a
		/// revision is itself -1.
		/// </summary>
		int sub_quest_revision = -1;
		int sub_train_quest_revision = -1;
		int sub_mission_quest_revision = -1;
		/// <summary>
		/// Time.time after which Update re-runs RefreshResetTime; a value of 0 or less turns that
		/// check off.
		/// </summary>
		float next_time;
		float next_time_train;
		/// <summary>
		/// These flags keep RefreshResetTime from starting a second reload while one is pending.
		/// Show clears them, and so does a successful reload.
		/// </summary>
		bool train_reload_started = false;
		bool mission_reload_started = false;

		/// <summary>
		/// Callbacks are bound by method name on this game object, so renaming OnBtnClose,
		/// OnBtnSubQuestSlot or OnTab breaks them. The panel starts hidden.
		/// </summary>
		void InitSingleton() {
			instance = this;
			gameObject.SetActive(false);

			btn_close.SetCallback(gameObject, "OnBtnClose");
			reward_check.gameObject.SetActive(false);
			foreach (UI_SubQuest_Icon icon in sub_quest_slot)
			{
				icon.SetCallback(gameObject, "OnBtnSubQuestSlot");
			}
			foreach(UI_Stage_Tab tab in tabs)
			{
				tab.SetCallback(gameObject, "OnTab");
			}
		}

		/// <summary>
		/// The board reset and deactivation happen only at the end of a fade-out, so the object
		/// stays active while the fade plays.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
			if(is_fade_out)
			{
				daily_quest_board.InitBtnState();
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Pops the input layer that Show pushed. The bottom HUD comes back only when a character
		/// model exists.
		/// </summary>
		public void Hide()
		{
			InputModule.LayerDown();
			
			FadeOut();

			if(MainControl.instance.GetCharModel() != null)
			{
				BgManager.ShowMainHud_Bottom();
			}
		}

		private void OnTab(UI_Stage_Tab t)
		{
			SetTab(t.tab_index);
		}

		/// <summary>
		/// Starts at -1 so the first SetTab applies; a repeat call with the same index changes
		/// nothing.
		/// </summary>
		int selected_tab_index = -1;

		public void SetTab(int index)
		{
			if(selected_tab_index == index)
				return;
			
			selected_tab_index = index;
			
			for(int i = 0; i < tabs.Length; i++)
			{
				if(i == index)
					tabs[i].SetSelect(true);
				else
					tabs[i].SetSelect(false);
			}
			// Index 0 shows and rebuilds the daily quest board, and 1 shows the sub-quest slots
			// with reward info. Any other index only moves the tab highlight.
			switch(index)
			{
				case 0:
					root_daily_quest_slot.gameObject.SetActive(true);
					root_slot.gameObject.SetActive(false);
					root_reward_info.gameObject.SetActive(false);
					daily_quest_board.Setup();
					break;
				case 1:
					root_slot.gameObject.SetActive(true);
					root_reward_info.gameObject.SetActive(true);
					root_daily_quest_slot.gameObject.SetActive(false);
					break;
			}
		}

		/// <summary>
		/// Set in Show from the patch flag. It selects which progress object Setup,
		/// RefreshRewardBtnState and RefreshResetTime read.
		/// </summary>
		bool apply_sub_quest_v2 = false;

		/// <summary>
		/// Requires Show to have assigned the progress objects. Every slot is hidden first, then
		/// quests whose mission_type is not 0 fill slots in dictionary order.
		/// </summary>
		public void Setup() {

			if (apply_sub_quest_v2) {
				txt_complete_count.SetText (string.Format("{0}/{1}", user_sub_mission_quest.complete_count, user_sub_mission_quest.max_complete_count));
			}
			else {
				txt_complete_count.SetText (string.Format("{0}/{1}", user_sub_quest.complete_count, user_sub_quest.max_complete_count));
			}

			RefreshRewardBtnState();

			if (apply_sub_quest_v2) {
				foreach (UI_SubQuest_Icon icon in sub_quest_slot)
					icon.gameObject.SetActive (false);

				// idx counts only shown quests, because skipped ones continue before the
				// increment; for example, types 1, 0, 2 fill slots 0 and 1, and idx ends at 2,
				// selecting ref_slot_pos[1].
				byte idx = 0;
				foreach (var item in user_sub_mission_quest.quests)
				{
					if (idx < user_sub_mission_quest.quests.Count)
					{
						if(item.Value.mission_type == 0)	//받을 수 없는 퀘스트 종류의 경우 슬릇 비활성화 상태로 그냥 놔둠
							continue;
						
						sub_quest_slot[idx].gameObject.SetActive (true);
						sub_quest_slot[idx].Setup (item.Value);
					}
					else
						break;

					++idx;
				}

				// With no quest shown, entry 0 is used, the same as for one slot.
				if (idx > 0)
					root_slot.transform.localPosition = ref_slot_pos[idx-1];
				else
					root_slot.transform.localPosition = ref_slot_pos[0];

				// Hidden first so that in this pass it shows only for an energy coupon reward.
				reward_icon_energy.gameObject.SetActive(false);
				
				// A reward type outside these cases leaves reward_item as it was last drawn.
				switch (user_sub_mission_quest.reward_type) {
				case RewardType.Ruby:
					reward_item.SetupRuby (user_sub_mission_quest.reward_amount);
					break;
				case RewardType.Gold:
					reward_item.SetupCoin (user_sub_mission_quest.reward_amount);
					break;
				case RewardType.FriendshipPoint:
					reward_item.SetupFriendshipPoint(user_sub_mission_quest.reward_amount);
					break;
				case RewardType.PromotionPoint:
					reward_item.SetupPremiumPoint(user_sub_mission_quest.reward_amount);
					break;
				case RewardType.Coupon:
					// Coupon rewards are drawn from a coupon built from the reward ref id and
					// amount.
					UserCoupon coupon = new UserCoupon();
					coupon.SetData(user_sub_mission_quest.reward_ref_id,user_sub_mission_quest.reward_amount);
					reward_item.Setup(coupon);

					if( coupon.IsEnergy() || coupon.IsEnergy15Or30() )
					{
						reward_icon_energy.gameObject.SetActive(true);
					}
					
					break;
				}
				
			} else {
				foreach (UI_SubQuest_Icon icon in sub_quest_slot)
					icon.gameObject.SetActive (false);

				byte idx = 0;
				foreach (var item in user_sub_quest.missions)
				{
					if (idx < user_sub_quest.missions.Count)
					{
						if(item.Value.mission_type == 0)	//받을 수 없는 퀘스트 종류의 경우 슬릇 비활성화 상태로 그냥 놔둠
							continue;
						
						sub_quest_slot[idx].gameObject.SetActive (true);
						sub_quest_slot[idx].Setup (item.Value);
					}
					else
						break;

					++idx;
				}

				if (idx > 0)
					root_slot.transform.localPosition = ref_slot_pos[idx-1];
				else
					root_slot.transform.localPosition = ref_slot_pos[0];

				switch (user_sub_quest.reward_type) {
				case RewardType.Ruby:
					reward_item.SetupRuby (user_sub_quest.reward_amount);
					break;
				case RewardType.Gold:
					reward_item.SetupCoin (user_sub_quest.reward_amount);
					break;
				case RewardType.FriendshipPoint:
					reward_item.SetupFriendshipPoint(user_sub_quest.reward_amount);
					break;
				case RewardType.PromotionPoint:
					reward_item.SetupPremiumPoint(user_sub_quest.reward_amount);
					break;
				case RewardType.Coupon:
					UserCoupon coupon = new UserCoupon();
					coupon.SetData(user_sub_quest.reward_ref_id,user_sub_quest.reward_amount);
					reward_item.Setup(coupon);
					break;
				}
			}
			
			// Arms the once-a-second check in Update.
			next_time = Time.time + 1;

		}
		/// <summary>
		/// Under v2, from_mission forces the sub-quest tab. Otherwise that tab opens only when
		/// every train quest has reached its goal and been rewarded, which includes having none;
		/// else the daily tab opens.
		/// </summary>
		public void Show(bool from_mission)
		{
			GameData.Instance.UserControlData.SetUIProcessTip(UIProcessTip.open_quest);
			gameObject.SetActive(true);

			FadeIn();

			user_sub_quest = GameData.Instance.UserControlData.sub_quest;
			user_sub_train_quest = GameData.Instance.UserControlData.sub_train_quest;
			user_sub_mission_quest = GameData.Instance.UserControlData.sub_mission_quest;
			
			// Pushes a new input layer and assigns this panel to it; Hide pops it again.
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
				
			BgManager.HideMainHud_Bottom();

			if (VersionConfig.IsPatchApplied ("sub_quest_v2")) {
				tabs_root.gameObject.SetActive(true);
				txt_title.gameObject.SetActive(false);
				apply_sub_quest_v2 = true;
				
				if(from_mission)
				{
					SetTab(1);
				}
				else
				{
					bool hasNormalTrainQuest = true;
					foreach (KeyValuePair<short, SubTrainQuest> item in user_sub_train_quest.quests)
					{
						if (item.Value.current_count >= item.Value.goal_count && item.Value.recieved_reward == 1)
							continue;

						hasNormalTrainQuest = false;
						break;
					}

					if (hasNormalTrainQuest)
						SetTab(1);
					else
						SetTab(0);
				}
			}
			else {
				// Without the patch only the slot view is used, with the tab bar hidden and the
				// single title shown.
				SetTab(1);
				tabs_root.gameObject.SetActive(false);
				txt_title.gameObject.SetActive(true);
				apply_sub_quest_v2 = false;
			}

			// Clearing the reload flags on each open lets an expired reset time start a fresh
			// reload.
			txt_train_quest_reset_time.gameObject.SetActive(false);
			train_reload_started = false;
			mission_reload_started = false;
			Setup();
			RefreshResetTime();
		}

		/// <summary>
		/// A reward_state of 1 greys out the reward frame, icon and texts and shows the check mark.
		/// Any other value restores the basic shader and normal colours.
		/// </summary>
		void RefreshRewardBtnState()
		{
			bool possibleReceiveReward = false;

			if (apply_sub_quest_v2) {
				if (user_sub_mission_quest.reward_state == 1)
					possibleReceiveReward = true;	
			} else {
				if (user_sub_quest.reward_state == 1)
					possibleReceiveReward = true;
			}

			if (possibleReceiveReward) {
				frame_reward.SetShader (Shader.Find("DSCommon/UI/Grayscale"));
				icon_reward.SetShader (Shader.Find("DSCommon/UI/Grayscale"));
				reward_check.gameObject.SetActive (true);
				txt_reward_title.SetColor (Color.gray);
				txt_complete_count.SetColor (Color.gray);
				txt_reward.SetColor (Color.gray);
			}
			else 
			{
				frame_reward.SetShader (Shader.Find("DSCommon/UI/Basic"));
				icon_reward.SetShader (Shader.Find("DSCommon/UI/Basic"));
				reward_check.gameObject.SetActive (false);
				txt_reward_title.SetColor (Color.white);
				txt_complete_count.SetColor (Color.white);
				// Normal reward text colour given as 0-255 RGB (161, 134, 100), scaled to Unity's
				// 0-1 range.
				txt_reward.SetColor (new Color (161.0f / 255.0f, 134.0f / 255.0f, 100.0f / 255.0f));
			}
		}

		public void OnBtnClose(ButtonControl b)
		{
			GameData.Instance.UserControlData.SetUIProcessTip(UIProcessTip.nothing);
			Hide();
		}
		/// <summary>
		/// Coroutine. Only a reply whose result is "ok" refreshes the reward state; counts and
		/// slots are not redrawn here.
		/// </summary>
		public IEnumerator OnBtnReward(ButtonControl b) {
			JsonDic jd = new JsonDic();

			yield return GameData.Instance.ReceiveRewardSubQuest(jd);

			if (jd.GetString("result") == "ok") {
				RefreshRewardBtnState();
			}
		}

		/// <summary>
		/// Under v2 it loads daily quests and then train quests into the same reply, cleared
		/// between the calls, so only the train result decides success. On failure next_time
		/// becomes 0, so Update stops timing from it.
		/// </summary>
		IEnumerator _LoadSubQuestData() {
			JsonDic reply = new JsonDic ();
			
			if (apply_sub_quest_v2) {
				yield return GameData.Instance.LoadDailyQuest(reply);

				reply.Clear();
				yield return GameData.Instance.LoadSubTrainQuest(reply);
			}
			else {
				yield return GameData.Instance.LoadSubQuest(reply);
			}
			
			if (reply.GetString ("result") == "ok") {
				mission_reload_started = false;
				Setup ();
			}
			else {
				next_time = 0;
			}
		}
		
		/// <summary>
		/// On success it clears the train reload flag and redraws. On failure next_time_train
		/// becomes 0, so Update no longer re-runs the countdown from it.
		/// </summary>
		IEnumerator _LoadSubTrainQuestData() {
			JsonDic reply = new JsonDic ();
			yield return GameData.Instance.LoadSubTrainQuest(reply);
			
			if (reply.GetString ("result") == "ok") {
				train_reload_started = false;
				Setup ();
			}
			else {
				next_time_train = 0;
			}
		}

		/// <summary>
		/// Reloads daily quests only. Success redraws; failure zeroes next_time.
		/// </summary>
		IEnumerator _LoadSubMissionQuestData()
		{
			JsonDic reply = new JsonDic ();
			yield return GameData.Instance.LoadDailyQuest(reply);
			if (reply.GetString ("result") == "ok") {
				Setup ();
			}
			else {
				next_time = 0;
			}
		}

		/// <summary>
		/// Each reset time still in the future shows a countdown and re-arms its timer for one
		/// second later. An expired one hides its label, zeroes its timer and starts a reload.
		/// </summary>
		void RefreshResetTime()
		{
			DateTime nowTime = DateTime.UtcNow;
			// Server-adjusted now: for example, an offset of 3600 seconds puts currentTime one
			// hour ahead of UtcNow before it is compared with reset_time.
			DateTime currentTime = nowTime.AddSeconds(GameData.Instance.UserControlData.GetUserTime().TotalSeconds);
			
			if (apply_sub_quest_v2) {
				TimeSpan span = user_sub_train_quest.reset_time - currentTime;
				if (span.TotalSeconds > 0) {
					txt_train_quest_reset_time.gameObject.SetActive(true);
					txt_train_quest_reset_time.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_RESET_TIME", Misc.GetTimespanString(span)));
					next_time_train = Time.time + 1;
				}
				else if (!train_reload_started)
				{
					txt_train_quest_reset_time.gameObject.SetActive(false);
					// Set to zero before the reload starts; the flag keeps later calls from starting
					// more loads while the request is pending or after it fails.
					next_time_train = 0;
					train_reload_started = true;
					StartCoroutine(_LoadSubTrainQuestData());
				}

				TimeSpan span2 = user_sub_mission_quest.reset_time - currentTime;
				if (span2.TotalSeconds > 0) {
					txt_reset_time.gameObject.SetActive(true);
					txt_reset_time.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_RESET_TIME", Misc.GetTimespanString(span2)));
					next_time = Time.time + 1;
				}
				else if (!mission_reload_started)
				{
					txt_reset_time.gameObject.SetActive(false);
					next_time = 0;
					mission_reload_started = true;
					StartCoroutine(_LoadSubQuestData());
				}
			}
			else {
				// This branch has no pending flag, so each call with an expired reset time starts
				// a reload. Zeroing next_time stops Update from calling back until a successful
				// Setup re-arms it.
				TimeSpan span2 = user_sub_quest.reset_time - currentTime;
				if (span2.TotalSeconds > 0) {
					txt_reset_time.gameObject.SetActive(true);
					txt_reset_time.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_RESET_TIME", Misc.GetTimespanString(span2)));
					next_time = Time.time + 1;
				}
				else
				{
					txt_reset_time.gameObject.SetActive(false);
					next_time = 0;
					StartCoroutine(_LoadSubQuestData());
				}
			}
		}

		/// <summary>
		/// Badges are recomputed only when a progress object's revision changes, so they follow
		/// server updates without walking the quests every frame.
		/// </summary>
		public override void Update()
		{
			base.Update ();

			if (user_sub_quest != null)
			{
				if (sub_quest_revision != user_sub_quest.revision)
				{
					sub_quest_revision = user_sub_quest.revision;
				}
			}

			if(user_sub_train_quest != null && sub_train_quest_revision != user_sub_train_quest.revision)
			{
				sub_train_quest_revision = user_sub_train_quest.revision;
			
				// Counts train quests at or past their goal whose reward is not received; for
				// example, two quests at goal with one rewarded gives a badge of 1.
				int unchecked_count = 0;
				foreach (KeyValuePair<short, SubTrainQuest> item in user_sub_train_quest.quests) {
					if(item.Value.current_count >= item.Value.goal_count)
					{
						if(item.Value.recieved_reward == 0)
							unchecked_count++;
					}
				}
				if(unchecked_count > 0)
				{
					txt_train_complete_count.gameObject.SetActive(true);
					txt_train_complete_count.SetText(unchecked_count.ToString());
				}
				else 
				{
					txt_train_complete_count.gameObject.SetActive(false);	
				}
			}

			if(user_sub_mission_quest != null && sub_mission_quest_revision != user_sub_mission_quest.revision)
			{
				sub_mission_quest_revision = user_sub_mission_quest.revision;

				int unchecked_count = 0;
				int accepted_count = 0;
				foreach (KeyValuePair<short, SubMissionQuest> item in user_sub_mission_quest.quests) {
					if(item.Value.current_count >= item.Value.goal_count && item.Value.recieved_reward == 0)
						unchecked_count++;
					if(item.Value.accepted == 1)
						accepted_count++;
				}
				if(unchecked_count > 0)
				{
					txt_sub_mission_complete_count.gameObject.SetActive(true);
					txt_sub_mission_complete_count.SetText(unchecked_count.ToString());
				}
				else 
				{
					txt_sub_mission_complete_count.gameObject.SetActive(false);	
				}
				// The new-mission marker shows only when nothing is waiting to be claimed and
				// completed plus accepted quests number under 3; for example, 1 completed and 1
				// accepted gives 2, so it shows.
				if(unchecked_count == 0 && user_sub_mission_quest.complete_count + accepted_count < 3)
					icon_new_sub_mission.gameObject.SetActive(true);
				else
					icon_new_sub_mission.gameObject.SetActive(false);
													
			}

			// Either timer elapsing re-runs RefreshResetTime, which handles both timers together.
			if ((next_time > 0 && next_time < Time.time)
				|| (next_time_train > 0 && next_time_train < Time.time))
			{
				RefreshResetTime();
			} 
		
		}

		/// <summary>
		/// Ignored while the quest panel is open. Otherwise this panel hides, and the quest panel
		/// opens with the slot only on the square section in the swipe step; in other states the
		/// popup just closes.
		/// </summary>
		public void OnBtnSubQuestSlot(UI_SubQuest_Icon slot)
		{
			if(UI_Quest.instance.gameObject.activeSelf)
				return;


				Hide();

				if(BgManager.instance.GetSwipeSectionPos() == SectionPos.Square)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
						UI_Quest.instance.Show(slot,true);
				}
		}

		/// <summary>
		/// OpenSlot uses this stored quest when it is called with null, and clears it once a
		/// matching slot opens.
		/// </summary>
		SubQuestMission temp_sqm_data = null;
		public void SetTempSubQuestData(SubQuestMission sqm)
		{
			temp_sqm_data = sqm;
		}

		SubMissionQuest temp_sub_quest_mission_data = null;
		public void SetTempSubQuestData(SubMissionQuest sub_mission_quest)
		{
			temp_sub_quest_mission_data = sub_mission_quest;
		}

		/// <summary>
		/// Opens, as if tapped, the first slot whose quest is accepted, at or past its goal and has
		/// the same map and target ids. With no match the stored quest is kept; with both null
		/// nothing happens.
		/// </summary>
		public void OpenSlot(SubQuestMission sqm)
		{
			if(sqm == null && temp_sqm_data == null)
				return;
			else if (sqm == null)
				sqm = temp_sqm_data;

			foreach(UI_SubQuest_Icon icon in sub_quest_slot)
			{
				if(icon.sqm != null && icon.sqm.accepted == 1 && icon.sqm.current_count >= icon.sqm.goal_count
					&& icon.sqm.map_ref_id == sqm.map_ref_id && icon.sqm.target_ref_id == sqm.target_ref_id)
				{
					OnBtnSubQuestSlot(icon);
					temp_sqm_data = null;
					break;
				}
			}
		}	

		/// <summary>
		/// Same matching as the other overload, over the v2 quest record held by the slots.
		/// </summary>
		public void OpenSlot(SubMissionQuest sub_mission_quest)
		{
			if(sub_mission_quest == null && temp_sub_quest_mission_data == null)
				return;
			else if (sub_mission_quest == null)
				sub_mission_quest = temp_sub_quest_mission_data;

			foreach(UI_SubQuest_Icon icon in sub_quest_slot)
			{
				if(icon.sub_mission_quest != null && icon.sub_mission_quest.accepted == 1 && icon.sub_mission_quest.current_count >= icon.sub_mission_quest.goal_count
					&& icon.sub_mission_quest.map_ref_id == sub_mission_quest.map_ref_id && icon.sub_mission_quest.target_ref_id == sub_mission_quest.target_ref_id)
				{
					OnBtnSubQuestSlot(icon);
					temp_sub_quest_mission_data = null;
					break;
				}
			}
		}	
	}
}
