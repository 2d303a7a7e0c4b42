/*
 * Drives a popup that either names a new character or renames an existing one, loaded once from
 * Resources and kept as a lazy singleton. Show or ShowForRename picks which action button appears
 * and sets the icon. While the popup is open, Update polls touches so the name can be typed in an
 * editor field or on the touch-screen keyboard, which is mirrored into a label. The OK and rename
 * handlers trim the name, check its length, hide the buttons while the server request runs and
 * restore them on failure. A successful creation then runs the follow-up requests in order and
 * switches to the main game.
 */
using UnityEngine;
using System.Collections;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Net;
using GarriNex.MainUI;
using MAT_Control = GarriNex.ADX_Control;

namespace GarriNex.Popup {
	public class UI_Popup_CreateChar : PopupPanel {
		private static UI_Popup_CreateChar _instance;
		/// <summary>
		/// On first access this instantiates the prefab, attaches it to the camera and runs
		/// InitSingleton, which leaves it inactive. If the prefab lacks this component, _instance
		/// stays null and every later access instantiates the prefab again.
		/// </summary>
		public static UI_Popup_CreateChar instance {
			get {
				if( _instance == null ) {
					GameObject obj = (GameObject)Instantiate( Resources.Load( "ui/UI_Popup_CreateChar", typeof( GameObject ) ) );
					obj.name = "UI_Popup_CreateChar";

					_instance = obj.GetComponent<UI_Popup_CreateChar>();
					if( _instance != null )
					{
						MainUI_AttachData.AttachToCamera( _instance );
						_instance.InitSingleton();
					}
				}
				return _instance;
			}
		}
        
		public ButtonControl btn_ok;
		public ButtonControl btn_rename;
		public ButtonControl btn_cancel;
		public TextLabel pc_name;
		public TextInputControl input_ctrl;
		public MeshSprite char_icon;
		public Texture[] char_texs;
		public Collider col_input;

		/// <summary>
		/// 0 shows the OK (create) button; any other value shows the rename button.
		/// </summary>
		int op_type;
		int char_type;
		/// <summary>
		/// Set only by ShowForRename and never reset by Show; OnBtnRename does nothing while it is
		/// 0.
		/// </summary>
		long item_uid;
		int guardian_ref_id;
		TouchScreenKeyboard keyboard;
		/// <summary>
		/// Keeps the keyboard from reopening on every frame of one press; it is cleared on
		/// touch-up.
		/// </summary>
		bool touch_down;

		/// <summary>
		/// Callbacks are bound by method name strings, so renaming OnBtnOK, OnBtnRename or
		/// OnBtnCancel silently breaks the buttons.
		/// </summary>
		void InitSingleton() {
			_instance = this;
			gameObject.SetActive( false );
			btn_ok.SetCallback( gameObject, "OnBtnOK" );
			btn_rename.SetCallback( gameObject, "OnBtnRename" );
			btn_cancel.SetCallback( gameObject, "OnBtnCancel" );
		}

		/// <summary>
		/// Passes op_type 1 so only the rename button shows, with no guardian id.
		/// </summary>
		public void ShowForRename( long uid, int char_class ) {
			item_uid = uid;
			Show( 1, char_class, "", 0 );
		}

		public void Show( int ot, int type_index,string type_name, int g_id ) {
			touch_down = false;
			op_type = ot;
			if( op_type == 0 ) {
				btn_ok.gameObject.SetActive( true );
				btn_rename.gameObject.SetActive( false );
			}
			else {
				btn_ok.gameObject.SetActive( false );
				btn_rename.gameObject.SetActive( true );
			}
			btn_cancel.gameObject.SetActive( true );

			guardian_ref_id = g_id;

			char_type = type_index;
			// char_type is 1-based: type 1 uses char_texs[0], and 0 or a value past the array
			// length throws here.
			char_icon.SetTexture( char_texs[char_type-1] );

			pc_name.SetText( "" );
			input_ctrl.SetText( "" );
			// Raises the input layer for this popup; Hide lowers it again, so each Show should end
			// in a Hide.
			InputModule.LayerUp();
			TelteLor.UI.BaseControl.SetInputLayer( this.transform, InputModule.layer );
			this.gameObject.SetActive( true );

			// The editor uses the typed input field, while devices show the label that
			// ProcessInput fills from the keyboard.
			if( Application.isEditor ) {
				input_ctrl.gameObject.SetActive( true );
				pc_name.gameObject.SetActive( false );
			}
			else {
				input_ctrl.gameObject.SetActive( false );
				pc_name.gameObject.SetActive( true );				
			}

			FadeIn();

			StartCoroutine( User_Manager.instance.enter_char_naming( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":start" ) ) );
		}
	
