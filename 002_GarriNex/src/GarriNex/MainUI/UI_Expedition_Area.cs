/*
 * Drives one region of the expedition map. Setup sets its RegionState and shows the lock, open
 * button and places to match; OpenRegion marks it opened and makes a closed place per region slot;
 * SetMission and ForceUpdateMission put the user's missions into those places. MakeItem builds
 * places lazily from the UI_Expedition template for the mission type, and FindItem finds them
 * again by slot ref id, so each slot has at most one place. The open button checks CanOpenRegion,
 * sends open_expedition_region_req and, on "ok", has UI_Expedition refresh this region.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor.UI;
using TelteLor;
using TelteLor.MiniJSON;

using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    /// <summary>
    /// A region of the expedition map: locked, unlockable (the character's level is not there
    /// yet), can_open (its open button asks the server) or opened, with a place (an item) for each
    /// of its region slots.
    /// </summary>
    public class UI_Expedition_Area : MonoBehaviour
    {
        public enum RegionState
        {
            locked,
            unlockable,
            can_open,
            opened,
        }

        public int region_index;
        public TextLabel txt_name;
        public MeshSprite ms_lock;
        public ButtonControl btn_open;
        public Vector3[] slot_poses;

        /// <summary>
        /// The region starts locked until Setup is called.
        /// </summary>
        RegionState _state = RegionState.locked;
        /// <summary>
        /// The list is created on first access through items, so callers never see null.
        /// </summary>
        List<UI_Expedition_Item> _items;

        public RegionState state
        {
            get { return _state; }
        }

        public List<UI_Expedition_Item> items
        {
            get
            {
                if (_items == null)
                    _items = new List<UI_Expedition_Item>();
                return _items;
            }
        }

        public RefGuardianExpeditionRegion.RefGuardianExpeditionRegion_Record cur_refregion
        {
            // Read from the table by region_index on every access, and it may be null, which
            // RefreshMultiLanguage checks.
            get { return RefGuardianExpeditionRegion.GetInstance().GetByIndex(region_index); }
        }

        void Awake()
        {
            btn_open.SetCallback(gameObject, "OnBtnOpen");
        }

        public void Setup(RegionState new_state)
        {
            _state = new_state;

            // The lock shows in every state except opened, the open button only in can_open, and
            // the places only when opened.
            ms_lock.gameObject.SetActive(_state != RegionState.opened);
            btn_open.gameObject.SetActive(_state == RegionState.can_open);

            foreach (UI_Expedition_Item item in items)
            {
                item.gameObject.SetActive(_state == RegionState.opened);
            }

            // Also refreshes the data of every place.
            RefreshMultiLanguage();
        }

        /// <summary>
        /// Opened now: a place for each of the region's slots, with the user's mission in it.
        /// </summary>
        public void OpenRegion()
        {
            // Setup runs first so that the places made below become visible at once.
            Setup(RegionState.opened);

            foreach (RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot in RefGuardianExpeditionRegionSlot.GetInstance().GetByRegion(cur_refregion.ref_id))
            {
                AddClosedItem(slot);
            }
        }

        public void RefreshMultiLanguage()
        {
            RefGuardianExpeditionRegion.RefGuardianExpeditionRegion_Record r = cur_refregion;
            if (r != null)
                txt_name.SetText(MultiLangTable.GetString(r.name));

            foreach (UI_Expedition_Item item in items)
            {
                item.RefreshData();
            }
        }

        UI_Expedition_Item FindItem(int slot_ref_id)
        {
            foreach (UI_Expedition_Item item in items)
            {
                if (item.slot_ref_id == slot_ref_id)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// A new place from the map's template of the mission's kind, at the slot's position in
        /// the region.
        /// </summary>
        UI_Expedition_Item MakeItem(RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot, int mission_type)
        {
            UI_Expedition_Item source;
            // occupy and discovery have their own templates; every other type, exploration
            // included, uses the explore template.
            switch ((RefGuardianExpeditionMission.Type)mission_type)
            {
                case RefGuardianExpeditionMission.Type.occupy:
                    source = UI_Expedition.instance.item_source_occupy;
                    break;
                case RefGuardianExpeditionMission.Type.discovery:
                    source = UI_Expedition.instance.item_source_detect;
                    break;
                default:
                    source = UI_Expedition.instance.item_source_explore;
                    break;
            }

            GameObject obj = (GameObject)GameObject.Instantiate(source.gameObject);
            obj.name = string.Format("item_{0}", slot.ref_id);
            // Assigning parent keeps the world position, so localPosition is set explicitly below.
            obj.transform.parent = transform;

            // The position index is the slot's rank among its region's slots, so the third slot
            // takes slot_poses[2]; a slot that is not found, or lies beyond slot_poses, sits at
            // the region's origin.
            int pos_index = RefGuardianExpeditionRegionSlot.GetInstance().GetByRegion(slot.region_ref_id).IndexOf(slot);
            if (slot_poses != null && pos_index >= 0 && pos_index < slot_poses.Length)
                obj.transform.localPosition = slot_poses[pos_index];
            else
                obj.transform.localPosition = Vector3.zero;

            obj.SetActive(true);

            UI_Expedition_Item item = obj.GetComponent<UI_Expedition_Item>();
            // The new place is registered so FindItem returns it next time instead of a duplicate
            // being made.
            items.Add(item);
            return item;
        }

        public void ForceUpdateMission(RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot, A.GuardianExpedition.ExpeditionMission mission)
        {
            RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record record = RefGuardianExpeditionMission.GetInstance().Get(mission.mission_ref_id);

            // A new place takes its template from the mission's type, while an existing place
            // keeps its template even if the type differs.
            UI_Expedition_Item item = FindItem(slot.ref_id);
            if (item == null)
                item = MakeItem(slot, record.type);

            item.Setup(slot);
            item.SetMission(mission);
            // The place stays hidden until the region is opened.
            item.gameObject.SetActive(_state == RegionState.opened);
        }

        /// <summary>
        /// force: a mission whose slot has no place yet gets one.
        /// </summary>
        public void SetMission(A.GuardianExpedition.ExpeditionMission mission, bool force)
        {
            RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record record = RefGuardianExpeditionMission.GetInstance().Get(mission.mission_ref_id);
            // A mission with no record in the table is ignored.
            if (record == null)
                return;

            UI_Expedition_Item item = FindItem(record.slot_ref_id);
            if (item == null)
            {
                // Without force, a mission whose slot has no place yet is dropped.
                if (force == false)
                    return;

                ForceUpdateMission(RefGuardianExpeditionRegionSlot.GetInstance().Get(record.slot_ref_id), mission);
                return;
            }

            item.SetMission(mission);
        }

        /// <summary>
        /// The slot's place, closed while no mission of the user stands in it.
        /// </summary>
        public void AddClosedItem(RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot)
        {
            UI_Expedition_Item item = FindItem(slot.ref_id);
            if (item == null)
                item = MakeItem(slot, (int)RefGuardianExpeditionMission.Type.exploration);

            item.Setup(slot);
            item.gameObject.SetActive(_state == RegionState.opened);
        }

        void OnBtnOpen(ButtonControl b)
        {
            // CanOpenRegion is asked before any request is sent, and a refusal shows the
            // previous-region warning.
            if (UI_Expedition.instance.CanOpenRegion(region_index) == false)
            {
                GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_EXPEDITION_OPEN_PREVIOUS_REGION"));
                return;
            }

            StartCoroutine(_OpenRegion());
        }

        IEnumerator _OpenRegion()
        {
            // LayerUp and LayerDown bracket the request, and LayerDown comes before the result
            // check so both the ok and error paths reach it.
            InputModule.LayerUp();

            JsonDic result = new JsonDic();
            yield return A.GameServerClient.GetInstance().open_expedition_region_req(region_index, result);

            InputModule.LayerDown();

            if (result.GetString("result") != "ok")
            {
                GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
                yield break;
            }

            // Only after an ok result does UI_Expedition update the map, the lock and open states
            // and the missions for this region.
            UI_Expedition.instance.RefreshWorldMap(region_index);
            UI_Expedition.instance.ForceChangedLockState(region_index);
            UI_Expedition.instance.ChangeOpenState(region_index);
            UI_Expedition.instance.UpdateMission();
        }
    }
}
