/*
 * Lays out one skill entry in a tooltip. Setup writes the name, icon, passive or cooldown text and
 * description, then RefreshSize measures the description and stretches the entry's end point to
 * the computed height. Height and the world begin and end points are exposed so other code can
 * place entries. [ExecuteInEditMode] lets the component's messages run in the editor as well.
 */
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI {
	[ExecuteInEditMode]
	public class UI_Tooltip_Skill_Item : MonoBehaviour {
		public Transform	owner;
		public MeshSprite	icon;
		public TextLabel	txt_name;
		public TextLabel	turn;
		public TextLabel	desc;
		public float		reserved_height;
		public float		min_height;

		float		item_height;
		Vector3		world_begin;
		Vector3		world_end;


		public float	Height	{ get { return this.item_height; } }
		public Vector3	World_begin	{ get { return this.world_begin; } }
		public Vector3	World_end	{ get { return this.world_end; } }



		public void Setup( A.skill_active_data sa, bool player_skill ) {
			if( this.txt_name != null )
				this.txt_name.SetText( string.Format( "Lv.{0} {1}", sa.skill_level, sa.Name ) );

			this.icon.SetTexture( sa.Texture, TelteLor.Scene.AssetType.Resources );
			if( sa.b_passive )
				this.turn.SetText( TelteLor.UI.MultiLangTable.GetString( "INVENTORY_ITEM_INFO_SKILL_PASSIVE" ) );
			else {
				int cool_turn = 0;
				// The cooldown shows at least 1, so a cool_turn of 0 reads as 1. The player value
				// is used when player_skill is set.
				if( player_skill )
					cool_turn = Mathf.Max( sa.player_cool_turn, 1 );
				else
					cool_turn = Mathf.Max( sa.cool_turn, 1 );
				this.turn.SetText( TelteLor.UI.MultiLangTable.GetString( "INVENTORY_ITEM_INFO_COOLTURN", cool_turn.ToString() ) );
			}

			TextLabel.TextBlock[]	blocks	= sa.Desc;
			this.desc.SetTextBlocks( blocks );
			this.desc.MakeLetters();

			this.RefreshSize();
		}

		/// <summary>
		/// The height is measured in owner space: the description span plus reserved_height,
		/// floored at min_height. For example, span 40 plus 10 gives 50, which a min_height of 60
		/// raises to 60. world_end is then moved to begin plus that height and converted back to
		/// world space.
		/// </summary>
		public void RefreshSize() {
			this.world_begin	= this.desc.GetTotalBegin_World();
			this.world_end		= this.desc.GetTotalEnd_World();

			var	local_begin	= this.owner.InverseTransformPoint( this.world_begin );
			var	local_end	= this.owner.InverseTransformPoint( this.world_end );

			this.item_height	= Mathf.Abs( local_end.y - local_begin.y ) + this.reserved_height;
			if( this.item_height < this.min_height )
				this.item_height	= this.min_height;
			local_end.y		= local_begin.y + this.item_height;
			this.world_end	= this.owner.TransformPoint( local_end );
		}

		public void ClearClipper()
		{
			this.icon.SetClipper( null );

			if( this.txt_name != null)
				this.txt_name.SetClipper( null );

			this.turn.SetClipper( null );
			this.desc.SetClipper( null );
		}
	}
}
