/*
 * Shows one shop category's icon, name and description as an item in a horizontal scroll list,
 * reading them from UI_PremiumShop.instance's parallel arrays by a category number. Setup maps the
 * caller's index to that number, while SetupCashData fixes index 1000 and number 2. Selecting the
 * item resets the shop's category effects, empties the owning list and asks the shop to build
 * sub-shop data for the stored index. Press and release shrink and restore the scale captured in
 * Start.
 */
using UnityEngine;


namespace GarriNex.MainUI
{
	public class UI_CashShopCategorySlot : TelteLor.UI.ScrollBoardItemH
	{
		public TelteLor.UI.FrameBoard board;
		public TelteLor.UI.MeshSprite icon;
		public TelteLor.UI.MeshSprite ribon;
		public TelteLor.UI.TextLabel category_name;
		public TelteLor.UI.TextLabel category_desc;

		public Texture frame_empty;
		public Texture frame_lock;
		public Texture button_add_slot;
		public Texture button_status_open;
		public Texture button_status_close;

        public int category_index = 0;
		protected Vector3 or_scale;
		public UI_CashShopCategorySlot () : base()
		{
			 
		}
		public override void Start ()
		{
			// Captured once, so OnUp always restores this exact scale and repeated presses never
			// compound the 0.95 shrink.
			or_scale = transform.localScale; 
		}

		public override void Update ()
		{
			 
		}

		public virtual void SetupCashData()
		{
			category_index = 1000;
			int category_no = 2;
			icon.SetTexture(UI_PremiumShop.instance.category_texture[category_no]);
			category_name.SetText(TelteLor.UI.MultiLangTable.GetString(UI_PremiumShop.instance.category_text[category_no]));
			category_desc.SetText(TelteLor.UI.MultiLangTable.GetString(UI_PremiumShop.instance.category_desc[category_no]));
		}

		public virtual void Setup(int category_idx)
		{
			category_index = category_idx;
			int category_no = 1;
            // Only 10, 20, 30 and 100 map to numbers 1 to 4. Any other index keeps number 1, so 40
            // shows category 1's art while category_index stays 40.
            switch (category_idx) {
			case 10:
				category_no = 1;
				break;
			case 20:
				category_no = 2;
                break;
			case 30:
				category_no = 3;
				break;
			case 100:
                category_no = 4;
                break;
            }

			icon.SetTexture(UI_PremiumShop.instance.category_texture[category_no]);
			category_name.SetText(TelteLor.UI.MultiLangTable.GetString(UI_PremiumShop.instance.category_text[category_no]));
			category_desc.SetText(TelteLor.UI.MultiLangTable.GetString(UI_PremiumShop.instance.category_desc[category_no]));
		}
		 
		public override void OnSelected ()
		{
			UI_PremiumShop.instance.ResetCategoryEffect();
			owner.RemoveAllItems();
			UI_PremiumShop.instance.MakeSubShopData(category_index); 
		}

		public override void OnDeselected ()
		{
			 
		}
			
		public virtual void OnDown()
		{
			transform.localScale = or_scale * 0.95f; 
			TelteLor.Audio.SoundEffectModule.PlayFromResources("audio_common/battle@skill_button_touch", 0f);
		}

		public virtual void OnUp()
		{
			transform.localScale = or_scale;
		}
	}
}
