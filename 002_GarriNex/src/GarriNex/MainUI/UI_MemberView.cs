/*
 * Popup for one party member: LoadMember keeps the character, writes its level and nickname into a
 * localized header string, and passes the character and its guardians to the guardian board.
 */
using A;
using TelteLor.UI;
using UnityEngine;
using PlayerCharacter = A.PlayerCharacter;
using Guardian = A.Guardian;

namespace GarriNex.MainUI
{
    public class UI_MemberView : PopupPanel
    {
        public ButtonControl btn_close;
        public TextLabel txt_pc_lv_name;
        public UI_MemberModelInfoView char_model_view;
        public UI_MemberGuardianBoard guardian_board;

        PlayerCharacter pc_data;

        public void LoadMember(PlayerCharacter member_pc_data, Guardian[] guardians)
        {
            pc_data = member_pc_data;
            txt_pc_lv_name.SetText(TelteLor.UI.MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", string.Format("{0} {1}", member_pc_data.char_level(), member_pc_data.GetNickname())));
            guardian_board.LoadGuardian(pc_data, guardians);
        }
    }
}
