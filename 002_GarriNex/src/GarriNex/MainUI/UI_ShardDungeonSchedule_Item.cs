/*
 * Fills one schedule row. The first map of the event's refMap_Floor_0[0] supplies the boss icon,
 * the boss type icon and the target guardians shown in reward_slots, and the event supplies the
 * remaining-time text. Setup must run after owner is assigned, because RefreshTime may message the
 * owner straight away. Each frame Update polls touch input for the boss tooltip. When the event's
 * method_1() becomes true, the row notifies its owner through OnEventActivated. Clicking a reward
 * slot looks up the guardian recipe for that piece and opens UI_OtherUserInfo for the guardian.
 */
using UnityEngine;
using System.Collections;
using TelteLor;
using TelteLor.UI;
using static GarriNex.SandBox.RefMap;
using A;
using GarriNex.SandBox;
using GarriNex;
using System.Collections.Generic;
using static GarriNex.SandBox.RefGuardianRecipe;
using GClass140 = GarriNex.EventScheduleInfo;
using GClass55 = A.GameItem;
using GClass191 = GarriNex.SandBox.GuardianTable;
using GClass195 = GarriNex.SandBox.RefMonster;

namespace GarriNex.MainUI 
{
    public class UI_ShardDungeonSchedule_Item : ScrollBoardItem
    {
        public UI_ItemSlot[] reward_slots;
        /// <summary>
        /// Matched to reward_slots by index: the button at index i opens info for the item shown in
        /// reward_slots[i].
        /// </summary>
        public ButtonControl[] btn_slots;
        public TelteLor.UI.TextLabel txt_remain_time;
        public MeshSprite boss_icon;
        public MeshSprite boss_type_icon;
        public Collider col_boss;
        /// <summary>
        /// The owning schedule assigns this after Setup. Every row shares the same tooltip object.
        /// </summary>
        public UI_Tooltip_Skill desc_skill;        

        GClass140 _event_info;
        /// <summary>
        /// Zero means no refresh is pending. RefreshTime sets it to one second ahead, or back to
        /// zero once the event has ended.
        /// </summary>
        float _next_update_time = 0;
        RefMap_Record ref_map;

        /// <summary>
        /// Every slot button routes to OnClick, which finds out which slot was pressed through
        /// FindRewardSlotIndex.
        /// </summary>
        void Awake()
        {
            foreach (ButtonControl btn in btn_slots)
            {
                btn.SetCallback(gameObject, "OnClick");
            }
        }
        /// <summary>
        /// Returns the index of b in btn_slots, or -1 when b is not one of them; OnClick then does
        /// nothing.
        /// </summary>
        int FindRewardSlotIndex(ButtonControl b)
        {
            for (int i = 0; i < btn_slots.Length; ++i)
            {
                if (btn_slots[i] == b)
                    return i;
            }
            return -1;
        }

        public void Setup(GClass140 event_info)
        {
            _event_info = event_info;
            ref_map = event_info.refMap_Floor_0[0].GetFirstMap();
            
            List<ShardDungeonTargets.ShardDungeonTarget> target_guardian = ShardDungeonTargets.smethod_0().method_0(ref_map.ref_id);
                        
            // idx is shared by the fill loop and the hide loop below, so hiding starts where
            // filling stopped. Example: 2 targets and 4 slots show slots 0 and 1 and hide 2 and 3;
            // 6 targets fill all 4 and hide none; no targets hide all 4.
            int idx = 0;
            if (null != target_guardian && 0 < target_guardian.Count)
            {
                List<GClass55> items = new List<GClass55>();
                foreach (var data in target_guardian)
                {
                    // Each target becomes a GClass55 built from its int_3 with a count of 1, so
                    // the slot can draw it like an item; OnClick later reads the id back through
                    // game_item.Int32_0.
                    GClass55 item = new GClass55();
                    item.method_0((int)data.int_3, 1);
                    items.Add(item);
                }

                // The list is sorted before filling, so when targets outnumber slots, the ones
                // shown come first in CompairTargetGuardian's order.
                items.Sort(new CompairTargetGuardian());

                for (; idx < items.Count; ++idx)
                {
                    if (idx >= reward_slots.Length)
                        break;

                    reward_slots[idx].gameObject.SetActive(true);
                    reward_slots[idx].Setup(items[idx]);
                }
                
            }

            for (; idx < reward_slots.Length; ++idx)
            {
                reward_slots[idx].gameObject.SetActive(false);
            }

            // Cleared so that RefreshTime sets both the text and the next refresh time straight
            // away.
            _next_update_time = 0;
            RefreshTime();

            boss_icon.SetTexture(ref_map._GetRefMonsterImagePath(), TelteLor.Scene.AssetType.BuildIn);
            RefMonster.RefMonster_Record monster_ref = GClass195.smethod_1(ref_map.monster_ref_id);
            // sec_int_6 values 1 to 5 each pick an entry of UI_Stage_Normal's tex_monster_type;
            // any other value hides the type icon.
            switch (monster_ref.sec_int_6)
            {
                default:
                    boss_type_icon.gameObject.SetActive(false);
                    break;
                case 1:
                    boss_type_icon.SetTexture(UI_Stage_Normal.instance.tex_monster_type[0]);
                    break;
                case 2:
                    boss_type_icon.SetTexture(UI_Stage_Normal.instance.tex_monster_type[1]);
                    break;
                case 3:
                    boss_type_icon.SetTexture(UI_Stage_Normal.instance.tex_monster_type[2]);
                    break;
                case 4:
                    boss_type_icon.SetTexture(UI_Stage_Normal.instance.tex_monster_type[4]);
                    break;
                case 5:
                    boss_type_icon.SetTexture(UI_Stage_Normal.instance.tex_monster_type[3]);
                    break;
            }
        }
        public override void Update()
        {
            base.Update();

            // Called every frame so the boss tooltip opens on touch-down and closes on touch-up.
            Process_Input();

            if (_next_update_time != 0 && _next_update_time > Time.time)
            {
                RefreshTime();
            }
        }
        UI_Stage_Deck_Select.DeckGroupInfo[] GetMapBattleGroupIDs(RefMap_Record ref_map)
        {
            List<UI_Stage_Deck_Select.DeckGroupInfo> list = new List<UI_Stage_Deck_Select.DeckGroupInfo>();

            if (ref_map.battle_group1 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group1, ref_map.mlv1));

