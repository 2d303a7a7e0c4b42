/*
 * Shows the defeat popup after a field battle, offers replay, exit and how-to-strong suggestions,
 * and works out the energy a replay costs. Show hides the other battle panels and the button row,
 * then runs the UI_HowToStrong setup coroutine, which calls EndHowtoStrongSetup by name to reveal
 * the buttons once its slots are filled. After that, Update calls RefreshEnergy whenever the
 * account character's revision differs from the stored one. Show stores -1 there, so the first
 * frame after loading always refreshes. send_deal_msg keeps the replay and how-to-strong paths
 * from sending their end-of-battle calls a second time within one Show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.Audio;
using TelteLor.MiniJSON;
using GarriNex;
using GarriNex.Popup;
using GarriNex.MainUI;
using GarriNex.SandBox;
using GClass163 = A.GameServerClient;
using GClass140 = GarriNex.EventScheduleInfo;
using GClass148 = GarriNex.EventManager;
using GClass41 = A.PlayerCharacter;
using GEnum0 = A.OfflineGameMode;

namespace GarriNex.Field {
	public class UI_DeadV2 : PopupPanel {
		public UI_HowToStrong how_to_strong;
		public Transform pivot_btns;
		public ButtonControl btn_replay;
		public ButtonControl btn_exit;
		public TextLabel txt_btn_exit;
		public TextLabel energy_count;
		public TextLabel desc;
		public AudioClip audio_lose;

		int char_revision = 0;
		bool send_deal_msg = false;

		/// <summary>
		/// Built lazily from the "field/UI_DeadV2" resource. Camera attachment and InitSingleton
		/// run only when the prefab carries this component; otherwise null is returned and the next
		/// access instantiates again.
		/// </summary>
		static UI_DeadV2 _instance = null;
		public static UI_DeadV2 instance {
			get {
				if (_instance == null) {
					GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("field/UI_DeadV2", typeof(GameObject)));
					target.name = "UI_DeadV2";
					_instance = target.GetComponent<UI_DeadV2>();
					
					if (_instance != null) {
						FieldUI_AttachData.AttachToCamera( _instance );
						_instance.InitSingleton();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// The panel starts inactive. The button callbacks are bound by method name, so renaming
		/// OnBtnReplay or OnBtnExit silently breaks them.
		/// </summary>
		void InitSingleton() {
			_instance = this;
			gameObject.SetActive(false);
			btn_replay.SetCallback(gameObject, "OnBtnReplay");
            btn_exit.SetCallback(gameObject, "OnBtnExit");
        }
		
		/// <summary>
		/// Clearing the static field makes the next instance access build a fresh copy instead of
		/// returning a destroyed object.
		/// </summary>
		void OnDestroy() {
            _instance = null;
        }

		/// <summary>
		/// Invoked by name from UI_HowToStrong.Setup after its slots are filled, so the buttons
		/// stay hidden while suggestions load.
		/// </summary>
		void EndHowtoStrongSetup() {
			pivot_btns.gameObject.SetActive(true);
		}

		/// <summary>
		/// Resetting send_deal_msg lets each new defeat send its end-of-battle call again.
		/// </summary>
		public void Show() {
			send_deal_msg = false;

			UI_SelectSkill.instance.Hide();
			UI_QuestProcess.instance.Hide(false);
			UI_SelectBattleEnv.instance.Hide();

			// PrepareSetup runs before activation so the first visible frame already shows the
			// loading state with the slots hidden.
			how_to_strong.PrepareSetup();
			pivot_btns.gameObject.SetActive(false);
			gameObject.SetActive(true);

			FadeIn();

			desc.SetText( string.Format(MultiLangTable.GetString("BATTLE_DEAD_DESC"), FieldControl.instance.GetMainPC().char_data.String_2 ) );

			// Started on the GClass163_0 object rather than this panel, so deactivating this panel
			// does not stop the coroutine.
			GClass163.GClass163_0.StartCoroutine( how_to_strong.Setup(gameObject, "EndHowtoStrongSetup", "OnBtnHowToStrong") );
			
			// In raid mode, replay depends on the raid schedule. RefreshEnergy skips any button
			// that is hidden here, and for a visible one it can still hide it when the map's
			// play_energy is zero.
			if (FieldControl.instance.GetBattleMode() == GEnum0.Raid) {
				btn_replay.gameObject.SetActive( CheckCanRaidReplay() );
			}
			else {
				btn_replay.gameObject.SetActive(true);
			}

			if( FieldControl.instance.IsCoOpBattle() )
				txt_btn_exit.SetText( MultiLangTable.GetString("BATTLE_DEAD_TOWN") );
			else
				txt_btn_exit.SetText( MultiLangTable.GetString("BATTLE_REWARD_MAP") );
			SoundEffectModule.Play(audio_lose);

			// No real revision equals -1, so Update is forced into one RefreshEnergy once loading
			// ends.
			char_revision = -1;
		}

		/// <summary>
		/// Raises the input layer and moves this panel's controls onto it, so taps reach the popup
		/// rather than what lies beneath. Each FadeIn must be matched by one FadeOut to keep the
		/// layer count balanced.
		/// </summary>
		public override void FadeIn() {

			InputModule.LayerUp();

			if (UI_Chat.instance != null) {
				UI_Chat.instance.OnBtnMinus(null);
				UI_Chat.instance.SetCurrentInputLayerDown();
			}

			BaseControl.SetInputLayer(transform, InputModule.layer);
			base.FadeIn();			
		}

		public override void FadeOut() {
			InputModule.LayerDown();
			if (UI_Chat.instance != null) {
				UI_Chat.instance.OnBtnMinus(null);
				UI_Chat.instance.SetCurrentInputLayerDown();
			}
			base.FadeOut();
		}

		/// <summary>
		/// Looks up event schedule entries with method_6(511) and returns the first whose
		/// gclass146_0.int_1 equals map_type. It returns null when the "event_reduce_energy" patch
		/// is off or nothing matches.
		/// </summary>
		GClass140 FindEnergyInfo( int map_type ) {
			GClass140[] ieebol = GClass148.smethod_0().method_6( 511 );
			if( VersionConfig.IsPatchApplied ("event_reduce_energy")) {
				foreach( var shop_item in ieebol ) {
					if(  shop_item.gclass146_0.int_1 == map_type ){
						return shop_item;
	                }
	            }
	        }

	        return null;
        }
		/// <summary>
		/// The discount computed by RefreshEnergy. OnBtnReplay reuses it, so the displayed cost and
		/// the pre-check agree.
		/// </summary>
		int reduce_enenerge_count = 0;

		/// <summary>
		/// Returns at once when replay is hidden, so a raid closed in Show stays hidden.
		/// </summary>
		public void RefreshEnergy() {
			if( btn_replay.gameObject.activeSelf == false ) return;

			reduce_enenerge_count = 0;
			var RefMap = FieldControl.instance.GetRefMap();
			if( RefMap != null ){
				if( VersionConfig.IsPatchApplied ("event_reduce_energy")) {
					GClass140 energy_shop_item_info = null;
					// Map types 2 and 3 share one lookup: an entry for 2 is tried first, then one
					// for 3.
					if(RefMap.map_type == 2 || RefMap.map_type == 3 ){
						energy_shop_item_info = FindEnergyInfo( 2 );
						if( energy_shop_item_info == null ){
							energy_shop_item_info = FindEnergyInfo( 3 );
						}
					}
					else {
						energy_shop_item_info = FindEnergyInfo( RefMap.map_type );
					}
	
					// The entry applies only when method_1 returns true. A positive int_2 is taken
					// as a percentage of play_energy, floored but at least 1: int_2 = 30 with
					// play_energy 5 gives 150/100 = 1, and with play_energy 10 it gives 3.
					// Otherwise int_3 is used as a flat discount.
					if( energy_shop_item_info != null && energy_shop_item_info.method_1() == true ){
						if( energy_shop_item_info.gclass146_0.int_2 > 0 ){
							if( RefMap.play_energy != 0 )
								reduce_enenerge_count = Math.Max( 1, (energy_shop_item_info.gclass146_0.int_2 * RefMap.play_energy) / 100 );
							else if( RefMap.play_rp != 0 )
								reduce_enenerge_count = 0;
						}
						else {
							reduce_enenerge_count = energy_shop_item_info.gclass146_0.int_3;
						}
                    }
                }

                // A guild buff adds its attr_param1 on top of any event discount, using the same
                // 2-then-3 lookup for those map types.
                if( VersionConfig.IsPatchApplied ("guild_system") ){
					var account_data = GClass163.GClass163_0.method_1();
					Guild guild = account_data.method_38();
					if( guild != null && guild.IsValid() ){
						RefGuildBuff.RefGuildBuff_Record buff_ref = null;

						if(RefMap.map_type == 2 || RefMap.map_type == 3 ){
							buff_ref = guild.GetGuildBuffActiveRef( eGuildBuffType.ReduceEnergyForPlayStage, 2 );
							if( buff_ref == null ){
								buff_ref = guild.GetGuildBuffActiveRef( eGuildBuffType.ReduceEnergyForPlayStage, 3 );
							}
						}
						else{
							buff_ref = guild.GetGuildBuffActiveRef( eGuildBuffType.ReduceEnergyForPlayStage, RefMap.map_type );
						}

						if( buff_ref != null ){
							reduce_enenerge_count += buff_ref.attr_param1;
						}
					}
				}
			}

			// Cost is play_energy minus the discount, never below 2: with play_energy 10, a
			// discount of 3 costs 7 and a discount of 9 costs 2. A short player sees "have/need";
			// otherwise only the cost is shown.
			if( FieldControl.instance.GetRefMap().play_energy > 0 ){
				btn_replay.gameObject.SetActive(true);
				int energy_count_self = GClass163.GClass163_0.method_1().method_49().Int32_12;
				int energy_count_need = Math.Max(2, RefMap.play_energy - reduce_enenerge_count);
				if( energy_count_self < energy_count_need )
					this.energy_count.SetText( string.Format("{0}/{1}", energy_count_self, energy_count_need.ToString()) );
				else
					this.energy_count.SetText( energy_count_need.ToString() );
			}
			else {
				btn_replay.gameObject.SetActive(false);
			}
		}

		public override void Update() {
			base.Update();
			// Refresh waits until the suggestions finish loading, then runs only when the
			// character revision changes, such as after energy is spent or recharged.
			if( how_to_strong.Loading == false && char_revision != GClass163.GClass163_0.method_1().method_49().revision ) {
				RefreshEnergy();
				char_revision = GClass163.GClass163_0.method_1().method_49().revision;
            }
		}

		#region CALLBACK FUNCTION
		public void Hide() {
			FadeOut();
		}

		/// <summary>
		/// Only the end of a fade-out deactivates the panel; the end of a fade-in is ignored.
		/// </summary>
		void OnFadeEnd(bool is_fade_out) {
		    if (is_fade_out) {
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns false when there is no raid schedule or either schedule string is empty.
		/// sec_string_1 is parsed as the opening time. Replay is refused when the state is closed,
		/// or when it is open, the server time is past opening and sec_int_3 is 0.
		/// </summary>
		bool CheckCanRaidReplay() {
			var data = GClass163.GClass163_0.method_1();
			RaidSchedule m = data.method_4();
			if( m == null ) {
				return false;
			}

			if (m.sec_string_0.IsEmpty() == false && m.sec_string_1.IsEmpty() == false) {
				DateTime open = DateTime.Parse(m.sec_string_1);

				if (m.sec_byte_0 == (byte)TelteLor.DynamicData.BattleLogic.enumRaid.STATE_CLOSED ||
					(m.sec_byte_0 == (byte)TelteLor.DynamicData.BattleLogic.enumRaid.STATE_OPEN &&
					 (GClass163.GClass163_0.DateTime_0.CompareTo(open) > 0 && m.sec_int_3 == 0))) {
						return false;
				}
				else {
					return true;
				}
			} else {
				return false;
			}
		}

		/// <summary>
		/// The input layer goes up for the whole request, and every path that ends early lowers it
		/// once before ending.
		/// </summary>
		IEnumerator OnBtnReplay(ButtonControl b) {
			InputModule.LayerUp();

			// FieldControl.method_2 runs only on the first press; later presses skip straight to
			// the checks.
			if( send_deal_msg == false ) {
				send_deal_msg = true;
				yield return StartCoroutine( FieldControl.instance.method_2() );
			}

			// Raid replay re-checks the schedule, because it may have closed since Show. If it is
			// still open, the battle panels are hidden and the raid window opens.
			if(FieldControl.instance.GetBattleMode() == GEnum0.Raid) {
				InputModule.LayerDown();
				if (CheckCanRaidReplay() == false) {
					btn_replay.gameObject.SetActive(false);
					UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("POPUP_RAID_TIME_OVER_AND_FINISHED"));
				}
				else {
					UI_SelectSkill.instance.Hide();
                    UI_SelectBattleEnv.instance.Hide();
                    UI_FieldCondition.instance.Hide();
                    UI_MonsterCondition.instance.Hide();
                    UI_MultiMonsterCondition.instance.Hide();
                    UI_DeadV2.instance.Hide();
					UI_RaidBattle.instance.Show();
				}
				yield break;
			}
			else {
				var data = GClass163.GClass163_0.method_1();
				// When local energy looks short, method_36 asks the server for a charge update.
				// Replay stops only if the result is "ok" or "not yet" and the charged energy is
				// below the map's play_energy; any other result falls through to the inventory
				// check.
				if( data.method_49().Int32_12 < Math.Max(2,FieldControl.instance.GetRefMap().play_energy - reduce_enenerge_count) ) {
					JsonDic p = new JsonDic();
					yield return GClass163.GClass163_0.method_36(p);
                    if( p.GetString("result") == "ok" || p.GetString("result") == "not yet" ) {
                        JsonDic charge_result = p.GetDic("charge_result");
                        int energy = charge_result.GetInt("energy");

                        if( FieldControl.instance.GetRefMap().play_energy > energy ) {
                            InputModule.LayerDown();
                            UI_Popup.Spawn_NotEnoughEnergy();

                            yield break;
                        }
                    }
				}

				GClass41 chardata = FieldControl.instance.GetMainPC().char_data;
				// Starting is refused when the method_2 array from method_37 is longer than
				// Int16_1.
				if (chardata.method_37().method_2().Length > chardata.Int16_1) {
					InputModule.LayerDown();
					UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString("SERR_START_BATTLE_NOT_ENOUGH_INVENTORY"));
					yield break;
				}
				else {
					JsonDic p = new JsonDic();
					yield return GClass163.GClass163_0.method_156(p);
					InputModule.LayerDown();

					if (p.GetString("result") == "ok") {
						// Only an "ok" result ends the battle as a replay; any other result string
						// is shown as the alert text. The popup goes first (its input layer with
						// it): the replay's new field replaces this one, and this popup with it.
						Hide();
						yield return FieldControl.instance.End_EndBattle(FieldControl.EndBattleType.Replay);
					}
	                else {
						UI_Popup.Spawn_CommonAlert(p.GetString("result"));
						yield break;
	                }
				}
            }

			gameObject.SetActive(false);
		}

		/// <summary>
		/// Setting send_deal_msg stops a later how-to-strong press from sending OnEnd_UIDead again.
		/// The back button stays locked while FieldControl handles the end, and the process tip is
		/// cleared so no follow-up screen opens.
		/// </summary>
		void OnBtnExit(ButtonControl b) {
			FadeOut();
			
			send_deal_msg = true;
			AlphaFader.SceneChangeBackButtonLock = true;
			
			FieldControl.instance.SendMessage("OnEnd_UIDead", false);
			if (UI_SelectSkill.instance.gameObject.activeSelf) {
				UI_SelectSkill.instance.Hide();
			}
			GClass163.GClass163_0.method_1().UIProcessTip_0 = UIProcessTip.nothing;
		}

		/// <summary>
		/// Ends the battle like exit, unless an end message was already sent. It then marks the
		/// how-to-strong tip and reserves a move to the slot's dest and param for after the scene
		/// change.
		/// </summary>
		void OnBtnHowToStrong(UI_HowToStrong_Slot.HowToStrongData data) {
			FadeOut();

			if (send_deal_msg == false) {
				send_deal_msg = true;
				AlphaFader.SceneChangeBackButtonLock = true;
				
				FieldControl.instance.SendMessage("OnEnd_UIDead", false);
				if (UI_SelectSkill.instance.gameObject.activeSelf) {
					UI_SelectSkill.instance.Hide();
				}
			}

			GClass163.GClass163_0.method_1().UIProcessTip_0 = UIProcessTip.open_howtostrong;
			UI_AffordanceNotification.instance.SetReservedMove(data.dest, data.param);
		}
		#endregion
    }
}
