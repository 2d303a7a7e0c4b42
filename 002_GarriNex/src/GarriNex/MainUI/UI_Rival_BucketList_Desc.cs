/*
 * Fills the description panel's deck slots from the selected row's opponent: skills from slot 0,
 * guardians from slot GaurdianSlot_StartIndex, and Init(null) clears unused slots. The challenge
 * button opens rival battle deck selection with that opponent's data.
 */
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;
using CD_SKILL = A.Skill;
using CD_ITEM = A.Guardian;


namespace GarriNex.MainUI {
public class UI_Rival_BucketList_Desc : MonoBehaviour {

	/// <summary>
	/// With one skill, two guardians and five slots, slot 0 gets the skill, slot 1 is cleared,
	/// slots 2 and 3 get guardians, and slot 4 is cleared.
	/// </summary>
	private const int GaurdianSlot_StartIndex = 2;
	
	public UI_SelectDeck_Item[]	deck_slots;
	public ButtonControl		btn_challenge;
	
	
	
	UI_Rival_BucketList_Item	_owner_item;
		
	void Awake() {
		btn_challenge.SetCallback( gameObject, "OnBtnChallenge" );
	}

	public bool Setup( UI_Rival_BucketList_Item owner_item) {
		_owner_item = owner_item;
		
		CD_SKILL[] skills = _owner_item.Data.skills;
		int index = 0;
		foreach( var itr in skills ) {
			deck_slots[index].Setup( itr );
			++index;
		}
		
		for( ; index<GaurdianSlot_StartIndex; ++index ) {
			deck_slots[index].Init( null );
		}

		CD_ITEM[] guardians = _owner_item.Data.guardians;
		int gi=GaurdianSlot_StartIndex;

		foreach( var itr in guardians ) {
			deck_slots[gi].Setup( itr );
			++gi;
		}

		for(; gi < deck_slots.Length; ++gi ) {
			deck_slots[gi].Init( null );
		}
	
		
		if(_owner_item == null )
			return false;
		
		return true;
	}
	
	void OnBtnChallenge( ButtonControl b ) {
		UI_Stage_Deck_Select.instance.ShowRivalBattle( CD_PVP_RULE.Mercenary, _owner_item.Data );
	}
	
}

} // end namespace