		void Hide() {
			InputModule.LayerDown();
			FadeOut();
		}

		/// <summary>
		/// Deactivates the object only after a fade-out finishes, not after a fade-in.
		/// </summary>
		void OnFadeEnd( bool is_fade_out ) {
			if( is_fade_out )
				gameObject.SetActive( false );
		}
		
		IEnumerator OnBtnRename( ButtonControl b ) {
			if( this.item_uid == 0 )
				yield break;

			// Drops the open keyboard so ProcessInput stops copying its text into the label.
			if( keyboard != null ) {
				keyboard.active = false;
				keyboard = null;
			}
			
			string name = "";
			if( Application.isEditor )
				name = this.input_ctrl.GetText();
			else 
				name = this.pc_name.text;
			name = name.Trim();
			if( name == "" ) {
				yield break;
			}
			// Length counts UTF-16 chars after trimming: "A" is rejected, while any 2 to 16 chars
			// go on to the server.
			if( name.Length < 2 || name.Length > 16 ) {
				this.pc_name.SetText( "" );
				UI_Popup.Spawn_CommonAlert( MultiLangTable.GetString( "POPUP_CHAR_NAME_DESCRIPTION" ) );
				yield break;
			}

			// Hiding the buttons during the request keeps it from being sent twice; they return if
			// the result is not "ok".
			btn_rename.gameObject.SetActive( false );
			btn_cancel.gameObject.SetActive( false );
			
			JsonDic dic_result = new JsonDic();
			yield return StartCoroutine( User_Manager.instance.req_name_change( name, this.item_uid, dic_result ) );

			
			if( dic_result.GetString( "result" ) != "ok" ) {
				
				btn_rename.gameObject.SetActive( true );
				btn_cancel.gameObject.SetActive( true );
				
				UI_Popup.Spawn_CommonSendReqError( dic_result.GetString( "result" ) );
				
				yield break;
			}
			else {
				Hide();
				if( UI_Chat.instance != null )
					UI_Chat.instance.ReConnectNow();
			}
		}
		
