/*
 * Material slot for the forge screens that shows a chosen item and a cancel button. Cancelling
 * drops the item from the forge item box selection, then resets or refreshes the owning screen
 * according to the parent type given to SetSlotInfo. It finishes by notifying the item box, an
 * optional callback object and the inventory.
 */
using UnityEngine;
using A;
using UI_Reforge = GarriNex.Popup.UI_Popup_Reforge;


namespace GarriNex.MainUI
{
public class UI_Enchant_MatSlot : UI_ItemSlot
{
	public enum Parent_Type
	{
		None = 0,
		Enchant = 1,
		Combine = 2,
		Transfer = 3,
		Reforge = 4,
		Decompose = 5,
		RuneEnchant = 6,
	}
	
	public TelteLor.UI.ButtonControl btn_cancel;
	public Texture					empty_texture;

	int 							slot_number;
	Parent_Type						parent_forge_type;

	GameObject						callback_obj;
	string							callback_method;

	
	void Awake()
	{
		// Until SetSlotInfo runs, OnCancel takes only the shared steps and no screen-specific
		// branch.
		parent_forge_type = Parent_Type.None;
	}
		
	public override void Start ()
	{
		base.Start ();
		
		if( btn_cancel != null )
		{
			// Bound by method name, so renaming OnCancel breaks the button.
			btn_cancel.SetCallback( gameObject, "OnCancel");
		}
		
		if( game_item == null )
		{
			if( btn_cancel != null )
			{
				btn_cancel.gameObject.SetActive(false);
			}
		}
	}
	
	public override void Setup (GameItem gi)
	{
		base.Setup (gi);
		
		if( btn_cancel != null )
		{
			btn_cancel.gameObject.SetActive(true);
		}
	}
	
	public override void MakeEmpty ()
	{
		base.MakeEmpty ();
		
		if( btn_cancel != null )
		{
			btn_cancel.gameObject.SetActive(false);
		}
		
		// Shows empty_texture and marks the slot Empty.
		board.SetTexture( empty_texture );
		slot_type = SlotType.Empty;
	}
	
	public void OnCancel()
	{
		if( game_item != null )
		{
			UI_ForgeItemBox.instance.DelSelectedItem(game_item.GetItemUid());
			
			if( parent_forge_type == Parent_Type.Enchant) 
			{
				MakeEmpty();
				
				// Cancelling slot 0 clears every material slot. Any other slot only rearranges the
				// rest and recomputes cost and button state.
				if( slot_number == 0)
				{
					UI_Enchant.instance.ClearMaterialSlots();
				}
				else
				{
					UI_Enchant.instance.ArrangeMaterialSlots();
					UI_Enchant.instance.CalcEnchantCost();
					UI_Enchant.instance.CheckButtonState();
					UI_Enchant.instance.RefreshButtonState();
				}
				
				UI_Enchant.instance.CheckButtonState();
			}
			else if( parent_forge_type == Parent_Type.Transfer )
			{
				MakeEmpty();
			}
			else if( parent_forge_type == Parent_Type.Reforge )
			{
				UI_Reforge.instance.Init();
				UI_Reforge.instance.RefreshReforgeItem();
				
				// Unlike Enchant and Transfer, this branch does not call MakeEmpty. It only hides
				// the cancel button.
				btn_cancel.gameObject.SetActive(false);
			}
			else if( parent_forge_type == Parent_Type.Decompose )
			{
				UI_Decompose.instance.Init();
				UI_ForgeItemBox.instance.RefreshItemBox();
				
				btn_cancel.gameObject.SetActive(false);
			}
			else if( parent_forge_type == Parent_Type.RuneEnchant )
			{
				// Combine and None have no branch, so only the shared steps below run for them.
				UI_RuneEnchant.instance.PullOutMatslot(this);
			}
			
			UI_ForgeItemBox.instance.OnSameSlotSelClicked();
			
			if( callback_obj != null )
			{
				// Passes this slot as the message argument.
				callback_obj.SendMessage( callback_method, this );
			}
			
			UI_Inventory.instance.Confirm_In_List();
		}
	}
	
	public void SetSlotInfo( int slot_num, Parent_Type type )
	{
		slot_number = slot_num;
		parent_forge_type = type;
	}
	
	public void SetCancelCallBack( GameObject cg, string cm )
	{
		callback_obj = cg;
		callback_method = cm;
	}
}
}
