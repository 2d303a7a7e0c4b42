/*
 * Draws one row of the reward list. Setup keeps the reward record and its zero-based grade index,
 * colors and fills the title by grade, and sets the icon, while BaseLevel and GroupID expose the
 * record to the detail popup.
 */
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;


namespace GarriNex.MainUI
{

public class UI_Rival_RewardList_Item : ScrollBoardItem {
	
	public TextLabel		txt_titledesc;
	public MeshSprite		item_icon;
	public ButtonControl	btn_show;
	
	RefMercenaryReward.RefMercenaryReward_Record 	rewarddata;
	
	int grade_index;
	public int GradeIndex {
		get { return grade_index; }
	}
	
	public int BaseLevel {
		get { return rewarddata.base_level; }
	}
	public int GroupID {
		get { return rewarddata.reward_group_ref_id; }
	}
	
	void Awake() {
		btn_show.SetCallback( gameObject, "OnBtnDetailView" );
	}
	
	void OnBtnDetailView( ButtonControl b ) {
		// The owner list must have a SelectRewardItem method, since it is reached by name.
		owner.SendMessage( "SelectRewardItem", this );
	}
	
	
	public void Setup( RefMercenaryReward.RefMercenaryReward_Record refReward, int gradeindex, Texture txIcon ) {
		rewarddata	= refReward;	
		grade_index = gradeindex;
		
		// Index 0 is compared as grade 1, and grades without a case stay white.
		switch( grade_index+1 ) {
		default: txt_titledesc.SetColor( Color.white ); break;
		case (int)RefMercenaryReward.GRADE.ADVANCED: txt_titledesc.SetColor( new Color( 0.03f, 0.47f, 1.0f ) ); break;
		case (int)RefMercenaryReward.GRADE.MASTER: txt_titledesc.SetColor( new Color( 0.96f, 0.86f, 0.03f ) ); break;
		case (int)RefMercenaryReward.GRADE.ELITE: txt_titledesc.SetColor( new Color( 0.99f, 0.27f, 0.02f ) ); break;
		}
		
		txt_titledesc.SetText( MultiLangTable.GetString( "MERCENARY_REWARD_TYPE", RewardGradeText.GetGradeString(grade_index+1) ) );
		item_icon.SetTexture( txIcon );
	}
}

} // end namespace
