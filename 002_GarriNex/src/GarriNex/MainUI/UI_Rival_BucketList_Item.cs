/*
 * Draws one row of the rival list for one MercenaryOpponent. Setup stores the opponent, then fills
 * the enemy labels, the reward icon and finally Completed, whose setter swaps between grayscale
 * and basic shaders. Selecting a row with a real opponent grows it to selected_height and parents
 * the shared description panel under it, while deselecting shrinks it and has the owner list hide
 * the panel. Rows without pc_data show a waiting text and never expand.
 */
using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;
using GarriNex.SandBox;
using GD_ACCOUNT = A.PlayerCharacter;
using CD_SKILL = A.Skill;
using CD_ITEM = A.Guardian;


namespace GarriNex.MainUI {

public class UI_Rival_BucketList_Item : ScrollBoardItem {

	public float	selected_height;
	public float	unselected_height;

	public FrameBoard	board;
	public MeshSprite	icon_npc;
	public MeshSprite	icon_pc;

	public TextLabel	txt_level;
	public TextLabel	txt_mercenary_name;
	public TextLabel	txt_name;

	public Transform	root_reward;
	public MeshSprite	reward_icon;
	public TextLabel	reward_count;
	public Transform	rewarded_check;
	
	public UI_Rival_BucketList_Desc	desc;

	public Texture[] char_icons;
	
	MercenaryOpponent currentBucketData;
	bool _completed = false;
	public MercenaryOpponent Data {
		get { return currentBucketData; }
	}

	public bool Completed {
		get { return _completed; }
		// The else branch reads Data, so this setter must run after currentBucketData is set.
		// Shader.Find only finds shaders that are included in the build.
		set {
			_completed = value;
			
			if( _completed ) {
				board.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
				icon_npc.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );
				icon_pc.SetShader( Shader.Find( "DSCommon/UI/Grayscale" ) );

				txt_name.SetColor(Color.gray);
				rewarded_check.gameObject.SetActive( true );
			}
			else {
				board.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				icon_npc.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				icon_pc.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				if( Data.pc_data != null )
					txt_name.SetColor(Color.white);
				else
					txt_name.SetColor(Color.gray);
				rewarded_check.gameObject.SetActive( false );
			}
		}
	}

	void Awake() {
		OnDeselected();
	}

	void OnPool_Despawn() {
		// Clears the flag without the setter, so no shader or label changes until the next Setup.
		_completed = false;
		OnDeselected();
	}

	public override void OnSelected() {
		base.OnSelected();

		// Expands only when the opponent has pc_data and the panel's Setup returned true;
		// otherwise the panel is hidden and the row stays collapsed.
		if( BucketPC != null && desc.Setup( this ) ) {
			target_height = selected_height;
			
			desc.gameObject.SetActive( true );
			
			ChildAttachData.AttachToParent( transform, desc.transform );
		}
		else {
			desc.gameObject.SetActive( false );
			target_height = unselected_height;
		}
	}

	public override void OnDeselected() {
		base.OnDeselected();

		if( owner != null ) {
			target_height = unselected_height;
			owner.HideItem( desc.transform );
		}
	}

	void SetupReward() {
		
		root_reward.gameObject.SetActive( currentBucketData.pc_data != null );
		// The Completed setter that Setup runs afterwards sets this check again from is_victory ==
		// 1, and that value is the one that remains.
		rewarded_check.gameObject.SetActive( currentBucketData.is_victory != 0 );
		if( root_reward.gameObject.activeSelf ) {
			int 						grade_index = 0;
			RefMercenaryReward.GetInstance().FindLeveledReward( currentBucketData.opponent_level, out grade_index );
			// The grade from FindLeveledReward is used as one-based, so grade 1 picks element 0 of
			// the rival screen's graded icons.
			reward_icon.SetTexture( UI_Rival.instance.reward_list.reward_graded_icons[grade_index-1] );

			reward_count.gameObject.SetActive(false);
		}
	}

	void SetupEnemy() {
		
		icon_npc.SetTexture( RivalNpcSpeech.instance.GetSponsorIcon( currentBucketData.npc_ref_id ), AssetType.Global);
		
		RefreshEnemy();
	}

	void RefreshEnemy() {
		GD_ACCOUNT enemy_pc = currentBucketData.pc_data;
		if( enemy_pc != null) {
			txt_mercenary_name.SetText( enemy_pc.NickName );
			txt_name.SetText( RivalNpcSpeech.instance.GetMercernaryName(currentBucketData.npc_ref_id) );
			icon_pc.SetTexture( char_icons[ enemy_pc.Class-1 ] );
			txt_level.SetText( string.Format("Lv.{0}", currentBucketData.opponent_level ) );

			if( Completed ) {
				txt_name.SetColor(Color.gray);
			}
			else {
				txt_name.SetColor(Color.white);
			}
		}
		else {
			// With no opponent yet, the row shows element 3 of char_icons, a blank level and a
			// gray waiting text.
			icon_pc.SetTexture( char_icons[3] );
			
			txt_level.SetText(" ");
			txt_name.SetText( MultiLangTable.GetString( "MERCENARY_WAIT_FOR_ENEMY" ) );
			txt_name.SetColor( Color.gray );
		}
	}
	
	public GD_ACCOUNT BucketPC {
		get { return currentBucketData.pc_data; }
	}
	public CD_SKILL[] BucketSkills {
		get { return currentBucketData.skills; }
	}
	public CD_ITEM[] BucketGuardians {
		get { return currentBucketData.guardians; }
	}

	public void Setup( MercenaryOpponent bucket_data ) {
		currentBucketData = bucket_data;
		
		SetupEnemy();
		SetupReward();
		
		// Runs last so its rewarded check and name color override what SetupReward and
		// RefreshEnemy set.
		Completed = bucket_data.is_victory == 1;

	}

}

} // end namespace
