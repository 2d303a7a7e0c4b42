/*
 * Shows one daily quest as a scroll-board row, or a summary row for the whole daily set, with its
 * reward, completion check and Claim and Go now buttons. Setup stores the quest, and Update
 * compares the quest's revision with the last value seen, calling RefreshInfo when they differ.
 * SetDailyQuestAllComplete clears the stored quest, counts finished quests from the user quest
 * data and draws the set-wide reward. OnBtnClaim requests the reward as a coroutine and opens the
 * reward popup, while OnBtnGoNow moves the view to where the quest is played, guarded by a flag
 * that InitBtnState resets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GarriNex.Field;
using GarriNex.SandBox;
using GarriNex.Popup;
using TelteLor.UI;
using TelteLor;

namespace GarriNex.MainUI
{
	public class UI_DailyQuest_Item : ScrollBoardItem 
	{
		public  TextLabel txt_mission;
		public  TextLabel txt_count;
		public  FrameBoard board;
		public TextLabel txt_reward;
		public  MeshSprite ms_check;
		public ButtonControl btn_claim;
		public ButtonControl btn_go_now;
		public   UI_Booties_Item reward_slot;
		/// <summary>
		/// Null puts the row in summary mode, and Update then skips the revision check.
		/// </summary>
		SubTrainQuest sub_train_quest = null;

		/// <summary>
		/// Set by the first Go now tap so that later taps return at once until InitBtnState clears
		/// it.
		/// </summary>
		bool touched_btn  = false;
		public override void Start()
		{
			// The handlers are passed by name as strings, so renaming OnBtnClaim or OnBtnGoNow
			// would leave the buttons unbound.
			btn_claim.SetCallback(this.gameObject, "OnBtnClaim");
			btn_go_now.SetCallback(this.gameObject, "OnBtnGoNow");
		}
		
		/// <summary>
		/// Starts at -1 so the first Update after Setup redraws, unless the quest's revision is
		/// itself -1.
		/// </summary>
		int sub_train_revision = -1;

        public override void Update()
        {
            base.Update();

            if (sub_train_quest != null)
            {
                if (sub_train_revision != sub_train_quest.revision)
                {
                    sub_train_revision = sub_train_quest.revision;
                    RefreshInfo();
                }
            }
        }

		/// <summary>
		/// Fills the reward slot by pay type; for items the value is the count and the ref id picks
		/// the item, and an unlisted type leaves the slot as it was.
		/// </summary>
		void SetRewardType( int reward_type, int reward_value, int reward_ref_id )
		{
			switch (reward_type)
			{
			case (int)PayType.Cash:
				reward_slot.SetupRuby (reward_value);
				break;
			case (int)PayType.Coin:
				reward_slot.SetupCoin (reward_value);
				break;
            case (int)PayType.FriendshipPoint:
                reward_slot.SetupFriendshipPoint(reward_value);
                break;
			
            case (int)PayType.PremiumPoint:
                reward_slot.SetupPremiumPoint(reward_value);
                break;
			case (int)PayType.Item:
				A.GameItem itemInfo = new A.GameItem ();
				itemInfo.SetRefIdAndCount(reward_ref_id, reward_value);
				reward_slot.Setup(itemInfo);
				break;
			}
		}
		public void RefreshInfo()
		{
			// Completion means current reaches or passes goal, so 5/5 and 6/5 both show the check;
			// Claim appears only while recieved_reward is not 1.
			if( sub_train_quest.current_count >= sub_train_quest.goal_count )
			{
				ms_check.gameObject.SetActive( true );
				
				if( sub_train_quest.recieved_reward == 1 )
				{
					txt_reward.gameObject.SetActive( true );
					txt_reward.SetText( MultiLangTable.GetString( "DAILY_QUEST_COMPLETE" ));
					btn_claim.gameObject.SetActive( false );
				}
				else
				{
					btn_claim.gameObject.SetActive( true );
					txt_reward.gameObject.SetActive( false );
				}

				btn_go_now.gameObject.SetActive( false );

			}
			else
			{
				ms_check.gameObject.SetActive( false );
				btn_claim.gameObject.SetActive( false );
				btn_go_now.gameObject.SetActive( true );
				txt_reward.gameObject.SetActive( true );
				txt_reward.SetText( MultiLangTable.GetString( "DAILY_QUEST_PERFORMING" ));
			}
						
			SetRewardType(sub_train_quest.reward_type, sub_train_quest.reward_value,  sub_train_quest.reward_ref_id);

			// A claimed reward switches to the second board texture and grays the text, reward
			// slot and check; otherwise the first texture and normal shaders are restored, so
			// reused rows lose any earlier gray state.
			if( sub_train_quest.recieved_reward == 1 )
			{
				board.SetTexture( UI_SubQuest.instance.daily_quest_board.tex_slot_board[1] );
				txt_mission.SetColor( Color.gray );
				reward_slot.icon.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
				reward_slot.board.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
				ms_check.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
			}
			else
			{
				board.SetTexture( UI_SubQuest.instance.daily_quest_board.tex_slot_board[0] );
				txt_mission.SetColor( Color.white );
				reward_slot.icon.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				reward_slot.board.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				ms_check.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
			}
			
			string str_mission = RefGameText.GetName( sub_train_quest.train_ref_id );
			// The quest name is a format string whose {0} gets the goal with group separators,
			// then the progress is appended, e.g. goal 1000 and current 250 give "...(250/1,000)"
			// in an English culture.
			str_mission = String.Format( str_mission , sub_train_quest.goal_count.ToString("N0") );

			//Count
			str_mission += String.Format( "({0}/{1})",
			                               sub_train_quest.current_count.ToString("N0"),
			                               sub_train_quest.goal_count.ToString("N0") );
			
			txt_mission.SetText( str_mission );
		}
		
		public void SetDailyQuestAllComplete()
		{
			// Clearing the quest stops Update from redrawing this row as a single quest.
			sub_train_quest = null;
			
			A.SubQuestTrainProgress daily_quest_info = DSAPI.user_quest().daily_quest_info;
			
			// Every quest in the set is counted, and those at or past their goal are complete;
			// with an empty set, 0 >= 0 shows the check.
			int max_count = daily_quest_info.sub_train_quest.Count;
			int complete_count = 0;
			foreach( KeyValuePair<short, SubTrainQuest> pair in daily_quest_info.sub_train_quest )
			{
				if( pair.Value.current_count >= pair.Value.goal_count )
				{
					complete_count++;
				}
			}
			
			SetRewardType( daily_quest_info.daily_reward_type, daily_quest_info.daily_reward_value,  daily_quest_info.daily_reward_ref_id);
			
			if( daily_quest_info.recieved_daily_reward == 1 )
			{
				board.SetTexture( UI_SubQuest.instance.daily_quest_board.tex_slot_board[1] );
				txt_mission.SetColor( Color.gray );
				reward_slot.icon.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
				reward_slot.board.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
			}
			else
			{
				board.SetTexture( UI_SubQuest.instance.daily_quest_board.tex_slot_board[0] );
				txt_mission.SetColor( Color.white );
				reward_slot.icon.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				reward_slot.board.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
			}
			
			string str_mission = MultiLangTable.GetString( "DAILY_QUEST_COMPLETE_ALL_MISSION" );
			str_mission += String.Format( "({0}/{1})",
			                               complete_count,
			                               max_count );
			
			txt_mission.SetText( str_mission );
			
			if( complete_count >= max_count )
			{
				ms_check.gameObject.SetActive( true );
				
				if( daily_quest_info.recieved_daily_reward == 1 )
				{
					txt_reward.gameObject.SetActive( true );
					txt_reward.SetText( MultiLangTable.GetString( "DAILY_QUEST_COMPLETE" ));
					btn_claim.gameObject.SetActive( false );
				}
				else
				{
					btn_claim.gameObject.SetActive( true );
					txt_reward.gameObject.SetActive( false );
				}
			}
			else
			{
				ms_check.gameObject.SetActive( false );
				btn_claim.gameObject.SetActive( false );
				txt_reward.gameObject.SetActive( true );
				txt_reward.SetText( MultiLangTable.GetString( "DAILY_QUEST_PERFORMING" ));
			}
			
			// Go now is hidden in every summary-mode state, since there is no single place to go.
			btn_go_now.gameObject.SetActive( false );
		}
		
		public void InitBtnState()
		{
			touched_btn = false;
		}

		/// <summary>
		/// Only stores the quest and resets the check and Go now; text and reward are drawn later
		/// by Update's revision check.
		/// </summary>
		public void Setup(SubTrainQuest train_quest)
		{
			sub_train_quest = train_quest;
			
			ms_check.gameObject.SetActive( false );
			btn_go_now.gameObject.SetActive( true );
		}
				
		IEnumerator OnBtnClaim( ButtonControl b )
		{
			// LayerUp is matched by LayerDown as soon as the request returns, before the success
			// or failure branch runs.
			InputModule.LayerUp();
			
			TelteLor.MiniJSON.JsonDic json_dict = new TelteLor.MiniJSON.JsonDic ();
			yield return DSAPI.user_quest().GetDailyQuestReward(sub_train_quest.slot_index, json_dict);

			InputModule.LayerDown() ;
			// Any result other than "ok" is shown as an alert and nothing is added or locked.
			if(json_dict.GetString("result") != "ok") 
			{	
				UI_Popup.Spawn_CommonAlert(json_dict.GetString("result"));
				yield break;
			}
			
			UI_Popup_CommonReward.instance.AddReward(sub_train_quest.reward_type, sub_train_quest.reward_value);
			
			//lock
			switch (sub_train_quest.reward_type)
			{
			case (int)PayType.Cash:
				UI_MoneyInfo.instance.cash.Lock();
				break;
			case (int)PayType.Coin:
				UI_MoneyInfo.instance.coin.Lock();
				break;
            case (int)PayType.FriendshipPoint:
                UI_MoneyInfo.instance.friendship_point.Lock();
                break;
            case (int)PayType.PremiumPoint:
                UI_MoneyInfo.instance.SetVipRankUpdateLock(true);
                break;
			}

			UI_Popup_CommonReward.instance.Show( UI_Popup_CommonReward.ShowType.QuestTrain, "");
		}

		void OnBtnGoNow ( ButtonControl b  )
		{
			if( touched_btn == true )
				return;

			touched_btn = true;

            // Mining keeps the sub-quest window open because its case switches that window's tab;
            // every other type, including unlisted ones, closes it.
            if (sub_train_quest.train_type != (int)TrainType.Mining)
            {
                UI_SubQuest.instance.OnBtnClose(null);
            }

			Debug.LogError("Sub Quest Train - Type" + sub_train_quest.train_type);

			// Maps numeric train types to destinations, several sharing Dock or House; an unlisted
			// type only closes the window and leaves touched_btn set.
			switch( sub_train_quest.train_type )
			{
			case 1: // Blacksmith
				BgManager.instance.MoveToTarget( SectionPos.Blacksmith );
				break;

			case 2: // Dock
				BgManager.instance.MoveToTarget( SectionPos.Dock );
				break;

			case 3: // Training
				BgManager.instance.MoveToTarget( SectionPos.Sky );
				break;

			case 4: // Casino
				BgManager.instance.MoveToTarget( SectionPos.Pub );
				break;

			case 5: // Deckcard
				BgManager.instance.MoveToTarget( SectionPos.House );
				break;

			case 6: // Story
                UI_Stage_Normal.instance.Show(true);
				break;
				
			case 7: // Bounty
				BgManager.instance.MoveToTarget( SectionPos.Dock );
				break;

			case 8: // Union
				BgManager.instance.MoveToTarget( SectionPos.Dock );
				break;

			case 9: // Defense
				UI_Stage_Normal.instance.Show(false);
				break;

			case 10: // Mining
                UI_SubQuest.instance.SetTab(1);
				break;
			case 11: // Event
                UI_Stage_Normal.instance.Show(true);
                // Event opens the stage screen first, then selects event map page 12 on it.
                UI_Stage_Normal.instance.SelectEventMapPage(12);
                               
				break;
            case 12: // Friend Dungeon
                UI_FriendInfo.instance.Show();
                
                break;

            case 13: // Cook
                BgManager.instance.MoveToTarget(SectionPos.House);
                break;
			}

		}
	}
}