		IEnumerator OnBtnOK( ButtonControl b ) {
			// Logged before validation, so every press is recorded even when the name is then
			// rejected.
			StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":selected" ) ) );

			if( keyboard != null ) {
				keyboard.active = false;
				keyboard = null;
			}
			
			string name = "";
			if( Application.isEditor )
				name = this.input_ctrl.GetText();
			else 
				name = this.pc_name.text;
			name = name.Trim();
			if( name == "" ) {
			    StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":empty_name" ) ) );
				yield break;
			}
			if( name.Length < 2 || name.Length > 16 ) {
				StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":invalid_length" ) ) );
				this.pc_name.SetText( "" );
				UI_Popup.Spawn_CommonAlert( MultiLangTable.GetString( "POPUP_CHAR_NAME_DESCRIPTION" ) );
				yield break;
			}

			btn_ok.gameObject.SetActive( false );
			btn_cancel.gameObject.SetActive( false );
			
			JsonDic dic_result = new JsonDic();
			yield return StartCoroutine( User_Manager.instance.req_create_pc_guardian( name,(byte)char_type, guardian_ref_id, dic_result ) );
			
			if( dic_result.GetString( "result" ) != "ok" ) {
				
				btn_ok.gameObject.SetActive( true );
				btn_cancel.gameObject.SetActive( true );
				
				UI_Popup.Spawn_CommonSendReqError( dic_result.GetString( "result" ) );
				StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":api:" + dic_result.GetString( "result" ) ) ) );
				yield break;
			}

			StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":finish" ) ) );
			MAT_Control.instance.WriteEvent_HeroSelect();
			GA_GarriNexEvent.WriteEvent_Hero( (byte)char_type );

			// dic_result is reused for each request and cleared first so keys from the previous
			// response don't linger.
			dic_result.Clear();
			yield return StartCoroutine( User_Manager.instance.req_LoadCharacterData( dic_result ) );

			if( dic_result.GetString("result") == "ok") {
				//해당출석보상 획득 갯수리셋... 1부터...
				StartCoroutine( User_Manager.instance.SetLocalAttend("create"));

				//유저 환경설정 서버에업로드
				JsonDic pp = new JsonDic();
				// Default settings, each set to 1, are serialized to a string and sent;
				// dic_result2 is not checked afterwards.
				pp.Add("bgm",1);
				pp.Add("sfx",1);
				pp.Add("kakao",1);
				pp.Add("completion",1);

				JsonDic dic_result2 = new JsonDic();
				yield return StartCoroutine(NetControl.instance.req_ReqMyInfo(pp.ConvertToString(), dic_result2));

				// When offline, the reward, price and user-info steps are skipped and the flow
				// goes straight to hiding and Start_Main.
				if (!User_Manager.instance.is_offline)
				{
					//출석카운트 ui 동기화후
					StartCoroutine(User_Manager.instance.bind_Sync_AttendCountUI("create"));

					//웰컴 호출
					dic_result.Clear();
					yield return StartCoroutine(NetControl.instance.req_ReqWelcomePackageReward(dic_result));

					//출석 리퀘
					dic_result.Clear();
					yield return StartCoroutine(NetControl.instance.req_ReqDailyAttendanceReward(dic_result));

					dic_result.Clear();
					yield return StartCoroutine(NetControl.instance.req_ReqDailyEventAttendanceReward(dic_result));


					// Price info and set_user_info run only outside the editor.
					if (!UnityEngine.Application.isEditor)
					{
						yield return StartCoroutine(UI_PremiumShop.instance.Check_n_Update_RENRELIA_PriceInfo());


						if (AppControl.instance != null)
						{
							SetUserInfoPayload data = User_Manager.instance.my_ReqUserProfile.Create_SetUserInfoPayload();
							AppControl.instance.set_user_info(data);
						}
					}

					
				}

				// Both this popup and UI_CreateChar are hidden before the main game starts with
				// the tutorial hint.
				Hide();
				UI_CreateChar.instance.Hide();
				
				//switch to main game
				MainControl.instance.Start_Main( SceneChangeHint.Tutorial_Start );

				yield break;
			}
			// Reached only when the character-data load fails after creation succeeded; pressing
			// OK again runs the sequence from the create request.
			btn_ok.gameObject.SetActive( true );
			btn_cancel.gameObject.SetActive( true );
			UI_Popup.Spawn_CommonSendReqError( dic_result.GetString( "result" ) );
			StartCoroutine( User_Manager.instance.enter_char_naming_finish( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:" + char_type.ToString() + ":LoadCharacterData:" + dic_result.GetString( "result" ) ) ) );
		}
		
		void OnBtnCancel( ButtonControl b ) {
			if( keyboard != null ) {
				keyboard.active = false;
				keyboard = null;
			}
			
			Hide();
			StartCoroutine( User_Manager.instance.enter_char_naming_cancel( MainControl.instance.ks, LogFormat.Build().UI( "CreateChar:cancel" ) ) );
		}
		
		public override void Update() {
			base.Update();

			ProcessInput();
		}

		void ProcessInput() {
			if( touch_down == false ) {
				TouchData td = InputModule.SingleTouchDown();
				if( td != null ) {
					// Only a touch landing on col_input starts name entry.
					Collider col = InputModule.HitCollider( td.pos );
					if( col == col_input ) {

						if( Application.isEditor ) {
							input_ctrl.SetText( input_ctrl.GetText() );
						}
						else {
							string text = pc_name.text.Trim();
							pc_name.SetText( text );
							// The keyboard opens prefilled with the trimmed label text.
							keyboard = TouchScreenKeyboard.Open( text );
						}						
						touch_down = true;
					}
				}
			}

			if( touch_down ) {
				TouchData td = InputModule.SingleTouchUp();
				if( td != null )
					touch_down = false;
			}

			// The keyboard is polled every frame. Cancel drops it and leaves the last mirrored
			// text. While typing and after done, its text is copied on each frame, cut to 17
			// chars: 20 typed chars become the first 17, which the 16-char check then rejects.
			if( keyboard != null ) {
				if( keyboard.wasCanceled ) {
					keyboard = null;
				}
				else if( keyboard.done ) {
					string s = keyboard.text;
					
					if (s.Length > 17)
					{
						s = s.Substring(0, 17);
					}
					
					pc_name.SetText( s );
				}
				else {
					string s = keyboard.text;

					if (s.Length > 17)
					{
						s = s.Substring(0, 17);
					}

					pc_name.SetText( s );
				}
			}		
		}
	}
}
