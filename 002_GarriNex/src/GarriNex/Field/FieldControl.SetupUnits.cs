/*
 * Coroutines on FieldControl that load the field models for each battle unit and its guardians and
 * register their data with field_battle_object_manager. Each setup shows localized progress text
 * through EnterToField when that instance exists, makes a fresh AssetLoadResult, yields until the
 * model coroutine finishes, and uses the result only when obj_result is non-null, so a failed load
 * quietly skips that unit. The setups share component state: SetupPVPGuardians reads main_pc,
 * which SetupPC sets, and SetupPVPFriendGuardians reads pvp_opponent_pc, which the PVP unit setups
 * set. Every guardian setup leaves all spawned guardians inactive. RefreshCharacterData later
 * refreshes character data per battle mode and repeats the slot set choices made during setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aga = A.OfflineGameMode;
using TelteLor.Scene;
using TelteLor.UI;

namespace GarriNex.Field {
    public partial class FieldControl : MonoBehaviour {

        /// <summary>
        /// Loads the session's current character at pc_pos and makes it cur_pc, main_pc and the
        /// camera target. If the session has no current character, the coroutine ends at once
        /// without yielding. For example, in FriendBattle the character switches to slot set 5 with
        /// battle_context.deck_guardians, and CreateModel receives 5 as well.
        /// </summary>
        private IEnumerator SetupPC(string text_id) {
	        if (EnterToField.instance != null) { EnterToField.instance.SetText(MultiLangTable.GetString(text_id)); }
	        A.PlayerCharacter pc_data = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
	        if (pc_data != null) {
		        int slot_set_id = 1;
		        // PVP and FriendBattle use slot set 5. The same id goes to both UseSlotSet and
		        // CreateModel, so change them together. RefreshCharacterData passes 5 again for
		        // PVP.
		        if (this.GetBattleMode() == aga.PVP || this.GetBattleMode() == aga.FriendBattle) {
			        slot_set_id = 5;
			        pc_data.UseSlotSet(5, this.battle_context.deck_guardians);
		        } else {
			        // In all other modes the character takes this call instead of UseSlotSet, and
			        // slot_set_id stays at 1 for CreateModel.
			        pc_data.__n7cb7c4547cf2653590d7a9ac();
		        }
		        AssetLoadResult load_result;
		        load_result = new AssetLoadResult();
		        // Yielding on StartCoroutine waits for the model coroutine to finish, so
		        // load_result is filled before it is read below.
		        yield return StartCoroutine(FieldPC.CreateModel(pc_data, this.pc_pos, Vector3.zero, load_result, slot_set_id));
		        // A null obj_result leaves cur_pc and main_pc unchanged, attaches nothing and
		        // registers nothing.
		        if (load_result.obj_result != null) {
			        GameObject pc_obj;
			        pc_obj = (GameObject)load_result.obj_result;
			        this.cur_pc = pc_obj.GetComponent<FieldPC>();
			        this.main_pc = this.cur_pc;
			        pc_data.AttachFieldPC(this.cur_pc);
			        // FieldCamera.instance is used without the null check that EnterToField gets.
			        FieldCamera.instance.SetPC(this.cur_pc);
			        pc_data.SetSide("A");
			        pc_data.SetGroup(1);
			        pc_data.SetSerial(1);
			        // The player unit is registered under side "A" with SetSerial 1. The friend unit
			        // uses 2 and the PVP friend unit uses 3 on side "B".
			        this.field_battle_object_manager.Add(pc_data.GetKey(), pc_data);
			        // Waits one more frame before ending, but only after a successful load.
			        yield return null;
		        }
	        }
        }

        /// <summary>
        /// Loads battle_context.friend_character at pc_pos_for_friend, always with slot set 1. A
        /// null friend shows no text and loads nothing. The friend is stored in friend_pc but does
        /// not become main_pc or the camera target.
        /// </summary>
        private IEnumerator SetupFriend(string text_id) {
	        A.PlayerCharacter friend_data = this.battle_context.friend_character;
	        if (friend_data != null) {
		        if (EnterToField.instance != null) {
			        EnterToField.instance.SetText(MultiLangTable.GetString(text_id));
		        }
		        friend_data.__n7cb7c4547cf2653590d7a9ac();
		        AssetLoadResult load_result;
		        load_result = new AssetLoadResult();
		        yield return StartCoroutine(FieldPC.CreateModel(friend_data, this.pc_pos_for_friend, Vector3.zero, load_result, 1));
		        if (load_result.obj_result != null) {
			        GameObject friend_obj;
			        friend_obj = (GameObject)load_result.obj_result;
			        this.friend_pc = friend_obj.GetComponent<FieldPC>();
			        friend_data.AttachFieldPC(this.friend_pc);
			        friend_data.SetSide("A");
			        friend_data.SetGroup(1);
			        friend_data.SetSerial(2);
			        this.field_battle_object_manager.Add(friend_data.GetKey(), friend_data);
			        yield return null;
		        }
	        }
        }

        /// <summary>
        /// Loads the opponent character from the battle record at pc_pos_for_pvp_opponent, with
        /// slot set 1 and the opponent side's guardians. The opponent side and its pc are not
        /// null-checked, so a record without them throws before anything loads.
        /// </summary>
        private IEnumerator SetupPVPOpponentPC(string text_id) {
	        A.BattleSide opponent = this.battle_context.battle_record.GetOpponentSide();
	        A.PlayerCharacter opponent_data = this.battle_context.battle_record.GetOpponentSide().pc;
	        if (EnterToField.instance != null) {
		        EnterToField.instance.SetText(MultiLangTable.GetString(text_id));
	        }
	        // Unlike the other unit setups, this one does not call SetSide, SetGroup, SetSerial or Add on the
	        // opponent.
	        opponent_data.UseSlotSet(1, opponent.GetGuardians().ToArray());
	        AssetLoadResult load_result;
	        load_result = new AssetLoadResult();
	        yield return StartCoroutine(FieldPC.CreateModel(opponent_data, this.pc_pos_for_pvp_opponent, Vector3.zero, load_result, 1));
	        if (load_result.obj_result != null) {
		        GameObject opponent_obj;
		        opponent_obj = (GameObject)load_result.obj_result;
		        Vector3 scale;
		        scale = opponent_obj.transform.localScale;
		        // Negating only the x scale mirrors the model so it faces the player. For example,
		        // a scale of (1, 1, 1) becomes (-1, 1, 1).
		        opponent_obj.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
		        // SetupPVPFriendPC writes the same pvp_opponent_pc field, so whichever of the two
		        // runs last decides which model it holds.
		        this.pvp_opponent_pc = opponent_obj.GetComponent<FieldPC>();
		        opponent_data.AttachFieldPC(this.pvp_opponent_pc);
		        yield return null;
	        }
        }

        /// <summary>
        /// Loads battle_context.opponent_character as the side "B" unit at pc_pos_for_pvp_opponent,
        /// mirrored like the PVP opponent. A null opponent_character shows no text and loads
        /// nothing.
        /// </summary>
        private IEnumerator SetupPVPFriendPC(string text_id) {
	        A.PlayerCharacter pvp_friend_data = this.battle_context.opponent_character;
	        if (pvp_friend_data != null) {
		        if (EnterToField.instance != null) {
			        EnterToField.instance.SetText(MultiLangTable.GetString(text_id));
		        }
		        int slot_set_id = 1;
		        // The PVP friend's slot set comes from defense_team's defense slot set if present, else
		        // from tfp(), else it defaults to 1. RefreshCharacterData repeats this choice and
		        // must stay in step.
		        if (this.battle_context.battle_entry.defense_team != null) {
			        // The defense team's cur_defense_slot_set_id is cast to int before it is used
			        // as the slot set id.
			        slot_set_id = (int)this.battle_context.battle_entry.defense_team.cur_defense_slot_set_id;
		        } else if (this.battle_context.battle_entry.opponent_team != null) {
			        // This branch runs only when defense_team is null and opponent_team is
			        // non-null. When both are null, slot_set_id stays 1.
			        slot_set_id = pvp_friend_data.GetSlotSets().tfp();
		        }
		        pvp_friend_data.UseSlotSet(slot_set_id, this.battle_context.pvp_opponent_guardians);
		        AssetLoadResult load_result;
		        load_result = new AssetLoadResult();
		        yield return StartCoroutine(FieldPC.CreateModel(pvp_friend_data, this.pc_pos_for_pvp_opponent, Vector3.zero, load_result, slot_set_id));
		        if (load_result.obj_result != null) {
			        GameObject pvp_friend_obj;
			        pvp_friend_obj = (GameObject)load_result.obj_result;
			        Vector3 scale;
			        scale = pvp_friend_obj.transform.localScale;
			        pvp_friend_obj.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
			        this.pvp_opponent_pc = pvp_friend_obj.GetComponent<FieldPC>();
			        pvp_friend_data.AttachFieldPC(this.pvp_opponent_pc);
			        pvp_friend_data.SetSide("B");
			        pvp_friend_data.SetGroup(1);
			        pvp_friend_data.SetSerial(3);
			        this.field_battle_object_manager.Add(pvp_friend_data.GetKey(), pvp_friend_data);
			        yield return null;
		        }
	        }
        }

        /// <summary>
        /// Spawns the player side's guardians from the battle record, using at most the first three
        /// slots. A null slot is skipped, but it still takes its position and offset. For example,
        /// a deck [g0, null, g2] spawns g0 at guardian_diff_poses[0] and g2 at
        /// guardian_diff_poses[2], and the progress text reads 1 of 3 and then 3 of 3. These
        /// guardians are not given a side or serial and are not added to
        /// field_battle_object_manager.
        /// </summary>
        private IEnumerator SetupGuardians(string text_id) {
	        A.BattleSide player = this.battle_context.battle_record.GetPlayerSide();
	        A.Guardian[] deck_guardians = player.GetGuardians().ToArray();
	        // current_deck_guardians keeps the full array, including null entries and any entries
	        // past the third.
	        this.current_deck_guardians = deck_guardians;
	        List<FieldGuardian> guardian_list = new List<FieldGuardian>();
	        for (int i = 0; i < 3; i++) {
		        if (i < deck_guardians.Length && deck_guardians[i] != null) {
			        if (EnterToField.instance != null) {
				        EnterToField.instance.SetText(MultiLangTable.GetString(text_id, new object [] {(i + 1), deck_guardians.Length}));
			        }
			        A.Guardian guardian_data;
			        guardian_data = deck_guardians[i];
			        guardian_data.__n7cb7c4547cf2653590d7a9ac();
			        // Each guardian gets the side's whole guardian collection as its team, not
			        // only the guardians that load.
			        guardian_data.SetTeam(player.GetGuardians());
			        AssetLoadResult load_result;
			        load_result = new AssetLoadResult();
			        yield return StartCoroutine(FieldGuardian.CreateGuardian(guardian_data, load_result));
			        if (load_result.obj_result != null) {
				        FieldGuardian guardian;
				        guardian = ((GameObject)load_result.obj_result).GetComponent<FieldGuardian>();
				        guardian.diff_from_pc = this.guardian_diff_poses[i];
				        // Adding Vector3.zero changes nothing, so the spawn point is pc_pos plus
				        // the slot offset. Spawn also receives the slot index.
				        guardian.Spawn(this.pc_pos.position + Vector3.zero + guardian.diff_from_pc, i);
				        guardian_list.Add(guardian);
				        guardian_data.SetFieldView(guardian);
			        }
		        }
	        }
	        // guardians holds only the guardians that loaded, so its indices can differ from the
	        // deck slot indices.
	        this.guardians = guardian_list.ToArray();
	        FieldGuardian[] all_guardians = this.guardians;
	        int index = 0, count = all_guardians.Length;
	        // All spawned guardians are deactivated here and stay hidden until other code
	        // activates them.
	        for (; index < count; index++) {
	           FieldGuardian current = all_guardians[index];
		        current.gameObject.SetActive(false);
	        }
	        yield return null;
	    }

        /// <summary>
        /// Spawns the player's guardians from main_pc's slot sets and registers each as side "A",
        /// then does the same for the friend guardian if there is one. Unlike SetupGuardians, it
        /// walks every deck entry with no cap of three, so guardian_diff_poses needs an entry for
        /// each deck position and at least four entries if the friend guardian loads.
        /// </summary>
        private IEnumerator SetupPVPGuardians(string text_id) {
	        this.friend_guardian = null;
	        List<FieldGuardian> guardian_list = new List<FieldGuardian>();
	        int index = 0;
	        A.Guardian[] deck_guardians;
	        if (this.GetBattleMode() == aga.PVP) {
		        // PVP reads the deck through qxd(5), matching the slot set 5 that SetupPC selects
		        // for PVP.
		        deck_guardians = A.BattleGuardians.rxb.GetDeckGuardians(this.main_pc.char_data.GetSlotSets().qxd(5).ToArray());
		    } else if (this.GetBattleMode() == aga.FriendBattle) {
		        deck_guardians = A.BattleGuardians.rxb.GetDeckGuardians(this.main_pc.char_data.GetSlotSets().GetCurrentGuardianSlot().ToArray());
		    } else {
		        deck_guardians = A.BattleGuardians.rxb.GetDeckGuardians(this.main_pc.char_data.GetSlotSets().GetCurrentGuardianSlot().ToArray());
    	    }
    	    // Serials start at 4 because SetSerial ids 1 to 3 already belong to the player, the friend
    	    // and the PVP friend units.
    	    int object_serial = 4;
    	    this.current_deck_guardians = deck_guardians;
    	    foreach (A.Guardian guardian_data in deck_guardians) {
    	        if (guardian_data != null) {
    		        if (EnterToField.instance != null) {
    			        EnterToField.instance.SetText(MultiLangTable.GetString(text_id, new object [] {(index + 1), deck_guardians.Length}));
    		        }
    		        guardian_data.__n7cb7c4547cf2653590d7a9ac();
    		        // The owner is the session's current character, read fresh from the session
    		        // rather than taken from main_pc.
    		        guardian_data.SetOwnerCharacter(A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter());
    		        AssetLoadResult load_result;
    		        load_result = new AssetLoadResult();
    		        yield return StartCoroutine(FieldGuardian.CreateGuardian(guardian_data, load_result));
    		        if (load_result.obj_result != null) {
    			        FieldGuardian guardian;
    			        guardian = ((GameObject)load_result.obj_result).GetComponent<FieldGuardian>();
    			        guardian.diff_from_pc = this.guardian_diff_poses[index];
    			        guardian.Spawn(this.pc_pos.position + Vector3.zero + guardian.diff_from_pc, index);
    			        guardian_list.Add(guardian);
    			        guardian_data.SetFieldView(guardian);
    			        guardian_data.SetSide("A");
    			        guardian_data.SetGroup(1);
    			        // object_serial goes up only when a guardian loads, so loaded guardians
    			        // get 104, 105, 106 with no gaps even when entries are null or fail. index
    			        // goes up for every entry, so offsets still follow deck positions.
    			        guardian_data.SetSerial(100 + object_serial++);
    			        this.field_battle_object_manager.Add(guardian_data.GetKey(), guardian_data);
    		        }
    	        }
    	        index++;
    	    }
    	    this.friend_guardian = null;
    	    A.Guardian friend_guardian_data;
    	    // The friend guardian is fetched separately from the deck. When it is null,
    	    // friend_guardian stays null and only the deck guardians are kept.
    	    friend_guardian_data = A.BattleGuardians.rxb.GetFriendGuardianAsGuardian();
    	    if (friend_guardian_data != null) {
    		    // user_character is given the friend guardian only when friend_character is null. Otherwise user_character is used as
    		    // it stands.
    		    if (this.battle_context.friend_character == null) {
    			    // Slot 4 is filled only when the friend guardian slot is empty, so an existing
    			    // assignment is not overwritten.
    			    if (this.battle_context.user_character.GetSlotSets().GetFriendGuardianSlot() == null) {
    				    this.battle_context.user_character.GetSlotSets().SetSlotGuardian(4, friend_guardian_data.GetGuardianUid());
    			    }
    			    this.battle_context.user_character.SetPartnerGuardians(new A.Guardian[]{friend_guardian_data});
    		    }
    		    friend_guardian_data.__n7cb7c4547cf2653590d7a9ac();
    		    friend_guardian_data.SetOwnerCharacter(this.battle_context.user_character);
    		    AssetLoadResult friend_load_result;
    		    friend_load_result = new AssetLoadResult();
    		    yield return StartCoroutine(FieldGuardian.CreateGuardian(friend_guardian_data, friend_load_result));
    		    // object_serial is reset to 7 whether or not the load succeeded, so the friend
    		    // guardian's serial is always 207, no matter how many deck guardians loaded.
    		    object_serial = 7;
    		    if (friend_load_result.obj_result != null) {
    			    FieldGuardian guardian;
    			    guardian = ((GameObject)friend_load_result.obj_result).GetComponent<FieldGuardian>();
    			    // The friend guardian uses offset index 3 but spawn index 0.
    			    guardian.diff_from_pc = this.guardian_diff_poses[3];
    			    guardian.Spawn(this.pc_pos.position + Vector3.zero + guardian.diff_from_pc, 0);
    			    guardian_list.Add(guardian);
    			    friend_guardian_data.SetFieldView(guardian);
    			    friend_guardian_data.SetSide("A");
    			    friend_guardian_data.SetGroup(1);
    			    friend_guardian_data.SetSerial(200 + object_serial++);
    			    this.field_battle_object_manager.Add(friend_guardian_data.GetKey(), friend_guardian_data);
    			    // friend_guardian is set only on a successful load. The same guardian is also
    			    // the last entry of guardians.
    			    this.friend_guardian = guardian;
    		    }
    	    }
    	    this.guardians = guardian_list.ToArray();
     	    FieldGuardian[] all_guardians = this.guardians;
    	    int guardian_index = 0, count = all_guardians.Length;
    	    for (; guardian_index < count; guardian_index++) {
    	       FieldGuardian current = all_guardians[guardian_index];
    		    current.gameObject.SetActive(false);
    	    }
    	    yield return null;
        }

	    /// <summary>
	    /// Spawns the opponent side's guardians from the battle record, at most the first three
	    /// slots, around pc_pos_for_pvp_opponent using pvp_opponent_guardian_diff_poses. Like
	    /// SetupPVPOpponentPC, it gives them no side or serial and does not add them to
	    /// field_battle_object_manager.
	    /// </summary>
	    private IEnumerator SetupPVPOpponentGuardians(string text_id) {
		    A.BattleSide opponent = this.battle_context.battle_record.GetOpponentSide();
            List<FieldGuardian> guardian_list = new List<FieldGuardian>();
            A.Guardian[] deck_guardians = opponent.GetGuardians().ToArray();
		    for (int i = 0; i < 3; i++) {
			    if (i < deck_guardians.Length && deck_guardians[i] != null) {
				    if (EnterToField.instance != null) {
					    EnterToField.instance.SetText(MultiLangTable.GetString(text_id, new object [] {(i + 1), deck_guardians.Length}));
				    }
				    A.Guardian guardian_data;
				    guardian_data = deck_guardians[i];
				    guardian_data.__n7cb7c4547cf2653590d7a9ac();
				    guardian_data.SetTeam(opponent.GetGuardians());
				    AssetLoadResult load_result;
				    load_result = new AssetLoadResult();
				    yield return StartCoroutine(FieldGuardian.CreateGuardian(guardian_data, load_result));
				    if (load_result.obj_result != null) {
					    FieldGuardian guardian;
					    guardian = ((GameObject)load_result.obj_result).GetComponent<FieldGuardian>();
					    guardian.diff_from_pc = this.pvp_opponent_guardian_diff_poses[i];
					    guardian.Spawn(this.pc_pos_for_pvp_opponent.position + Vector3.zero + guardian.diff_from_pc, i);
					    // Sets the rotation outright to 90 degrees about Y, replacing any rotation
					    // Spawn left. The x scale is then negated to mirror the model.
					    guardian.transform.localRotation = Quaternion.Euler(0, 90, 0);
					    Vector3 scale;
					    scale = guardian.transform.localScale;
					    guardian.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
					    guardian_list.Add(guardian);
					    guardian_data.SetFieldView(guardian);
				    }
			    }
		    }
		    // SetupPVPFriendGuardians writes the same pvp_opponent_guardians field, so whichever
		    // runs last decides its contents.
		    this.pvp_opponent_guardians = guardian_list.ToArray();
		    FieldGuardian[] all_guardians = this.pvp_opponent_guardians;
		    int index = 0, count = all_guardians.Length;
		    for (; index < count; index++) {
			    FieldGuardian current = all_guardians[index];
			    current.gameObject.SetActive(false);
		    }
		    yield return null;
	    }

	    /// <summary>
	    /// Spawns battle_context.pvp_opponent_guardians, the same array SetupPVPFriendPC passes to
	    /// UseSlotSet, as side "B" around pc_pos_for_pvp_opponent. Every entry is walked with no
	    /// cap, so pvp_opponent_guardian_diff_poses needs an entry for each position.
	    /// pvp_opponent_pc must already be set when any entry is non-null, because its char_data
	    /// becomes the owner.
	    /// </summary>
	    private IEnumerator SetupPVPFriendGuardians(string text_id) {
            List<FieldGuardian> guardian_list = new List<FieldGuardian>();
		    A.Guardian[] deck_guardians = this.battle_context.pvp_opponent_guardians;
   	        // A null pvp_opponent_guardians loads nothing and leaves pvp_opponent_guardians empty.
   	        if (deck_guardians != null) {
   	            int object_serial = 4;
   	            int index = 0;
    	        foreach (A.Guardian guardian_data in deck_guardians) {
			        if (guardian_data != null) {
				        if (EnterToField.instance != null) {
					        EnterToField.instance.SetText(MultiLangTable.GetString(text_id, new object [] {(index + 1), deck_guardians.Length}));
				        }
				        guardian_data.__n7cb7c4547cf2653590d7a9ac();
				        guardian_data.SetOwnerCharacter(this.pvp_opponent_pc.char_data);
				        // Logs each guardian's uid as a warning. The message text names
				        // SetupGuardians, not this method.
				        Debug.LogWarning("SetupGuardians() - guardian_uid : " + guardian_data.GetGuardianUid());
				        AssetLoadResult load_result;
				        load_result = new AssetLoadResult();
				        yield return StartCoroutine(FieldGuardian.CreateGuardian(guardian_data, load_result));
				        if (load_result.obj_result != null) {
					        FieldGuardian guardian;
					        guardian = ((GameObject)load_result.obj_result).GetComponent<FieldGuardian>();
					        guardian.diff_from_pc = this.pvp_opponent_guardian_diff_poses[index];
					        guardian.Spawn(this.pc_pos_for_pvp_opponent.position + Vector3.zero + guardian.diff_from_pc, index);
					        guardian.transform.localRotation = Quaternion.Euler(0, 90, 0);
					        Vector3 scale;
					        scale = guardian.transform.localScale;
					        guardian.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
					        guardian_list.Add(guardian);
					        guardian_data.SetFieldView(guardian);
					        guardian_data.SetSide("B");
					        guardian_data.SetGroup(1);
					        // Opponent-side guardians are numbered 304, 305, ... in load order.
					        // The player's guardians use 104+, the friend guardian uses 207, and
					        // the units use 1, 2 and 3, so every number passed to SetSerial stays
					        // distinct.
					        guardian_data.SetSerial(300 + object_serial++);
					        this.field_battle_object_manager.Add(guardian_data.GetKey(), guardian_data);
				        }
			        }
			        index++;
		        }
	        }
		    // The list holds only the guardians that loaded, all mirrored, in load order.
		    this.pvp_opponent_guardians = guardian_list.ToArray();
		    FieldGuardian[] all_guardians = this.pvp_opponent_guardians;
		    int guardian_index = 0, count = all_guardians.Length;
		    for (; guardian_index < count; guardian_index++) {
			    FieldGuardian current = all_guardians[guardian_index];
			    current.gameObject.SetActive(false);
		    }
		    yield return null;
	    }

        /// <summary>
        /// Each mode refreshes only the units it uses. Replays read both sides from battle_record, and every
        /// other mode null-checks its data before refreshing.
        /// </summary>
        private IEnumerator RefreshCharacterData() {
	        // The replay branches refresh characters straight from the battle record sides with no
	        // null checks, so a replay record must carry a pc on each side it reads.
	        if (this.GetBattleMode() == aga.Replay_PVP) {
		        A.PlayerCharacter player_data = this.battle_context.battle_record.GetPlayerSide().pc;
		        A.PlayerCharacter opponent_data = this.battle_context.battle_record.GetOpponentSide().pc;
		        player_data.__n1f18d650d205d71d934c3646();
		        opponent_data.__n1f18d650d205d71d934c3646();
	        } else if (this.GetBattleMode() == aga.Replay_Challenge) {
		        A.PlayerCharacter player_data = this.battle_context.battle_record.GetPlayerSide().pc;
		        player_data.__n1f18d650d205d71d934c3646();
	        } else if (this.GetBattleMode() == aga.PVP) {
		        A.PlayerCharacter pc_data = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		        if (pc_data != null) {
			        // Passes 5, the same slot set SetupPC chose for PVP.
			        pc_data.__n1f18d650d205d71d934c3646(5);
		        }
		        A.PlayerCharacter pvp_friend_data = this.battle_context.opponent_character;
		        if (pvp_friend_data != null) {
			        if (this.battle_context.battle_entry.defense_team != null) {
				        // This follows the slot set choice in SetupPVPFriendPC. When both
				        // defense_team and opponent_team are null, there is no refresh at all
				        // here, while setup falls back to slot set 1.
				        pvp_friend_data.__n1f18d650d205d71d934c3646((int)this.battle_context.battle_entry.defense_team.cur_defense_slot_set_id);
			        } else if (this.battle_context.battle_entry.opponent_team != null) {
				        pvp_friend_data.__n1f18d650d205d71d934c3646(pvp_friend_data.GetSlotSets().tfp());
			        }
		        }
	        } else if (this.GetBattleMode() == aga.FriendBattle) {
		        // In FriendBattle both characters are refreshed with no slot set argument, while
		        // the PVP branch passes its slot set ids.
		        A.PlayerCharacter pc_data = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		        if (pc_data != null) {
			        pc_data.__n1f18d650d205d71d934c3646();
		        }
		        A.PlayerCharacter pvp_friend_data = this.battle_context.opponent_character;
		        if (pvp_friend_data != null) {
			        pvp_friend_data.__n1f18d650d205d71d934c3646();
		        }
	        } else {
		        // Any other mode refreshes whichever of the current, friend and opponent
		        // characters are non-null.
		        A.PlayerCharacter pc_data = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		        if (pc_data != null) {
			        pc_data.__n1f18d650d205d71d934c3646();
		        }
		        A.PlayerCharacter friend_data = this.battle_context.friend_character;
		        if (friend_data != null) {
			        friend_data.__n1f18d650d205d71d934c3646();
		        }
		        A.PlayerCharacter pvp_friend_data = this.battle_context.opponent_character;
		        if (pvp_friend_data != null) {
			        pvp_friend_data.__n1f18d650d205d71d934c3646();
		        }
	        }
	        // Waits one frame after refreshing so callers that yield on this coroutine resume on
	        // the next frame.
	        yield return null;
        }

    }
}