            if (ref_map.battle_group2 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group2, ref_map.mlv2));

            if (ref_map.battle_group3 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group3, ref_map.mlv3));

            if (ref_map.battle_group4 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group4, ref_map.mlv4));

            if (ref_map.battle_group5 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group5, ref_map.mlv5));

            if (ref_map.battle_group6 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group6, ref_map.mlv6));

            if (ref_map.battle_group7 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group7, ref_map.mlv7));

            if (ref_map.battle_group8 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group8, ref_map.mlv8));

            if (ref_map.battle_group9 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group9, ref_map.mlv9));

            if (ref_map.battle_group10 != 0)
                list.Add(new UI_Stage_Deck_Select.DeckGroupInfo(ref_map.battle_group10, ref_map.mlv10));


            return list.ToArray();
        }

        int GetBossLevel(RefMap_Record map_data)
        {
            var groups = GetMapBattleGroupIDs(map_data);
            foreach (var group in groups)
            {
                for (int step = 1; step <= 3; ++step)
                {
                    var battle_set = MapBattleGroups.smethod_1(group.group_id, step);
                    if (battle_set == null)
                        continue;

                    List<int> list = battle_set.method_1();
                    foreach (int id in list)
                    {
                        if (id == map_data.monster_ref_id)
                        {
                            return group.level;
                        }
                    }
                }
            }

            return 0;
        }
        void Process_Input()
        {
            // A touch-down that hits col_boss opens the shared tooltip with this map's boss
            // monster record. Touches on other colliders leave it as it is.
            TouchData t = InputModule.SingleTouchDown();
            if (t != null)
            {
                Collider hit = InputModule.HitCollider(t.pos);
                if(hit == col_boss)
                {
				
					RefMonster.RefMonster_Record monster_ref = GClass195.smethod_1( ref_map.monster_ref_id );                    

					this.desc_skill.Setup(monster_ref, 0);
					this.desc_skill.gameObject.SetActive(true);
                }
            }

            // Any touch release closes the tooltip, so it is visible only while the touch is held.
            if (desc_skill.gameObject.activeSelf && InputModule.SingleTouchUp() != null )
            {
                desc_skill.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// If the event's method_1() is true, _next_update_time is set to zero, which stops further
        /// refreshes, and the owner is notified through SendMessage. Otherwise the next refresh is
        /// one second later. The time text is written in both cases.
        /// </summary>
        void RefreshTime()
        {
            // 이벤트가 끝났으면, 종료
            if (_event_info.method_1() == true)
            {
                _next_update_time = 0;
                // 더 이상 진행 안 되는 이벤트
                owner.SendMessage("OnEventActivated", this);
            }
            else
            {
                _next_update_time = Time.time + 1; // 1초단위로 시간 표현함.
            }
            // 이벤트 남은 시간을 보여줌,
            txt_remain_time.SetText(_event_info.method_9());
        }
        /// <summary>
        /// The index of the pressed button selects the reward slot. Its item id is resolved to a
        /// guardian recipe by piece, and the recipe's target guardian is shown in the info popup.
        /// </summary>
        void OnClick(ButtonControl b)
        {
            int reward_idx = FindRewardSlotIndex(b);
            if (reward_idx < 0)
                return;

            
            RefGuardianRecipe_Record recipe = AffordanceChecker.recipe_ref_cash.GetRecipeRefByPiece(reward_slots[reward_idx].game_item.Int32_0);
           
            // 친구의 정보를 보여주는 팝업
            UI_OtherUserInfo.instance.Show();
            UI_OtherUserInfo.instance.LoadUserGuardianSummoned((int)recipe.target_guardian_ref_id);
        }

        class CompairTargetGuardian : IComparer<GClass55>
        {
            public int Compare(GClass55 x, GClass55 y)
            {
                GuardianTable.GuardianData x_r = GClass191.GetGuardian(x.method_15());
                GuardianTable.GuardianData y_r = GClass191.GetGuardian(y.method_15());
                
                // Orders items ascending by the sec_int_3 of their GuardianTable record, looked up
                // through method_15(). Example: values 3 and 1 give 3 - 1 = 2, so the item with 1
                // sorts first.
                return (int)x_r.sec_int_3 - (int)y_r.sec_int_3;
            }
        }
    }
}
