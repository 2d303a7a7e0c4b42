/*
 * Shows a popup in which the player spreads a limited number of votes over candidate guardians for
 * the active vote event, then sends them to the server. The first access to the singleton builds
 * the panel from a resource prefab and hides it. Show loads the vote count, the event and its
 * candidates into item slots, then resets all picks. Each tap on an item spends one vote through
 * CurVotableCount, whose setter updates every button state. Holding an item for over half a second
 * opens another user's guardian info instead. The vote coroutine sends the picks and then closes
 * the panel, or on failure reloads the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GarriNex.MainUI {

	public class UI_OpGuardianVote : TelteLor.UI.PopupPanel {

		public TelteLor.UI.ButtonControl btn_close;

		public TelteLor.UI.TextLabel txt_vote_remain_time;
		public StateButton btn_reset;
		public StateButton btn_vote;
		public TelteLor.UI.TextLabel txt_vote_count_desc;
		public TelteLor.UI.MeshSprite vote_icon;
		public TelteLor.UI.TextLabel voteable_remain_count;

		public Transform root_vote_guardian;
		public Vector3[] root_vote_guardian_pos;

		public UI_OpGuardianVote_Item[] vote_guardian_items;

		/// <summary>
		/// Zero means the remaining-time refresh is stopped; RefreshRemainTime sets it to zero once
		/// the event has ended.
		/// </summary>
		private float next_update_time;
		/// <summary>
		/// touched_item and touch_start hold the item and time of the last touch-down, which the
		/// long-press check in ProcessInput uses.
		/// </summary>
		private UI_OpGuardianVote_Item touched_item;
		private float touch_start;

		private int candidate_ref_id;
		private System.DateTime end_date;
		/// <summary>
		/// The vote total read from the server context when the panel opens; a reset restores
		/// CurVotableCount to this value.
		/// </summary>
		private int org_votable_count;
		private int _cur_votable_count;
		private A.ScheduledEvent cur_vote_event_info;

		private static UI_OpGuardianVote _instance = null;

		public static bool IsValidateInterface() {
			return _instance != null;
		}
		public static bool IsVisible() {
			if(IsValidateInterface() == false)
				return false;

			return _instance.gameObject.activeSelf;
		}
		/// <summary>
		/// Builds the panel lazily from the "ui/UI_OpGuardianVote" prefab and sends InitSingleton,
		/// which deactivates it, so the first access leaves the panel hidden until Show is called.
		/// </summary>
		public static UI_OpGuardianVote instance {
			get{
				if(_instance == null) {
					GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_OpGuardianVote", typeof(GameObject)));
					go.name = "UI_OpGuardianVote";
					_instance = go.GetComponent<UI_OpGuardianVote>();
					if(_instance != null) {
						MainUI_AttachData.AttachToCamera(_instance);
						go.SetActive(true);
						_instance.SendMessage ("InitSingleton");
					}
				}
				return _instance;
			}
		}

		// 인스턴스 생성시 싱글톤형 멤버 변수 값 초기화
		void InitSingleton() {
			gameObject.SetActive(false);

			// Callbacks are bound by method name, so renaming OnBtnResetVoteCount, OnBtnVote or
			// OnBtnClose breaks these buttons.
			btn_reset.SetCallback (gameObject, "OnBtnResetVoteCount");
			btn_vote.SetCallback (gameObject, "OnBtnVote");
			btn_close.SetCallback (gameObject, "OnBtnClose");

			next_update_time = 0.0f;				
		}

		/// <summary>
		/// When called for a fade-out, the object is deactivated only here, so until the fade ends
		/// Show still sees the panel as active and returns early.
		/// </summary>
		void OnFadeEnd(bool is_fade_out) {

			if(is_fade_out) {
				gameObject.SetActive(false);
			}
		}
		public override void Update() {
			base.Update();

			// The refresh runs only while next_update_time is nonzero.
			if(next_update_time != 0.0f && next_update_time > UnityEngine.Time.time) {
				next_update_time = UnityEngine.Time.time + 1.0f;
				RefreshRemainTime();
			}

			// Input is read only while this panel's layer is the top input layer; OnBtnVote raises
			// the layer during the request, which pauses long-press handling.
			if(btn_vote.btn.input_layer == TelteLor.InputModule.layer)
				ProcessInput();
		}
		/// <summary>
		/// Linear search by collider; a miss returns null, which clears touched_item in
		/// ProcessInput.
		/// </summary>
		UI_OpGuardianVote_Item FindItem(Collider col) {
			foreach(UI_OpGuardianVote_Item item in vote_guardian_items) {
				if(item.col == col)
					return item;
			}

			return null;
		}

		void ProcessDipTouch(UI_OpGuardianVote_Item item) {
			UI_OtherUserInfo.instance.Show ();
			UI_OtherUserInfo.instance.LoadUserGuardianSummoned (item.ref_rep_guardian.ref_id);
		}

		/// <summary>
		/// Long-press detection: a touch-down records the item and the time, and a later move that
		/// still hits the same item more than 0.5 s later opens its info. For example, a touch at
		/// 10.0 s followed by a move at 10.3 s does nothing, while a move at 10.6 s on the same
		/// item opens it.
		/// </summary>
		void ProcessInput() {
			TelteLor.TouchData touch_data = TelteLor.InputModule.SingleTouchDown();
			if(touch_data != null) {
				Collider col = TelteLor.InputModule.HitCollider(touch_data.pos);
				touched_item = FindItem(col);

				if(touch_data != null)
					touch_start = UnityEngine.Time.time;
			}
			if(touched_item != null) {

				if(touch_start + 0.5f < UnityEngine.Time.time) {
					touch_data = TelteLor.InputModule.SingleTouchMove ();
					if(touch_data != null) {
						Collider col = TelteLor.InputModule.HitCollider(touch_data.pos);
						UI_OpGuardianVote_Item item = FindItem(col);
						if(item == touched_item) {
							ProcessDipTouch(item);

							touch_data = null;
							touch_start = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns without opening when already active or when SetupVoteInfo fails: no votes left,
		/// no active vote event, or no event table record. LayerUp comes before SetInputLayer so
		/// that the panel's controls take the new top layer.
		/// </summary>
		public void Show() {
			if(gameObject.activeSelf)
				return;

			if(SetupVoteInfo() == false)
				return;

			gameObject.SetActive(true);
			TelteLor.InputModule.LayerUp();
			TelteLor.UI.BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);
			FadeIn ();

			BgManager.HideMainHud_Bottom();

			// 제어용
			RefreshRemainTime();
			next_update_time = UnityEngine.Time.time + 1.0f;
		}

		/// <summary>
		/// LayerDown matches the LayerUp in Show. The bottom HUD comes back only if the parent
		/// UI_OpGuardian panel is closed, because that panel keeps it hidden.
		/// </summary>
		public void Hide() {
			if(gameObject.activeSelf == false)
				return;

			TelteLor.InputModule.LayerDown();

			if( UI_OpGuardian.instance.gameObject.activeSelf == false)
				BgManager.ShowMainHud_Bottom();

			FadeOut ();
		}

		/// <summary>
		/// The setter drives all button states. Vote is enabled only once every vote has been
		/// spent, and reset is enabled once at least one has been spent. For example, with 3 votes,
		/// one tap leaves 2 (vote off, reset on), and three taps leave 0 (vote on, item buttons
		/// off, icon grey).
		/// </summary>
		public int CurVotableCount {
			get {
				return _cur_votable_count;
			}
			set {
				// 0개가 되었을 때는 모든 count와 체크 비활성 처리
				_cur_votable_count = value;
				voteable_remain_count.SetText(_cur_votable_count.ToString());

				btn_vote.btn_enable = _cur_votable_count == 0;
				btn_reset.btn_enable = org_votable_count > _cur_votable_count;

				bool enable = _cur_votable_count > 0;
				foreach (UI_OpGuardianVote_Item item in vote_guardian_items) {
					item.btn_enable = enable;
				}

				// vote icon
				if(enable) {
					vote_icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
					voteable_remain_count.SetColor(Color.white);
				} else {
					vote_icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					voteable_remain_count.SetColor(Color.gray);
				}
			}
		}

		/// <summary>
		/// Fills the panel from server and table data and returns false if anything needed is
		/// missing.
		/// </summary>
		bool SetupVoteInfo() {
			GarriNex.SandBox.OverPowerGuardianContext member_oc = A.GameServerClient.GetInstance().SandBox_.OverPowerGuardian_Context_;
			org_votable_count = member_oc.VoteCount;
			if(org_votable_count == 0)
				return false;

			cur_vote_event_info = UI_OpGuardian.GetCurrentActiveOpVoteEvent();
			if(cur_vote_event_info == null)
				return false;

			end_date = cur_vote_event_info.end_date_;
			GarriNex.SandBox.RefEventScheduled.RefEventScheduled_Record refEvent_table = null;
			if(GarriNex.SandBox.RefEventScheduled.GetInstance()._table_data.TryGetValue(cur_vote_event_info.event_ref_id_, out refEvent_table) == false) {
				Debug.LogError(string.Format("OP Guardian - event data not exist for vote. : {0}", cur_vote_event_info.event_ref_id_));
				return false;
			}

			// The event record's season_id is the key into the candidate table.
			candidate_ref_id = refEvent_table.season_id;
			var record = GarriNex.SandBox.RefGuardianOverPowerCandidate.GetInstance().Get(candidate_ref_id);
			txt_vote_count_desc.SetText(TelteLor.UI.MultiLangTable.GetString("OPGUARDIAN_VOTE_TOP_DESC", record.max_order));

			int vote_guardian_count = 0;
			List<int> list = new List<int>();
			// Zero and repeated evolution group ids are skipped, and each new id fills the next
			// item slot in order.
			List<int> evolve_group_ids = GarriNex.SandBox.RefGuardianOverPowerCandidate.GetInstance().GetEvolutionGroupIdsByVote(candidate_ref_id);
			if(evolve_group_ids == null) {
				Debug.LogError(string.Format("OP Guardian - not exist refrence candidate for vote. : {0}", candidate_ref_id));
			}
			else {
				foreach(int id in evolve_group_ids) {
					if(id == 0) {
						continue;
					}
					// 이미 포함 검사
					if(list.Contains(id)) {
						continue;
					}
					list.Add (id);

					vote_guardian_items[vote_guardian_count].gameObject.SetActive(true);
					vote_guardian_items[vote_guardian_count].Setup(id);
					vote_guardian_count++;
				}
			}

			// Five or fewer filled slots use layout position 1, more use position 0; items that
			// Setup deactivates still count here.
			if(vote_guardian_count <= 5) {
				root_vote_guardian.localPosition = root_vote_guardian_pos[1];
			}
			else {
				root_vote_guardian.localPosition = root_vote_guardian_pos[0];
			}

			// Hides the slots left over from an earlier Show that had more candidates.
			for(; vote_guardian_count<vote_guardian_items.Length; vote_guardian_count++) {
				vote_guardian_items[vote_guardian_count].gameObject.SetActive(false);
			}

			// 초기화
			OnBtnResetVoteCount(null);

			return true;
		}

		/// <summary>
		/// The remaining time is measured against server time. Once it is negative, the refresh
		/// timer stops, a placeholder and a notice are shown, and the panel closes.
		/// </summary>
		void RefreshRemainTime() {
			System.TimeSpan ts = end_date - A.GameServerClient.GetInstance().ServerTime;
			if(ts.TotalSeconds < 0.0) {
				next_update_time = 0;
				txt_vote_remain_time.SetText(TelteLor.UI.MultiLangTable.GetString(TelteLor.UI.MultiLangTable.GetString("OPGUARDIAN_VOTE_REMAIN_TIME", " - ")));
				GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("NOTICE_OPGUARDIAN_VOTE_TIME_END"));
				OnBtnClose(null);
				return;
			}

			string ut = A.ScheduledEvent.GetRemainTime(ts);
			txt_vote_remain_time.SetText(TelteLor.UI.MultiLangTable.GetString(TelteLor.UI.MultiLangTable.GetString("OPGUARDIAN_VOTE_REMAIN_TIME", ut)));
		}

		void OnBtnClose (TelteLor.UI.ButtonControl b) {
			Hide();
		}
		/// <summary>
		/// Only active items are cleared; assigning CurVotableCount then recomputes every button
		/// state.
		/// </summary>
		void OnBtnResetVoteCount(TelteLor.UI.ButtonControl b) {
			foreach(var item in vote_guardian_items) {
				if(item.gameObject.activeSelf == false)
					continue;

				item.Reset();
			}

			CurVotableCount = org_votable_count;
		}

		/// <summary>
		/// Wraps a button with its frame and label so that disabling it also shows it grey.
		/// </summary>
		[System.Serializable]
		public class StateButton {
			public TelteLor.UI.FrameBoard board;
			public TelteLor.UI.TextLabel label;
			
			public TelteLor.UI.ButtonControl btn;
			public bool btn_enable {
				get{ return btn.btn_enable; }
				set {
					// Returns early on an unchanged value, which skips the shader lookups.
					if(btn.btn_enable == value)
						return;

					btn.btn_enable = value;
					if(btn.btn_enable) {
						board.SetShader(Shader.Find("DSCommon/UI/Basic"));
						label.SetColor(Color.white);
					}
					else {
						board.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
						label.SetColor(Color.gray);
					}
				}
			}

			public void SetText(string text) {
				label.SetText(text);
			}

			public void SetCallback(GameObject obj, string callback) {
				btn.SetCallback (obj, callback);
			}
		}

		/// <summary>
		/// Each item's evolution id is repeated once per vote it received. For example, 2 votes on
		/// A and 1 on B send [A, A, B].
		/// </summary>
		IEnumerator OnBtnVote(TelteLor.UI.ButtonControl b) {
			List<int> voted_evolutions = new List<int>();
			UI_OpGuardianVote_Item[] votables = vote_guardian_items;
			foreach(var candidate in votables) {
				for(int i=0; i<candidate.cur_voted_count; i++)
					voted_evolutions.Add(candidate.ref_evolve_id);
			}

			btn_vote.btn_enable = false;
			btn_reset.btn_enable = false;

			var root_node = new TelteLor.MiniJSON.JsonDic();
			// Raising the input layer for the request stops this panel's input until the reply
			// arrives.
			TelteLor.InputModule.LayerUp();
			yield return A.GameServerClient.GetInstance().KR_VoteOverPowerGuardian(voted_evolutions, root_node);
			TelteLor.InputModule.LayerDown();

			if(root_node.GetString("result") == "ok") {
				GarriNex.Popup.UI_Popup.Spawn_CommonConfirm(TelteLor.UI.MultiLangTable.GetString("OPGUARDIAN_VOTE_COMPLETE_NOTIFICATION"));

				// Waits for the confirmation popup to close before refreshing the parent panel and
				// hiding this one.
				while(GarriNex.Popup.UI_Popup.instance.gameObject.activeSelf) {
					yield return 0;
				}

				if(UI_OpGuardian.instance.gameObject.activeSelf) {
					UI_OpGuardian.instance.RefreshVoteCountAndButtonState();
				}

				Hide();
			}
			else {
				// On failure the vote count is queried again, re-read from the sandbox context,
				// and all picks are reset.
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(root_node.GetString("result"));

				// 갱신을 위해서 다시 쿼리 하고..
				root_node.Clear();
				yield return A.GameServerClient.GetInstance().KR_GetVoteableOverPowerGuardianCount(root_node);

				org_votable_count = A.GameServerClient.GetInstance().SandBox_.OverPowerGuardian_Context_.VoteCount;
				OnBtnResetVoteCount(b);
			}
		}
	} // end of UI_OpGuardianVote





	/// <summary>
	/// A candidate slot that counts the votes the player gives it; Awake wires the slot's own
	/// ButtonControl to OnBtnSelected.
	/// </summary>
	public class UI_OpGuardianVote_Item : UI_OpGuardian_Item {
		public TelteLor.UI.ButtonControl btn;
		public TelteLor.UI.TextLabel vote_count;

		[HideInInspector]
		public int cur_voted_count = 0;

		TelteLor.UI.ButtonControl btn_select;
		void Awake(){
			btn_select = gameObject.GetComponent<TelteLor.UI.ButtonControl>();
			btn_select.SetCallback(gameObject, "OnBtnSelected");
		}

		public bool btn_enable {
			get{ return btn.btn_enable; }
			set { 
				btn.btn_enable = value;
				// Items that hold votes stay in color even when disabled, so once all votes are
				// spent only the chosen guardians stay colored.
				if(btn_enable || cur_voted_count > 0) {
					guardian_icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
					guardian_type.SetShader(Shader.Find("DSCommon/UI/Basic"));
					guardian_class.SetShader(Shader.Find("DSCommon/UI/Basic"));
				}
				else {
					guardian_icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					guardian_type.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
					guardian_class.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
				}
			}
		}

		public override void Setup(int evolve_id) {
			base.Setup(evolve_id);

			RefresVotedCount();
		}

		void RefresVotedCount() {
			vote_count.SetText(cur_voted_count.ToString());

			if(cur_voted_count > 0) {
				vote_count.SetColor(Color.green);
			}
			else {
				vote_count.SetColor(Color.gray);
			}
		}

		public void Reset() {
			cur_voted_count = 0;
			RefresVotedCount();
		}

		// Event
		void OnBtnSelected(TelteLor.UI.ButtonControl b) {
			// A tap counts only while votes remain, and spending the vote through the setter
			// updates the panel's buttons.
			if(UI_OpGuardianVote.instance.CurVotableCount > 0) {
				cur_voted_count ++;
				RefresVotedCount();
				UI_OpGuardianVote.instance.CurVotableCount = UI_OpGuardianVote.instance.CurVotableCount - 1;
			}
		}
	} // end of UI_OpGuardianVote_Item




	/// <summary>
	/// Shows the representative guardian of an evolution group as an icon with type and class
	/// frames.
	/// </summary>
	public class UI_OpGuardian_Item : MonoBehaviour {
		public const int evovle_rep_guardian_grade = 6; // 대표 가디언으로 보여질 UI item 중 최고 등급
		public Collider col;
		public TelteLor.UI.MeshSprite guardian_icon;
		public TelteLor.UI.MeshSprite guardian_type;
		public TelteLor.UI.MeshSprite guardian_class;

		[HideInInspector]
		public int ref_evolve_id;
		[HideInInspector]
		public A.GuardianTableModel.GuardianRow ref_rep_guardian;

		/// <summary>
		/// Stores the group id first, then deactivates the item if the group has no guardian of the
		/// representative grade.
		/// </summary>
		public virtual void Setup(int evolve_group_id) {
			ref_evolve_id = evolve_group_id;
			ref_rep_guardian = A.GuardianTableModel.GetInstance().GetGuardianByEvolutionGroup(ref_evolve_id, evovle_rep_guardian_grade);

			if(ref_rep_guardian == null) {
				gameObject.SetActive(false);
				return;
			}
			guardian_icon.SetTexture (ref_rep_guardian.icon_asset, TelteLor.Scene.AssetType.Resources);
			guardian_type.SetTexture(A.Guardian.GetTypeFramePath((int)ref_rep_guardian.guardian_group), TelteLor.Scene.AssetType.Resources);
			guardian_class.SetTexture(A.Guardian.GetClassFramePath((int)ref_rep_guardian.guardian_class), TelteLor.Scene.AssetType.Resources);
		}
	} // end of UI_OpGuardian_Item

}
