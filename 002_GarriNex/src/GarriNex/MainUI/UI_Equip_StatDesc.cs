using UnityEngine;
using TelteLor.UI;
using A;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The equipment screen's stat panel: the character's attack, defense, hp and critical, the
	/// session's own character or another user's; shown again when the character's items moved.
	/// </summary>
	public class UI_Equip_StatDesc : PopupPanel
	{
		public TextLabel attack;
		public TextLabel defense;
		public TextLabel max_hp;
		public TextLabel critical;

		PlayerCharacter character;
		bool external;
		int revision = -1;

		public void SetMyCharacter()
		{
			external = false;
			character = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			revision = -1;
		}

		public void SetExternalCharacter(PlayerCharacter pc)
		{
			external = true;
			character = pc;
			revision = -1;
			// 다른 유저의 캐릭터: 보일 때 바로 채운다 (멤버 뷰)
			Setup();
		}

		public void Setup()
		{
			if (!external)
				character = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			if (character == null)
				return;

			revision = character.GetInventory().revision;
			attack.SetText(character.GetAttack().ToString());
			defense.SetText(character.GetDefense().ToString());
			character.RefreshBattleStats();
			max_hp.SetText(character.max_hp.ToString());
			critical.SetText(character.GetCritical().ToString());
		}

		public void Check_n_Refresh()
		{
			if (character != null && character.GetInventory().revision != revision)
				Setup();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}
	}
}
