using UnityEngine;
using System.Collections;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Field;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A ranked player's deck, in the place of the lobby's own set info: the player's name, its
	/// character's level, its PvP points (on the PvP lobby) and the guardians it defends with,
	/// loaded from the server; its member button opens the player's member view (its character
	/// and guardians as the deck holds them).
	/// </summary>
	public class UI_Challenge_DeckInfo : MonoBehaviour
	{
		public enum ShowType
		{
			Challenge,
			PvP,
		}

		public Transform root_guardian_info;
		public TextLabel txt_name;
		public TextLabel txt_level;
		public TextLabel txt_score;
		public TextLabel[] txt_guardians;
		public UI_LoadingIndicator loading;
		public ButtonControl btn_member;
		public UI_MemberView member_view;

		private ShowType show_type;
		private AVA_PVPGateway deck;

		public void Init()
		{
			gameObject.SetActive( false );
			member_view.gameObject.SetActive( false );
			btn_member.SetCallback( gameObject, "OnBtnMember" );
			member_view.btn_close.SetCallback( gameObject, "OnBtnCloseMember" );
		}

		private void OnBtnMember( ButtonControl b )
		{
			if( deck == null )
			{
				return;
			}
			TelteLor.InputModule.LayerUp();
			BaseControl.SetInputLayer( member_view.transform, TelteLor.InputModule.layer );
			member_view.gameObject.SetActive( true );
			member_view.LoadMember( deck.pc, deck.guardians.ToArray() );
		}

		private void OnBtnCloseMember( ButtonControl b )
		{
			TelteLor.InputModule.LayerDown();
			member_view.gameObject.SetActive( false );
		}

		public void Hide()
		{
			StopAllCoroutines();
			gameObject.SetActive( false );
		}

		public void Show( string account_id, string account_type, int pc_uid, ShowType type )
		{
			show_type = type;
			if( type == ShowType.Challenge )
			{
				// The old challenge screen that holds the panel stays hidden: the panel shows on the
				// challenge lobby whose ranking asked for it, at its input layer.
				transform.SetParent( UI_NewChallenge.instance.transform, false );
				BaseControl.SetInputLayer( transform, TelteLor.InputModule.layer );
			}
			gameObject.SetActive( true );
			StopAllCoroutines();
			StartCoroutine( LoadDeck( account_id, account_type, pc_uid ) );
		}

		/// <summary>
		/// The guardians' panel stays hidden until the deck has come; a failed load leaves it so.
		/// </summary>
		private IEnumerator LoadDeck( string account_id, string account_type, int pc_uid )
		{
			root_guardian_info.gameObject.SetActive( false );
			loading.gameObject.SetActive( true );
			deck = null;

			JsonDic jd = new JsonDic();
			yield return DS.GameServer.GetInstance().d_user_deck( account_id, account_type, pc_uid, jd );

			loading.gameObject.SetActive( false );
			if( jd.GetString( "result" ) != "ok" )
			{
				yield break;
			}

			deck = new AVA_PVPGateway( jd.GetDic( "deck" ) );
			txt_name.SetText( deck.nickname );
			txt_level.SetText( MultiLangTable.GetString( "PVP_PRESENT_LEVEL", deck.pc.GetLevel() ) );
			txt_score.gameObject.SetActive( show_type == ShowType.PvP );
			txt_score.SetText( deck.point.ToString( "N0" ) );
			for( int i = 0; i < txt_guardians.Length; i++ )
			{
				txt_guardians[ i ].SetText( i < deck.guardians.Count ? deck.guardians[ i ].GetName() : string.Empty );
			}
			root_guardian_info.gameObject.SetActive( true );
		}
	}
}
