/*
 * Shows the result of finishing one expedition mission: guardian level and exp slots, a row of
 * reward slots, and a press-and-hold description for each reward. Show records the guardians'
 * state and lays out reward slots from the mission's reward tables in PrepareSetup, then
 * _RequestMissionComplete sends the completion request and, on "ok", SetupRewards matches the
 * server's amounts and items to those slots in ready_datas. After the body fades in, OnFadeEnd
 * starts _Result_Show, which reveals the slots one by one and then the accept button. OnBtnOK
 * reloads the expedition list, flies each reward icon to its money counter or the inventory, and
 * fades the panel out. The shared state between these steps is ready_datas, real_reward_count and
 * the need_unlock_* flags, so the steps must run in this order.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelteLor.UI;
using TelteLor;
using TelteLor.MiniJSON;
using TelteLor.Scene;

using A;
using GarriNex.Effect;
using GarriNex.Field;
using GarriNex.Popup;
using GarriNex.SandBox;
using GarriNex.MainUI;

namespace GarriNex.MainUI
{

    /// <summary>
    /// Singleton popup. Get it through instance, open it with Show, and it hides itself when its
    /// body finishes fading out.
    /// </summary>
    public class UI_Expedition_Claim : PopupPanel
    {
        /// <summary>
        /// Shown while the completion request is pending and hidden once the result is "ok".
        /// </summary>
        public Transform loading_indicator;
        /// <summary>
        /// Wired to this object in InitSingleton. FadeIn follows a successful request and FadeOut
        /// follows the accept step, and the end of each fade arrives in OnFadeEnd.
        /// </summary>
        public PopupPanel body;
        public TextLabel txt_title;
        /// <summary>
        /// Filled in order, one entry per guardian that joined the mission. There must be at least
        /// as many entries as joined guardians, because PrepareSetup indexes this array by a
        /// running counter.
        /// </summary>
        public GuardianSlot[] guardian_slots;
        public Transform root_reward_slot;

        /// <summary>
        /// Indexed by reward count minus one: the entry at index k positions root_reward_slot when
        /// k+1 rewards are listed. Counts above Length use the last entry.
        /// </summary>
        public Vector3[] root_reward_slot_poses;
        /// <summary>
        /// Indexed by PrePostReward.slot_index. reward_effect_pivots is indexed the same way, so
        /// the two arrays must line up.
        /// </summary>
        public UI_ItemSlot[] rewards;
        public Transform[] reward_effect_pivots;
        /// <summary>
        /// One shared parameter object that OnBtnOK rewrites for every reward before it creates
        /// each fader.
        /// </summary>
        public UI_MoveToObj.MovetoParam move_param;
        public TextLabel txt_duration;
        public ButtonControl btn_accept;

        /// <summary>
        /// GetComonRewardTypeIcon reads indices 0 to 6 (gold, exp, cash, energy, ability point,
        /// token, premium point), so at least seven textures are needed.
        /// </summary>
        public Texture[] reward_icons;
        /// <summary>
        /// Drawn on slots whose type is REWARD_TYPE_NONE, which are the placeholders for
        /// unknown-item rewards.
        /// </summary>
        public Texture tx_unknown_item; 
        public Vector3 ms_offset;
        /// <summary>
        /// Indexed by an item's category. The last entry must be a UI_ItemGrid_Desc_Simple, because
        /// Proces_Input casts it to show text for non-item rewards.
        /// </summary>
        public UI_ItemGrid_Desc_Base[] descs;

        [System.Serializable]
        public class GuardianSlot
        {
            public UI_Expedition_GuardianSlot slots;
            public SpriteGauge gauge;
            public SpriteGauge gauge_eff;
            public Transform root_lvup;
        
        }

        /// <summary>
        /// One reward, either planned from the tables or received from the server. Slots are
        /// matched by key, so type, ref_id and amount together act as its identity.
        /// </summary>
        class RewardInfo
        {
            public int type;
            public int ref_id;
            public long amount;
            public GameItem game_item;

            /// <summary>
            /// Example: a gold reward of 500 with ref_id 0 gives "&lt;gold type number&gt;:0:500".
            /// Two rewards with the same type, ref and amount produce the same key, and
            /// ready_datas.Add throws on a repeated key.
            /// </summary>
            public string key {
                get {
                    return Makekey(type, ref_id, amount);
                }
            }
            public static string Makekey(int type, int refid, long amount)
            {
                return string.Format("{0}:{1}:{2}", type, refid, amount);
            }

            /// <summary>
            /// Builds the text for the simple description popup, such as a localized label followed
            /// by " x 1,234" (the thousands separator depends on culture). Types not handled here,
            /// such as items, user exp and premium points, give an empty string, and Proces_Input
            /// then shows nothing.
            /// </summary>
            public string desc {
                get {
                    switch (type)
                    {
                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ENERGY:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_ENERGY"), amount.ToString("N0"));

                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ABILITY_POINT:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_RP"), amount.ToString("N0"));

                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_GOLD:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_COIN"), amount.ToString("N0"));

                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_CASH:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_CASH"), amount.ToString("N0"));
                        
                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_EXP:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_EXP"), amount.ToString("N0"));

                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_TOKEN:
                        return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_FRIEND"), amount.ToString("N0"));
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Pairs a slot's planned reward (pre_info, from the tables) with what the server returned
        /// (post_info). Entries added only by SetupRewards have no pre_info, and entries the server
        /// never matched have no post_info.
        /// </summary>
        class PrePostReward
        {
            public RewardInfo pre_info;
            public RewardInfo post_info;
            /// <summary>
            /// Index into rewards and reward_effect_pivots. Entries added after layout start at the
            /// planned slot count.
            /// </summary>
            public int slot_index;
            
        }
        
        /// <summary>
        /// Keyed by pre_info.key for planned slots, or by post_info.key for rewards the server
        /// added. PrepareSetup clears it on each opening because the panel is reused.
        /// </summary>
        Dictionary<string, PrePostReward> ready_datas = new Dictionary<string, PrePostReward>();



        /// <summary>
        /// Created lazily by instance. IsVisible reads it without creating the panel.
        /// </summary>
        static UI_Expedition_Claim _instance = null;

        /// <summary>
        /// True only if the panel already exists and is active. Calling this never loads the
        /// prefab.
        /// </summary>
        public static bool IsVisible()
        {
            if (_instance == null)
                return false;
            
            if (_instance.gameObject.activeSelf)
                return true;
            
            return false; 
        }

        /// <summary>
        /// The first access loads and instantiates the prefab, attaches it to the camera, and sends
        /// InitSingleton while it is active, which wires the callbacks and then deactivates it. The
        /// caller therefore gets a hidden panel that is ready for Show. The result is null if the
        /// prefab has no UI_Expedition_Claim component.
        /// </summary>
        public static UI_Expedition_Claim instance {
            get {
                if (_instance == null)
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Expedition_Claim", typeof(GameObject)));
                    _instance = obj.GetComponent<UI_Expedition_Claim>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        _instance.gameObject.name = "UI_Expedition_Claim";
                        obj.SetActive(true);
                        _instance.SendMessage("InitSingleton");
                    }

                }
                return _instance;
            }
        }

        /// <summary>
        /// Direct array index with no range check: showtype must be a valid index into descs.
        /// </summary>
        UI_ItemGrid_Desc_Base FindDesc(int showtype)
        {
            return descs[showtype];
        }

        /// <summary>
        /// EXP and USER_EXP share one icon. REWARD_TYPE_NONE, items and any other type return null.
        /// </summary>
        public Texture GetComonRewardTypeIcon(int reward_type)
        {
        
            switch (reward_type) {
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ENERGY:
                return reward_icons[3];
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ABILITY_POINT:
                return reward_icons[4];
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_GOLD:
                return reward_icons[0];
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_CASH:
                return reward_icons[2];
                
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_USER_EXP:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_EXP:
                return reward_icons[1];
                
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_TOKEN:
                return reward_icons[5];
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_PREMIUM_POINT:
                return reward_icons[6];
            }

            return null;
        }
        /// <summary>
        /// Runs once, through SendMessage from instance. It routes body fade events to this object
        /// and the accept button to OnBtnOK, then hides the panel until Show.
        /// </summary>
        void InitSingleton()
        {
            body.SetCallback(gameObject);
            btn_accept.SetCallback(gameObject, "OnBtnOK");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns early while the panel is open, so a repeated call cannot start a second
        /// completion request.
        /// </summary>
        public void Show(UI_Expedition_Item item)
        {
            if (gameObject.activeSelf)
            {
                return;
            }

            foreach (UI_ItemSlot rs in rewards)
            {
                rs.gameObject.SetActive(false);
            }

            // The content (scale_pivot) stays hidden and only the loading indicator shows until
            // the request succeeds.
            gameObject.SetActive(true);
            scale_pivot.gameObject.SetActive(false);
            loading_indicator.gameObject.SetActive(true);
            // Must be set before PrepareSetup, which reads the mission's ref data and user mission
            // from it.
            cur_selected_expedition = item;
            
            PrepareSetup();

            foreach (var d in descs)
            {
                if (d != null)
                    d.gameObject.SetActive(false);
            }
                
            // Raises the input layer and moves this panel onto it for as long as the request and
            // results are shown. The matching LayerDown calls are in _RequestMissionComplete and
            // OnBtnOK.
            InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, InputModule.layer);

            StartCoroutine(_RequestMissionComplete());
        }

        /// <summary>
        /// The base update runs first, then the touch handling for the reward descriptions, every
        /// frame while the panel is active.
        /// </summary>
        public override void Update()
        {
            base.Update();
            Proces_Input();
        }

        /// <summary>
        /// Captures the state before the reward and plans the reward slots. It runs before the
        /// server request, so the guardian levels and exp recorded here are the values before
        /// completion.
        /// </summary>
        void PrepareSetup()
        {
            txt_title.SetText(MultiLangTable.GetString("EXPEDITION_CLAIM_TITLE_BASE", UI_Expedition.GetExpeditionTypeString(cur_selected_expedition.MissionRef.type)));
            txt_title.gameObject.SetActive(true);
            btn_accept.gameObject.SetActive(false);
            // Clearing is required: the panel is a reused singleton, and keys left over from an
            // earlier claim would collide on Add.
            ready_datas.Clear();

            List<OldGuardianPreInfo> infos = new List<OldGuardianPreInfo>();

            BattleGuardians guardian_owner = GameServerClient.GetInstance().GetSession().GetBattleGuardians();
            Guardian[] member_guardians_onslot = guardian_owner.GetUserGuardians().ToArray();

            // Pairs each guardian that joined this mission with the on-slot guardian whose GetGuardianUid()
            // equals its guardian_uid, and keeps that guardian's level and exp ratio as the before values.
            List<GuardianJobs.GuardianJob> joinguardians = GuardianJobs.GetInstance().FindJobs((int)PlayerCharacter.EnumTrainingSip.EXPEDITION, cur_selected_expedition.UserMission.mission_ref_id);

            foreach (var m in joinguardians)
            {
                foreach (var g in member_guardians_onslot)
                {
                    if (g.GetGuardianUid() == m.guardian_uid)
                    {
                        OldGuardianPreInfo i = new OldGuardianPreInfo();
                        i.member_guardian= g;
                        i.level = g.GetCurrentLevel();
                        i.pre_exp_ratio = g.GetExpProgress();

                        infos.Add(i);
                    }
                }
            }

            // Only the order of this array matters to the slot layout: entry n fills
            // guardian_slots[n].
            my_member_pre_infos = infos.ToArray();

            // Each joined guardian's gauge and effect gauge start at its current exp progress, and
            // the level-up marker is hidden.
            int idx = 0;
            foreach (OldGuardianPreInfo i in my_member_pre_infos)
            {
                guardian_slots[idx].slots.gameObject.SetActive(true);
                guardian_slots[idx].gauge.gameObject.SetActive(true);
                guardian_slots[idx].gauge_eff.gameObject.SetActive(false);
                guardian_slots[idx].root_lvup.gameObject.SetActive(false);
                guardian_slots[idx].slots.Setup(i.member_guardian);
                guardian_slots[idx].gauge.SetGaugeNow(i.member_guardian.GetExpProgress());
                guardian_slots[idx].gauge_eff.SetGaugeNow(i.member_guardian.GetExpProgress());
                    
                idx++;
            }

            // The guardian slots not used by joined guardians are hidden completely.
            for (; idx < guardian_slots.Length; idx++){
                guardian_slots[idx].slots.gameObject.SetActive(false);
                guardian_slots[idx].gauge.gameObject.SetActive(false);
                guardian_slots[idx].gauge_eff.gameObject.SetActive(false);
                guardian_slots[idx].root_lvup.gameObject.SetActive(false);
            }
            // mission_time is read as minutes. For example, 90 becomes a TimeSpan of 1:30:00
            // before it is formatted.
            TimeSpan ts = new TimeSpan(0, cur_selected_expedition.MissionRef.mission_time, 0);
            txt_duration.SetText(ScheduledEvent.FormatRemainTime(ts));

            for (int i = 0; i < rewards.Length; i++)
                rewards[i].gameObject.SetActive(false);
            
            real_reward_count = 0;
            
            idx = 0;
            // Each synopsis record that is an unknown item or a mission reward gets the next slot.
            // For example, [unknown, mission(gold 500), unknown] gives slot 0 the key "NONE:0:0",
            // slot 1 the gold key, and slot 2 "NONE:1:0". Records of any other type get no slot.
            List<RefGuardianExpeditionMissionRewardSynopsis.RefGuardianExpeditionMissionRewardSynopsis_Record> ris = RefGuardianExpeditionMissionRewardSynopsis.GetInstance().Get(cur_selected_expedition.MissionRef.ref_id);
            int prekey = 0;
            foreach (var ri in ris)
            {
                // Placeholders are numbered by prekey, so their keys stay distinct and
                // SetupRewards can take them in order.
                if (ri.type == (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_UNKNOWNITEM)
                {
                    PrePostReward d = new PrePostReward();

                    d.pre_info = new RewardInfo();
                    d.pre_info.ref_id = prekey;
                    d.pre_info.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE;
                    d.pre_info.amount = 0;
                    ready_datas.Add(d.pre_info.key, d);
                    prekey++;

                    d.slot_index = idx;
                    idx++;
                }
                else if (ri.type == (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_MISSION)
                {
                    // Only the first record of the mission's reward list becomes the planned slot,
                    // so the list must not be empty.
                    List<RefGuardianExpeditionMissionReward.RefGuardianExpeditionMissionReward_Record> rs = RefGuardianExpeditionMissionReward.GetInstance().Get(ri.ref_id);
          
                    PrePostReward d = new PrePostReward();
                    d.pre_info = new RewardInfo();
                    d.pre_info.ref_id = 0;
                    d.pre_info.type = rs[0].type;
                    d.pre_info.amount = rs[0].amount;

                    // Only item rewards carry a ref id in the key. Currency rewards keep 0,
                    // matching the keys SetupRewards builds.
                    switch (rs[0].type)
                    {
                        case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ITEM :
                        d.pre_info.ref_id = rs[0].item_ref_id;
                        break;
                    }

                    ready_datas.Add(d.pre_info.key, d);
                    d.slot_index = idx;
                    idx++;
                }
            }

            // The number of planned slots, which is also the next free slot index.
            real_reward_count = idx;
            // The money counters are locked so they do not jump before the rewards are shown.
            // SetupRewards clears the flag for each currency the server awards and unlocks only
            // the counters whose currency did not arrive.
            need_unlock_gold = true;
            need_unlock_cash = true;
            need_unlock_friendship = true;
            UI_MoneyInfo.instance.coin.Lock();
            UI_MoneyInfo.instance.cash.Lock();
            UI_MoneyInfo.instance.friendship_point.Lock();
        }

        /// <summary>
        /// The local player's data, used to look up awarded items in the bag.
        /// </summary>
        PlayerCharacter GetPCData()
        {
            return MainControl.instance.GetCharModel().char_data;
        }

        /// <summary>
        /// Draws one slot from either the planned reward (post_info false) or the received one
        /// (post_info true). A post entry with slot_index -1 goes to real_reward_count, and a
        /// missing pre_info is drawn as an unknown item.
        /// </summary>
        void SetSlotData(PrePostReward data, bool post_info)
        {
            int idx = data.slot_index;

            int tp;
            int ref_id;
            long amount;
            GameItem item_instance = null;

            if (post_info)
            {
                tp = data.post_info.type;
                ref_id = data.post_info.ref_id;
                amount = data.post_info.amount;
                item_instance = data.post_info.game_item;
                
                if (idx == -1)
                {
                    idx = real_reward_count;
                }
            }
            else
            {
                if (data.pre_info == null)
                {
                    tp = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE;
                    ref_id = 0;
                    amount = 0;
                }
                else
                {
                    tp = data.pre_info.type;
                    ref_id = data.pre_info.ref_id;
                    amount = data.pre_info.amount;
                    item_instance = data.pre_info.game_item;
                }
            }

            // Placeholders show the unknown texture with a blank count. Currencies show their type
            // icon, an N0 amount and an enabled collider for touch. Items are set up from a
            // GameItem. Types not listed here leave the slot unchanged.
            switch (tp)
            {
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE:
                {
                    if (!rewards[idx].gameObject.activeSelf)
                        rewards[idx].gameObject.SetActive(true);
                    
                    rewards[idx].MakeEmpty();
                    rewards[idx].icon.gameObject.SetActive(true);
                    rewards[idx].stock_count.gameObject.SetActive(true);
                    rewards[idx].icon.SetTexture(tx_unknown_item);
                    rewards[idx].stock_count.SetText(string.Empty);
                }
                break;

                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ENERGY:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_EXP:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ABILITY_POINT:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_CASH:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_GOLD:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_USER_EXP:
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_TOKEN:
                {
                    if (!rewards[idx].gameObject.activeSelf)
                        rewards[idx].gameObject.SetActive(true);

                    rewards[idx].MakeEmpty();
                    rewards[idx].icon.gameObject.SetActive(true);
                    rewards[idx].stock_count.gameObject.SetActive(true);
                    rewards[idx].icon.SetTexture(GetComonRewardTypeIcon(tp));
                    rewards[idx].stock_count.SetText(amount.ToString("N0"));

                    rewards[idx].col.enabled = true;
                }
                break;
                case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ITEM:
                {
                    if (!rewards[idx].gameObject.activeSelf)
                        rewards[idx].gameObject.SetActive(true);

                    // If no bag item is attached, a stand-alone confirmed GameItem is built from
                    // the ref id and the amount cast to int, so the slot can show the item.
                    if(item_instance == null)
                    {
                        item_instance = new GameItem();
                        item_instance.SetRefIdAndCount(ref_id, (int)amount);
                        item_instance.SetConfirmed(true);
                    }
                    rewards[idx].Setup(item_instance);
                    
                    // A count of 1 or less is hidden. For example, a stack of 3 shows "3".
                    if (amount <= 1)
                    {
                        rewards[idx].stock_count.gameObject.SetActive(false);
                    }
                    else
                    {
                        rewards[idx].stock_count.gameObject.SetActive(true);
                        rewards[idx].stock_count.SetText(amount.ToString("N0"));
                    }
                }
                break;
            }    
        }

        /// <summary>
        /// Attaches each server reward to a slot in a fixed order: gold, cash, token, premium
        /// point, exp, then items. Each reward first tries the slot with its exact key, then the
        /// next unused placeholder "NONE:psk:0", and otherwise becomes a new entry at the next free
        /// index. Example: with slots [NONE:0:0, GOLD:0:500, NONE:1:0] and a result of gold 500 and
        /// cash 30, gold takes slot 1 and cash takes slot 0, so psk becomes 1.
        /// </summary>
        void SetupRewards(JsonDic result)
        {
            List<object> items = result.GetArray("reward_item_count");

            int psk = 0;
            // real_reward_count restarts after the slots laid out in PrepareSetup here. It becomes
            // the slot_index of any reward that matches neither a known slot nor a placeholder.
            real_reward_count = ready_datas.Count;
            // A zero amount means this currency was not awarded, and it gets no slot.
            reward_gold_amount = result.GetLong("reward_gold_amount");
            if (reward_gold_amount != 0)
            {
                RewardInfo c = new RewardInfo();
                c.ref_id = 0;
                c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_GOLD;
                c.amount = reward_gold_amount;

                PrePostReward data;
                if (ready_datas.TryGetValue(c.key, out data))
                {
                    data.post_info = c;
                }
                else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data))
                {
                    data.post_info = c;
                    psk++;
                }
                else
                {
                    //그런거 없음. 그냥 추가.
                    data = new PrePostReward();
                    data.post_info = c;
                    data.slot_index = real_reward_count;
                    ready_datas.Add(c.key, data);
                    real_reward_count++;
                }

                // Gold arrived, so its counter stays locked.
                need_unlock_gold = false;
            }
            reward_cash_amount = result.GetLong("reward_cash_amount");
            if (reward_cash_amount != 0)
            {
                RewardInfo c = new RewardInfo();
                c.ref_id = 0;
                c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_CASH;
                c.amount = reward_cash_amount;

                PrePostReward data;
                if (ready_datas.TryGetValue(c.key, out data))
                {
                    data.post_info = c;
                }
                else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data)) 
                {
                    data.post_info = c;
                    psk++;
                }
                else
                {
                    //그런거 없음. 그냥 추가.
                    data = new PrePostReward();
                    data.post_info = c;
                    data.slot_index = real_reward_count;
                    ready_datas.Add(c.key, data);
                    real_reward_count++;
                }

                need_unlock_cash = false;

                // Announces the cash gain, narrowed from long to int.
                GarriNexEvent.OnRubyChanged(ContentsType.Expedition, string.Empty, (int)reward_cash_amount);
            }

            reward_token_amount = result.GetInt("reward_token_amount");
            if (reward_token_amount != 0)
            {
                RewardInfo c = new RewardInfo();
                c.ref_id = 0;
                c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_TOKEN;
                c.amount = reward_token_amount;

                PrePostReward data;
                if (ready_datas.TryGetValue(c.key, out data))
                {
                    data.post_info = c;
                }
                else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data))
                {
                    real_reward_count++;
                    data.post_info = c;
                    psk++;
                }
                else
                {
                    //그런거 없음. 그냥 추가.
                    data = new PrePostReward();
                    data.post_info = c;
                    data.slot_index = real_reward_count;
                    ready_datas.Add(c.key, data);
                    real_reward_count++;
                }

                need_unlock_friendship = false;

            }

            reward_premium_point = result.GetInt("reward_premium_point_amount");
            if (reward_premium_point != 0)
            {
                RewardInfo c = new RewardInfo();
                c.ref_id = 0;
                c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_PREMIUM_POINT;
                c.amount = reward_premium_point;

                PrePostReward data;
                if (ready_datas.TryGetValue(c.key, out data))
                {
                    data.post_info = c;
                }
                else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data))
                {
                    real_reward_count++;
                    data.post_info = c;
                    psk++;
                }
                else
                {
                    //그런거 없음. 그냥 추가.
                    data = new PrePostReward();
                    data.post_info = c;
                    data.slot_index = real_reward_count;
                    ready_datas.Add(c.key, data);
                    real_reward_count++;
                }
            }

            reward_exp_amount = result.GetInt("reward_exp_amount");
            // Unlike the currencies above, exp counts only when it is positive.
            if (reward_exp_amount > 0)
            {
                RewardInfo c = new RewardInfo();
                c.ref_id = 0;
                c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_EXP;
                c.amount = reward_exp_amount;

                PrePostReward data;
                if (ready_datas.TryGetValue(c.key, out data))
                {
                    data.post_info = c;
                    real_reward_count++;
                }
                else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data))
                {
                    real_reward_count++;
                    data.post_info = c;
                    psk++;
                }
                else
                {
                    //그런거 없음. 그냥 추가.
                    data = new PrePostReward();
                    data.post_info = c;
                    data.slot_index = real_reward_count;
                    ready_datas.Add(c.key, data);
                    real_reward_count++;
                }
            }

            // Unlocks the counters of currencies this claim did not award. Those that were awarded
            // stay locked.
            if (need_unlock_gold) UI_MoneyInfo.instance.coin.Unlock();
            if (need_unlock_cash) UI_MoneyInfo.instance.cash.Unlock();
            if (need_unlock_friendship) UI_MoneyInfo.instance.friendship_point.Unlock();

            //아이템 보상 세팅
            if (items != null)
            {
                foreach (var i in items)
                {
                    JsonDic item = (JsonDic)i;

                    int item_uniqkey = item.GetInt("item_uid");
                    int amount = item.GetInt("count");
                    
                    // The server sends the bag uid of each awarded item. Its ref id and the
                    // received count build the key that is matched against the planned item slot,
                    // so the item must already be in the player's bag.
                    GameItem item_instance = GetPCData().GetBag().FindItemByIntUid(item_uniqkey);

                    RewardInfo c = new RewardInfo();
                    c.ref_id = item_instance.item_ref_id;      // GetItemUid() is the item's uid
                    c.type = (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ITEM;
                    c.amount = amount;
                    c.game_item = item_instance;
                     
                        
                    PrePostReward data;
                    if (ready_datas.TryGetValue(c.key, out data))
                    {
                        data.post_info = c;

                        if (c.game_item != null)
                        {
                            // _Result_Show draws slots from pre_info, so copying the bag item here
                            // lets a matched slot show the real item rather than one rebuilt from
                            // ref id and count.
                            data.pre_info.game_item = c.game_item;
                        }

                        real_reward_count++;
                    }
                    else if (ready_datas.TryGetValue(RewardInfo.Makekey((int)PlayerCharacter.EnumRewardType.REWARD_TYPE_NONE, psk, 0), out data))
                    {
                        real_reward_count++;
                        data.post_info = c;
                        psk++;

                    }
                    else
                    {
                        //그런거 없음. 그냥 추가.
                        data = new PrePostReward();
                        data.post_info = c;
                        data.slot_index = real_reward_count;
                        ready_datas.Add(c.key, data);
                        real_reward_count++;
                    }
                    
                }
            }

            // The number of listed rewards chooses the row position. A count above the number of
            // configured positions is logged and clamped to the last position.
            var cnt = ready_datas.Count;
            
            if (ready_datas.Count > root_reward_slot_poses.Length)
            {
                Debug.LogError( string.Format("Expedition reward too much cur{0}/max{1}", ready_datas.Count, root_reward_slot_poses.Length));
                cnt = root_reward_slot_poses.Length;
            }
                
            root_reward_slot.localPosition = root_reward_slot_poses[cnt - 1];
        }
        
        /// <summary>
        /// Builds a completion request from the selected expedition and waits for StartProcess to
        /// fill result. The money counters are kept from updating until OnBtnOK releases them.
        /// </summary>
        IEnumerator _RequestMissionComplete()
        {
            // 카운트다운 종료, 임무 종료 요청.
            InputModule.LayerUp();


            UI_Expedition_Bundle.MissionOpInfo complete_info = new UI_Expedition_Bundle.MissionOpInfo();
            complete_info.mission_info.mission_id = cur_selected_expedition.MissionRef.ref_id;
            // guardian id 없음.
            complete_info.mission_info.SlotRef = cur_selected_expedition.SlotRef;
            
            complete_info.mission_info.mission_type = cur_selected_expedition.MissionRef.type;
				
            complete_info.user_misson = cur_selected_expedition.UserMission;
            complete_info.process = UI_Expedition_Bundle.MissionOpInfo.ProcessType.complete;
            UI_MoneyInfo.instance.SetUpdateLock(true); // lock active

            JsonDic result = new JsonDic();
            yield return StartCoroutine(complete_info.StartProcess(result));

            // On success the expedition item is refreshed and the rewards are matched before the
            // panel becomes visible, because the fade-in end starts _Result_Show, which reads
            // ready_datas.
            if (result.GetString("result") == "ok")
            {
                cur_selected_expedition.mark.SetActive(false);
                cur_selected_expedition.Setup(complete_info.mission_info.SlotRef);
                SetupRewards(result);
            }
            else
            {
                InputModule.LayerDown();
                // Runs OnBtnOK's flow to close the panel, then reports the error code from the
                // result.
                yield return OnBtnOK(null);
                UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
                yield break;
            }
            

            // Swaps the loading indicator for the content and plays the appear effect. The fade-in
            // that follows leads to OnFadeEnd(false).
            loading_indicator.gameObject.SetActive(false);
            scale_pivot.gameObject.SetActive(true);
            InputModule.LayerDown();
            Effect_BasicParam.Spawn("UI_Expedition_baseappear01", AssetType.UI, scale_pivot, scale_pivot, null);
            body.FadeIn();

        }

        /// <summary>
        /// Accept handler. It reloads the expedition list and, on success, refreshes UI_Expedition.
        /// On failure it releases the money lock and input layers, fades out and shows the error
        /// without flying any reward.
        /// </summary>
        IEnumerator OnBtnOK(ButtonControl b)
        {    
            InputModule.LayerUp();
            JsonDic result = new JsonDic();
            
            yield return GameServerClient.GetInstance().load_user_expedition_req(result);

            if (result.GetString("result") == "ok")
            {
                UI_Expedition.instance.UpdateMission();
            }
            else
            {
                InputModule.LayerDown();
                UI_MoneyInfo.instance.SetUpdateLock(false);
                InputModule.LayerDown();
                body.FadeOut();
                UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
                AlphaFader.PopLocalBackButtonDepth(btn_accept);
                yield break;
            }


            //reward items move!

            InputModule.LayerDown();

            List<UI_MoveToObj> fades = new List<UI_MoveToObj>();
            // Builds a flight for each received reward that has a visible slot. Gold, cash and
            // tokens fly to their counter icons, and items fly as a copy of the slot to the
            // inventory image. Exp and ability points do not fly. Each flight's render queue sits
            // one below its target's offset.
            foreach (PrePostReward info in ready_datas.Values)
            {
                if (info.slot_index >= rewards.Length)
                    continue;

                if (info.post_info == null)
                    continue;

                UI_MoveToObj f = null;

                move_param.obj_base = rewards[info.slot_index].icon;
                move_param.dest_tr = null;

                switch (info.post_info.type)
                {
                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_GOLD:
                    move_param.dest_tr = UI_MoneyInfo.instance.icon_coin.transform;
                    move_param.apply_render_queue = UI_MoneyInfo.instance.icon_coin.render_queue_offset - 1;
                    move_param.callback_obj = UI_MoneyInfo.instance.coin.gameObject;
                    f = move_param.CreateMoveFader();
                    if (f != null)
                    {
                        fades.Add(f);
                    }
                    break;

                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_CASH:
                    move_param.dest_tr = UI_MoneyInfo.instance.icon_cash.transform;
                    move_param.apply_render_queue = UI_MoneyInfo.instance.icon_cash.render_queue_offset - 1;
                    move_param.callback_obj = UI_MoneyInfo.instance.cash.gameObject;
                    f = move_param.CreateMoveFader();
                    if (f != null)
                    {
                        fades.Add(f);
                    }
                    break;

                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_TOKEN:
                    move_param.dest_tr = UI_MoneyInfo.instance.friend_point.transform;
                    move_param.apply_render_queue = UI_MoneyInfo.instance.friend_point.render_queue_offset - 1;
                    move_param.callback_obj = UI_MoneyInfo.instance.friendship_point.gameObject;
                    f = move_param.CreateMoveFader();
                    if (f != null)
                    {
                        fades.Add(f);
                    }
                    break;
            
                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ITEM:
                    move_param.dest_tr = UI_Inven_Image.instance.target;
                    move_param.apply_render_queue = UI_Inven_Image.instance.board.render_queue_offset - 1;
                    move_param.callback_obj = UI_Inven_Image.instance.gameObject;
                    // The copy is made of the whole slot transform, and its Animator is removed so
                    // the copy only moves.
                    f = move_param.CreateMoveFaderByCopy(rewards[info.slot_index].transform);
                    Animator ani = f.GetComponent<Animator>();
                    GameObject.Destroy(ani);
                    if (f != null)
                    {
                        fades.Add(f);
                        UI_Inven_Image.instance.Show();
                    }
                    break;

                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_USER_EXP:
                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_EXP:
                    case (int)PlayerCharacter.EnumRewardType.REWARD_TYPE_ABILITY_POINT:
                    break;
                }
            }

            // All flights start only after every one is created, so they leave the panel together.
            foreach(UI_MoveToObj f in fades)
            {
                f.StartMove();
            }
            

            // Releases the money lock and input layer, then fades out. The end of the fade-out
            // deactivates the panel through OnFadeEnd.
            UI_MoneyInfo.instance.SetUpdateLock(false);
            InputModule.LayerDown();
            AlphaFader.PopLocalBackButtonDepth(btn_accept);
            body.FadeOut();               
        }

        /// <summary>
        /// A fade-out end hides the panel. A fade-in end starts the reward reveal.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(_Result_Show());
            }
        }

        /// <summary>
        /// Scans the slots in order, counting the index, and matches only active slots whose
        /// collider was hit. When nothing matches, the method returns null and slotindex ends equal
        /// to rewards.Length.
        /// </summary>
        UI_ItemSlot FindRewardItem(Collider col, out int slotindex)
        {
            slotindex = 0;
            
            foreach (UI_ItemSlot rs in rewards)
            {
                if (rs.gameObject.activeSelf && rs.col == col)
                {
                    return rs;
                }

                slotindex++;
            }

            return null;
        }

        /// <summary>
        /// Returns the received reward of the first entry at that slot. It returns null if no entry
        /// is at the slot or that entry has no post_info.
        /// </summary>
        RewardInfo FindRewardInfo(int slot_index)
        {
            foreach (var v in ready_datas.Values)
            {
                if (v.slot_index == slot_index)
                    return v.post_info;
            }

            return null;
        }
        /// <summary>
        /// On a touch down over a reward slot, the slot is highlighted and a description is shown:
        /// the category panel for items, or the simple panel with RewardInfo.desc for other
        /// rewards. On a touch up, the highlight and the description are cleared.
        /// </summary>
        void Proces_Input()
        {
            TouchData td = InputModule.SingleTouchDown();
            if (td != null)
            {
                Collider col = InputModule.HitCollider(td.pos);
                var index = 0;

                down = FindRewardItem(col, out index);

                if (down != null)
                {
                    if (down.game_item != null)
                    {
                        selected_desc = FindDesc(down.game_item.GetCategory());
                        selected_desc.Setup(down);
                    }
                    else
                    {
                        //골드,젬, 특별보상 같은 아이템류 
                        RewardInfo descinfo = FindRewardInfo(index);
                        if (descinfo == null)
                        {
                            // Returning here also skips the touch-up check for this frame, so down
                            // stays set until a later touch up clears it.
                            return;
                        }
                        
                        string desc = descinfo.desc;

                        if (string.IsNullOrEmpty(desc))
                            return;

                        // The last descs entry is the simple text panel used for currencies and
                        // other non-item rewards.
                        selected_desc = FindDesc(descs.Length-1); //simple
                        UI_ItemGrid_Desc_Simple ds = (UI_ItemGrid_Desc_Simple)selected_desc;
                        ds.Setup(desc);
                    }
                                       
                    down.selected.gameObject.SetActive(true);
                    selected_desc.gameObject.SetActive(true);
                }
            }

            td = InputModule.SingleTouchUp();
            if (td != null)
            {
                if (down != null)
                {
                    down.selected.gameObject.SetActive(false);
                }

                if (selected_desc != null)
                {
                    if (selected_desc.gameObject.activeSelf)
                    {
                        selected_desc.gameObject.SetActive(false);
                    }
                }

                selected_desc = null;
                down = null;
            }
        }
        
        /// <summary>
        /// Draws the planned state of a slot, waits 0.3 seconds, then plays the basic reward effect
        /// at that slot's pivot.
        /// </summary>
        IEnumerator SlotShow(PrePostReward ppinfo)
        {
            SetSlotData(ppinfo, false);

            yield return new WaitForSeconds(0.3f);

            Effect_BasicParam.Spawn("UI_Expedition_rewars_basic", AssetType.UI, reward_effect_pivots[ppinfo.slot_index], reward_effect_pivots[ppinfo.slot_index], null);
        }
        
        /// <summary>
        /// Plays the open effect at the slot, then after 0.3 seconds redraws the slot with the
        /// received reward, which replaces an unknown placeholder with what it turned out to be.
        /// </summary>
        IEnumerator OpenUnknown(PrePostReward ppinfo)
        {
            //play open anim.
            Effect_BasicParam.Spawn("UI_Expedition_secretrewars_open", AssetType.UI, reward_effect_pivots[ppinfo.slot_index], reward_effect_pivots[ppinfo.slot_index], null);
            yield return new WaitForSeconds(0.3f);
            
            SetSlotData(ppinfo, true);
            yield break;
        
        }

        /// <summary>
        /// Animates gauge_eff from its current value to the guardian's new level and progress.
        /// needexp is the number of levels gained. With no level gained, the gauge only moves to
        /// the new progress. Otherwise the gauge fills one level at a time. Example: level 5 at 0.4
        /// rising to level 7 at 0.3 gives 2.3 to fill, in passes of 1, 1 and 0.3, and the level
        /// text goes 6 then 7.
        /// </summary>
        IEnumerator _GuardianExpUp(OldGuardianPreInfo info, int slot_index)
        {
            float needexp = info.member_guardian.GetCurrentLevel() - info.level;
            float acq_ratio = needexp + info.member_guardian.GetExpProgress() - guardian_slots[slot_index].gauge_eff.cur_gauge;
            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(true);
            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(true);
            guardian_slots[slot_index].gauge_eff.update_type = SpriteGauge.UpdateType.Linear;
            // The speed scales with the amount to fill, so larger gains take about as long as
            // small ones.
            guardian_slots[slot_index].gauge_eff.speed = 10f * acq_ratio;

            if (needexp < 1)
            {
                guardian_slots[slot_index].gauge_eff.SetGauge(info.member_guardian.GetExpProgress());
                while (guardian_slots[slot_index].gauge_eff.cur_gauge != guardian_slots[slot_index].gauge_eff.target_gauge)
                {
                    yield return 0;
                }
            }
            else
            {
                int lv = info.level;
                acq_ratio = needexp + info.member_guardian.GetExpProgress();
                while (acq_ratio != 0f) 
                {
                    float emptyed = 1f;
                    if(acq_ratio < 1f)
                    {
                        emptyed = acq_ratio;
                        acq_ratio = 0f;
                    }else
                    {
                        acq_ratio -= emptyed;
                    }

                    guardian_slots[slot_index].gauge_eff.SetGauge(emptyed);
                    while (guardian_slots[slot_index].gauge_eff.cur_gauge < guardian_slots[slot_index].gauge_eff.target_gauge)
                    {
                        yield return 0;
                    }
                    if(! guardian_slots[slot_index].root_lvup.gameObject.activeSelf)
                        guardian_slots[slot_index].root_lvup.gameObject.SetActive(true);
                    guardian_slots[slot_index].gauge.SetGaugeNow(0f);
                    // Only a pass that fills the gauge completely counts as a level. The last
                    // partial pass leaves the remaining progress.
                    if (emptyed == 1f){    //만약 게이지를 꽉 채웠다면 레벨 올리기
                        lv += 1;
                        guardian_slots[slot_index].slots.txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", lv));
                    }

                    if (lv == info.member_guardian.GetGuardianUid() || acq_ratio <= 0f)
                        break;

                    //전진할게 있다면 게이지 한번 비워주고
                    guardian_slots[slot_index].gauge_eff.SetGaugeNow(0f);
                }
            }

            //게이지 조정.
            guardian_slots[slot_index].gauge.SetGaugeNow(guardian_slots[slot_index].gauge_eff.target_gauge);
            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(false);
        }


        /// <summary>
        /// Reveals the slots one at a time, each taking about 0.3 seconds, and skips any entry
        /// whose slot_index is outside the rewards array.
        /// </summary>
        IEnumerator _Result_Show()
        {
            foreach (PrePostReward info in ready_datas.Values)
            {
                if (info.slot_index >= rewards.Length)
                    continue;
                
                yield return SlotShow(info);
            }
            // The rewards shown, the accept button comes (nothing else brings it back after PrepareSetup).
            btn_accept.gameObject.SetActive(true);
        }
        
        #region Expedition

        GameItem[] given_items;
        /// <summary>
        /// The amounts from the last successful result. Zero means not awarded, and exp counts only
        /// when it is above zero.
        /// </summary>
        private long reward_gold_amount;
        private long reward_cash_amount;
        private int reward_token_amount;
        private int reward_premium_point;
        private int reward_exp_amount;

        /// <summary>
        /// The expedition being claimed. It is set by Show and read by PrepareSetup and
        /// _RequestMissionComplete.
        /// </summary>
        UI_Expedition_Item cur_selected_expedition;
        OldGuardianPreInfo[] my_member_pre_infos;
        /// <summary>
        /// Start true in PrepareSetup, and SetupRewards sets each to false when its currency is
        /// awarded.
        /// </summary>
        bool need_unlock_gold;
        bool need_unlock_cash;
        bool need_unlock_friendship;

        /// <summary>
        /// The next free slot index. It is set to the planned count in PrepareSetup and restarted
        /// in SetupRewards.
        /// </summary>
        private int real_reward_count = 0;

        /// <summary>
        /// A guardian's level and exp ratio captured before the mission completes.
        /// </summary>
        class OldGuardianPreInfo
        {
            public Guardian member_guardian;
            public int level;
            public float pre_exp_ratio;
        }


        /// <summary>
        /// The description panel and the slot from the current press. Both are reset to null on
        /// touch up.
        /// </summary>
        private UI_ItemGrid_Desc_Base selected_desc;
        private UI_ItemSlot down;
        #endregion
        }
}
