/*
 * Drives the PvP lobby popup. A singleton panel is spawned from a prefab on first access, fetches
 * the player's arena record from the game server, and fills the score, rank, win/loss, streak,
 * reward badge and first-attack labels. Tabs switch between the ranking and revenge sub-panels.
 * Show opens the panel and starts the fetch, and a successful fetch arms next_update_time. Update
 * then watches the server's reset time and fetches again once it passes. Show raises an input
 * layer that Hide lowers, and each server request raises and lowers its own, so these calls must
 * stay paired.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{

	public partial class UI_PvP : TelteLor.UI.PopupPanel 
	{
		static UI_PvP _instance;
		public static UI_PvP instance
		{
			get
			{
				// The instance is created on first read from the "ui/UI_PvP" resource. If the
				// prefab has no UI_PvP component, _instance stays null and the next read
				// instantiates the prefab again.
				if( _instance == null )
				{
					GameObject o = (GameObject)GameObject.Instantiate( Resources.Load( "ui/UI_PvP", typeof( GameObject ) ) );
					_instance = o.GetComponent<UI_PvP>();
					if(_instance != null)
					{
						MainUI_AttachData.AttachToCamera( _instance );
						o.SetActive( true );
						// SendMessage can reach the private InitSingleton. That method deactivates
						// the object, so the panel stays hidden until Show is called.
						_instance.SendMessage("InitSingleton");	
						// The ready screen, a child of the lobby's view, sets its instance there too.
						_instance.ready.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		// 대전 화면에서 시작한 다시보기인가
		public static bool ReplayInPvp;

		/// <summary>
		/// Unlike the instance property, this never spawns the panel; it reports false until
		/// something has created it.
		/// </summary>
		public static bool IsVisible()
		{
			if( _instance == null )
				return false;

			return _instance.gameObject.activeSelf;
		}

		public MeshSprite back_image;
		
		public ButtonControl btn_close;
		public ButtonControl btn_reward_info;
		public ButtonControl btn_reward;
		public ButtonControl btn_back;
		public ButtonControl btn_start_battle;
		public ButtonControl btn_first_attack;

		public UI_PvP_Ranking root_ranking;
		public Transform tr_first_attack;
		public UI_PvP_Revenge root_revenge;

		public TextLabel txt_score;
		public TextLabel txt_top_rate;
		public TextLabel txt_win;
		public TextLabel txt_rank;

		public TextLabel txt_my_name;

		public PictureControl icon_my_picture;
		public MeshSprite icon_my_char;

		public FrameBoard frame_first_attack;

		public Transform set_info;
		public UI_Challenge_DeckInfo deck_info;

		public TextLabel reward_count;

		public TextLabel txt_energy;

		public TextLabel txt_first_attack_cost;

		public TextLabel txt_straight_victories;

		public UI_Stage_Tab[] tabs;


		public Transform loading;
		/// <summary>
		/// Starts at -1 so the first SetTab call never hits the same-index early return.
		/// </summary>
		private int selected_tab_index = -1;
		
		private UI_Select_Skill_Item down_skill_slot;
		private UI_Select_Skill_Item cur_skill_slot;

		/// <summary>
		/// Callbacks are bound by method name strings, so renaming OnBtnBack, OnBtnStartBattle,
		/// OnBtnFirstAttack, OnBtnRewardInfo, OnBtnReward or OnTab breaks the binding without a
		/// compile error.
		/// </summary>
		private void InitSingleton()
		{
			gameObject.SetActive( false );
			root_ranking.gameObject.SetActive( false );
			root_revenge.gameObject.SetActive( false );			

			btn_back.SetCallback( gameObject, "OnBtnBack" );
			btn_start_battle.SetCallback( gameObject, "OnBtnStartBattle" );
			btn_first_attack.SetCallback( gameObject, "OnBtnFirstAttack" );

			btn_reward_info.SetCallback( gameObject, "OnBtnRewardInfo" );
			btn_reward.SetCallback( gameObject, "OnBtnReward" );

			foreach( UI_Stage_Tab t in tabs ) {	t.SetCallback( gameObject, "OnTab" ); }
	
			deck_info.Init();
		}

		/// <summary>
		/// pvp의 정보를 서버로부터 받아 업데이트한다.
		/// </summary>
		/// <returns>The my pvp info.</returns>
		public IEnumerator SetMyPvpInfo()
		{
			// Input stays blocked while the server request is pending. On a failed result the
			// loading overlay is hidden, the error is shown and the expiry timer is re-armed when
			// an earlier answer gave the reset time.
			TelteLor.InputModule.LayerUp();

			TelteLor.MiniJSON.JsonDic jd = new TelteLor.MiniJSON.JsonDic();
			yield return DS.GameServer.GetInstance().d_pvp_info( jd );

			TelteLor.InputModule.LayerDown();

			if( jd.GetString( "result" ) != "ok" )
			{
				loading.gameObject.SetActive( false );
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError( jd.GetString( "result" ) );
				if( DS.GameServer.GetInstance().GetMyInfo().GetArena().next_rest_time != null )
					next_update_time = Time.time + 1f;
			}
			else
			{
				// The arena values are read from the player info the request just updated, not
				// from jd.
				long score = (int)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_point;
				int rank = (int)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_rank;
				double toprate = (double)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_topper;
				int win = (int)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_win;
				int lose = (int)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_lose;
				int successive_score = (int)DS.GameServer.GetInstance().GetMyInfo().GetArena().ppi_successive_score;

				// A score of zero is shown as unranked: dashes replace the rank, top rate and
				// win/loss, and the rank label gets the smallest scale.
				if( score == 0 )
				{
					txt_rank.SetText( "-" );
					txt_top_rate.SetText( MultiLangTable.GetString( "CHALLENGE_REWARD_REWARD_TOPRATE_1", " - " ) );
					txt_rank.transform.localScale = root_ranking.rank_size[ 0 ];
					txt_win.SetText( MultiLangTable.GetString( "PVP_WIN_LOSE", "-", "-" ) );
				}
				else
				{
					txt_rank.SetText( rank.ToString("N0") );
					txt_top_rate.SetText( MultiLangTable.GetString( "CHALLENGE_REWARD_REWARD_TOPRATE_1", toprate.ToString("F2") ) );
					txt_win.SetText( MultiLangTable.GetString( "PVP_WIN_LOSE", win.ToString("N0"), lose.ToString("N0") ) );
				
					// The label shrinks as the number grows: rank 123456 uses rank_size[2], rank
					// 5000 uses rank_size[1], and rank 999 uses rank_size[0].
					if( rank > 99999 )
					{
						txt_rank.transform.localScale = root_ranking.rank_size[ 2 ];
					}
					else if( rank > 999 )
					{
						txt_rank.transform.localScale = root_ranking.rank_size[ 1 ];
					}
					else
					{
						txt_rank.transform.localScale = root_ranking.rank_size[ 0 ];
					}
				}

				txt_score.SetText( score.ToString("N0") );
				
				if( successive_score == 0 )
				{
					txt_straight_victories.gameObject.SetActive( false );
				}
				else
				{
					txt_straight_victories.gameObject.SetActive( true );
					txt_straight_victories.SetText( MultiLangTable.GetString( "PVP_SUCCESSIVE_SCORE", successive_score.ToString() ) );
				}

				//my icon
				if( SNS.SNSLocalUser.IsValid() == false )
				{
					txt_my_name.SetTextBlocks( TextLabel.MakeTextBlocks( A.GameServerClient.GetInstance().GetSession().nickname, true ) );
					txt_my_name.MakeLetters();
					txt_my_name.SetTextEllipsis();

					// GetLv1CharId is 1-based, so id 1 maps to tex_char[0].
					icon_my_char.SetTexture( root_ranking.tex_char[ MainControl.instance.GetCharModel().char_data.GetLv1CharId() - 1 ] );
				}
				else
				{
					txt_my_name.SetTextBlocks( TextLabel.MakeTextBlocks( SNS.SNSLocalUser.GetNickname(), true ) );
					txt_my_name.MakeLetters();
					txt_my_name.SetTextEllipsis();
					icon_my_picture.Setup( SNS.SNSLocalUser.GetProfileImageUrl(), SNS.SNSLocalUser.GetProfileImageFilePath() );
				}
				
				CheckPvPReward();

				RefreshFirstAttackState();

				loading.gameObject.SetActive( false );
				// Arming the timer here hands control to Update, which starts comparing against
				// the reset time one second from now.
				next_update_time = Time.time + 1f;
			}
		}

		/// <summary>
		/// Returns the Coroutine so callers can yield until the refresh finishes; SetMyPvpInfo
		/// hides the loading overlay on both success and failure.
		/// </summary>
		public Coroutine RefreshPvpInfo()
		{
			loading.gameObject.SetActive( true );
			return StartCoroutine( SetMyPvpInfo() );
		}

		/// <summary>
		/// Zero means polling is off. Show clears it, and each refresh sets it to one second ahead.
		/// </summary>
		private float next_update_time = 0;
		public override void Update()
		{
			base.Update();
			// Server time is UtcNow shifted by the server timezone difference. For example, with
			// next_rest_time at 12:00:00 and a server-adjusted now of 12:00:01, left is -1 s, so
			// polling stops and one refresh starts. While left is positive, the check repeats
			// every frame.
			if( next_update_time != 0 && next_update_time < Time.time )
			{
				DS.UserArenaInfo uai = DS.GameServer.GetInstance().GetMyInfo().GetArena();
				DateTime expire_time = DateTime.UtcNow.AddSeconds( DS.GameServer.GetInstance().GetMyInfo().GetDiffTimezone().TotalSeconds );
				TimeSpan left = DateTime.Parse( uai.next_rest_time ) - expire_time;
				if( left.TotalSeconds < 0 )
				{
					next_update_time = 0;
					RefreshPvpInfo();
				}
			}
		}

		public void Show()
		{
			BgManager.HideMainHud_Bottom();
			UI_Chat.instance.SetScenePos();
			UI_Chat.instance.ShowLineGroup(true);

			// Shows the match cost and the first-attack cost straight from game config each time
			// the panel opens.
			txt_energy.SetText( DS.GameConfig.GetInstance().get_exist( "pvp_rp_to_match" ).ToString() );

			txt_first_attack_cost.SetText( DS.GameConfig.GetInstance().get_exist( "pvp_gold_to_change_attack_first" ).ToString() );

			//Show Set Info Window
			ShowSetInfo();

			gameObject.SetActive( true );

			TelteLor.InputModule.LayerUp();
			TelteLor.UI.BaseControl.SetInputLayer( transform, TelteLor.InputModule.layer );

			// Clearing the timer before the new fetch stops Update from reacting to a reset time
			// left over from an earlier visit.
			next_update_time = 0;
			StartCoroutine( SetMyPvpInfo() );

			//Show Ranking
			SetTab( 0, true, true );

			FadeIn();

			btn_start_battle.btn_enable = true;

			// OnBtnBack sets this process tip back to nothing.
			DS.GameServer.GetInstance().GetMyInfo().SetProcessTip( UIProcessTip.open_pvp );
		}

		/// <summary>
		/// Returns at most two records. The first is a rank reward, or a top-rate reward when none
		/// matches. The second is a join-count reward. The list is empty when nothing matches.
		/// </summary>
		public List<RefPvpReward.RefPvpReward_Record> GetMyRewardList()
		{
			List<RefPvpReward.RefPvpReward_Record> reward_list = new List<RefPvpReward.RefPvpReward_Record>();

			DS.UserArenaInfo uai = DS.GameServer.GetInstance().GetMyInfo().GetArena();
			RefPvpReward.RefPvpReward_Record[] recordCollection;

			recordCollection = RefPvpReward.GetInstance().GetRewardList( RefPvpReward.RankType.Rank );
			// Takes the first rank record whose rank_max covers the player's ranking, which
			// assumes records are in ascending rank order. A ranking of zero or less skips rank
			// rewards entirely.
			for(int i = 0; i < recordCollection.Length; i++)
			{
				if( uai.ranking > 0 )
				{
					if( recordCollection[i].rank_max >= uai.ranking )
					{
						reward_list.Add( recordCollection[i] );
						break;
					}
				}
			}

			if( reward_list.Count == 0 )
			{
				recordCollection = RefPvpReward.GetInstance().GetRewardList( RefPvpReward.RankType.Toprate );
				for(int i = 0; i < recordCollection.Length; i++)
				{
					if( recordCollection[i].rank_max >= uai.toprate )
					{
						reward_list.Add( recordCollection[i] );
						break;
					}
				}
			}

			recordCollection = RefPvpReward.GetInstance().GetRewardList( RefPvpReward.RankType.JoinCount );
			// Scans backwards and takes the first record whose rank_min the battle count reaches.
			// For example, with rank_min values 1, 10 and 30 and 25 battles, the 10 record is
			// chosen. Zero battles yields no join-count reward.
			for(int i = recordCollection.Length-1; i >= 0; i--)
			{
				if( uai.battle_count > 0 )
				{
					if( uai.battle_count >= recordCollection[i].rank_min )
					{
						reward_list.Add( recordCollection[i] );
						break;
					}
				}
			}

			return reward_list;
		}

		private void CheckPvPReward()
		{			
			// A reward flag of 1 shows a badge counting the reward records from GetMyRewardList;
			// any other value hides it.
			if( DS.GameServer.GetInstance().GetMyInfo().GetArena().reward == 1 )
			{
				reward_count.gameObject.SetActive( true );

				List<RefPvpReward.RefPvpReward_Record> reward_list = GetMyRewardList();
				int count = reward_list.Count;
				reward_count.SetText( count.ToString() );
			}
			else
			{
				reward_count.gameObject.SetActive( false );
			}
		}

		public void Hide()
		{
			// Lowers the input layer that Show raised; the object is deactivated only when the
			// fade-out finishes, in OnFadeEnd.
			TelteLor.InputModule.LayerDown();
			FadeOut();			
		}

		private void OnFadeEnd( bool is_fade_out )
		{
			if( is_fade_out )
			{
				gameObject.SetActive( false );

				return;
			}
			else
			{
				// SetTab's switch only changes panels for indices 0 and 1; other indices just
				// update tab highlighting and selected_tab_index.
				SetTab( 4, true, true );
			}
		}

		private void OnTab( UI_Stage_Tab t )
		{
			SetTab( t.tab_index, true, false );
		}

		private void SetTab( int index, bool is_pvp_tab, bool force_load )
		{
			// Reselecting the current tab does nothing unless force_load is set, which Show and
			// OnFadeEnd use to rebuild the sub-panel.
			if( selected_tab_index == index )
			{
				if( force_load == false )
				return;
			}

			selected_tab_index = index;

			for( int i = 0; i < tabs.Length; i++ )
			{
				if( i == index )
				{
					tabs[ i ].SetSelect( true );
					// The selected tab gets render queue offset 2 and every other tab gets 0.
					tabs[ i ].frame_board.render_queue_offset = 2;
				}
				else
				{
					tabs[ i ].SetSelect( false );
					tabs[ i ].frame_board.render_queue_offset = 0;
				}
			}

			switch( index )
			{
			case 0:
				root_revenge.gameObject.SetActive( false );
				root_ranking.gameObject.SetActive( true );

				root_ranking.Setup();
				
				break;
			case 1:
				root_ranking.gameObject.SetActive( false );
				root_revenge.gameObject.SetActive( true );

				root_revenge.Setup();

				break;
			}
		}

		private void OnBtnTab( UI_Stage_Tab t )
		{
			SetTab( t.tab_index, true, false );
		}

		private void OnBtnRewardInfo( ButtonControl b )
		{
			UI_Challenge_Reward_Info.instance.Show( UI_Challenge_Reward_Info.RewardType.PvP );
		}

		private void OnBtnReward( ButtonControl b )
		{
			UI_Challenge_Reward.instance.Show( UI_Challenge_Reward.RewardType.PvP );
		}


		/// <summary>
		/// Swaps the set-info area for the deck viewer of the given account; ShowSetInfo reverses
		/// this.
		/// </summary>
		public void ShowDeckInfo( string account_id, string account_type, int pc_uid )
		{
			set_info.gameObject.SetActive( false );

			deck_info.Show( account_id, account_type, pc_uid, UI_Challenge_DeckInfo.ShowType.PvP );
		}

		public void ShowSetInfo()
		{
			deck_info.root_guardian_info.gameObject.SetActive( false );
			deck_info.Hide();

			set_info.gameObject.SetActive( true );
		}

		/// <summary>
		/// Undoes the HUD and process-tip changes that Show made, then plays the main BGM and the
		/// swipe transition back to the main scene.
		/// </summary>
		public void OnBtnBack()
		{
			DS.GameServer.GetInstance().GetMyInfo().SetProcessTip( UIProcessTip.nothing );
			
			Hide();

			BgManager.ShowMainHud();
			MainControl.instance.PlayMainBGM();

			BgManager.instance.Start_Transition( BgManager.Step.Swipe );
		}

		/// <summary>
		/// Written as a coroutine so it fits the button callback binding. It only hands off to deck
		/// selection with the PVP protocol and empty account fields.
		/// </summary>
		public IEnumerator OnBtnStartBattle()
		{
			UI_Stage_Deck_Select.instance.ShowPvpBattle( DS.NetworkProtocol.PVP, string.Empty, string.Empty );

			yield break;
		}

		public IEnumerator OnBtnFirstAttack( ButtonControl b)
		{
			double cost = DS.GameConfig.GetInstance().get_exist( "pvp_gold_to_change_attack_first" );
			// The config cost is compared against GetBalanceCash. When it is short, a
			// not-enough-money popup opens at the gold shop category and no request is sent.
			if(cost > DS.GameServer.GetInstance().GetMyInfo().GetBalanceCash())
			{
				GarriNex.Popup.UI_Popup.Spawn_NotEnoughMoney( MultiLangTable.GetString( "POPUP_GOLD_SHORT_SHOP_DESCRIPTION" ), UI_PremiumShop.Category_Type.Gold );
			}
			else
			{
				TelteLor.InputModule.LayerUp();

				TelteLor.MiniJSON.JsonDic jd = new TelteLor.MiniJSON.JsonDic();
				yield return DS.GameServer.GetInstance().d_pvp_change_first_attack( jd );

				// A failed result changes nothing on screen, but the input layer is still released
				// below.
				if( jd.GetString( "result" ) != "ok" ) 
				{		
				}
				else 
				{
					RefreshFirstAttackState();
				}

				TelteLor.InputModule.LayerDown();
			}
		}

		public void RefreshFirstAttackState()
		{
			// A value of 1 means the first attack was already changed: the button is hidden and
			// the marker is shown instead.
			if( DS.GameServer.GetInstance().GetMyInfo().GetArena().first_attack_change == 1 )
			{
				btn_first_attack.gameObject.SetActive( false );
				tr_first_attack.gameObject.SetActive(  true);
			}
			else
			{
				btn_first_attack.gameObject.SetActive( true );
				tr_first_attack.gameObject.SetActive( false );
			}
		}

		public void OnSameSlotSelClicked()
		{
		}
	}
}
