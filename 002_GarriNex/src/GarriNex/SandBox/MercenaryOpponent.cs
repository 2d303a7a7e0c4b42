/*
 * Holds one mercenary opponent slot received as JSON. Parse reads the plain slot fields, then, if
 * snapshot_data is non-empty, base64-decodes it, uncompresses it, reads the bytes as UTF-8 JSON
 * and passes the object to ParseSnapshot. ParseSnapshot rebuilds the player character data (items,
 * then active and selected skills) and the guardian array. Parse increments the inherited revision
 * counter at the end. The skills property reads from pc_data on every call, so it needs a snapshot
 * to have been parsed first.
 */
using System.Collections.Generic;
using UnityEngine;
using ModelData = A.ModelData;
using PcData = A.PlayerCharacter;
using GuardianData = A.Guardian;
using SkillData = A.Skill;
using SkillSlotData = A.SkillSlotData;

namespace GarriNex.SandBox
{
    public class MercenaryOpponent : ModelData
    {
        /// <summary>
        /// Slot key, filled through GetKey.
        /// </summary>
        public short slot_id;
        public int npc_ref_id;
        public byte is_victory;
        public short opponent_level;

        /// <summary>
        /// Set to null when the snapshot object is null; left as it was when snapshot_data is
        /// empty.
        /// </summary>
        public PcData pc_data;
        public GuardianData[] guardians;

        //UI용
        public SkillData[] skills
        {
            // Builds a new array on every read from the ids returned by GetSkillIds(1): only
            // indices 1 and 2 are used, index 0 is skipped, and zero ids are dropped. With ids {5,
            // 7, 0}, the result holds one SkillData whose ref id is 7. Throws if pc_data is null.
            get
            {
                List<SkillData> list = new List<SkillData>();
                SkillSlotData com2 = pc_data.GetSkillSlotData();
                var skill_array = com2.GetSkillIds(1).ToArray();
                if (skill_array != null)
                {
                    // Reads skill_array[1] and skill_array[2], so the array must have at least
                    // three entries.
                    for (int i = 0; i < 2; ++i)
                    {
                        if (skill_array[i + 1] != 0)
                        {
                            // Each entry carries only a ref id, which is enough for UI display.
                            SkillData data = new SkillData(null);
                            data.SetRefId((int)skill_array[i + 1]);
                            list.Add(data);
                        }
                    }
                }
                return list.ToArray();
            }
        }


        /// <summary>
        /// Static, so the slot key can be read from JSON without an instance. The cast to short
        /// keeps the low 16 bits: 70000 becomes 4464.
        /// </summary>
        public static short GetKey(TelteLor.MiniJSON.JsonDic _json_data)
        {
            return (short)_json_data.GetInt("slot_id");
        }

        public void Parse(TelteLor.MiniJSON.JsonDic _json_data)
        {
            slot_id = GetKey(_json_data);
            npc_ref_id = _json_data.GetInt("npc_ref_id");
            // Narrowing casts wrap rather than fail when the value is outside the byte or short
            // range.
            is_victory = (byte)_json_data.GetInt("is_victory");
            opponent_level = (short)_json_data.GetInt("opponent_level");

            string buffer = _json_data.GetString("snapshot_data");
            UnityEngine.Debug.LogWarning("received slot_id : " + slot_id);
            // An empty snapshot skips ParseSnapshot entirely, so earlier pc_data and guardians
            // survive.
            if (0 < buffer.Length)
            {
                UnityEngine.Debug.LogWarning("starting uncompress : " + slot_id);
                //base64 버퍼를 zip버퍼로 변환
                byte[] zip_bytes = System.Convert.FromBase64String(buffer);

                //zip버퍼를 풀자.
                byte[] unzip_bytes = GarriNex.SandBox.Util.Uncompress(zip_bytes);

                string text_s = System.Text.Encoding.UTF8.GetString(unzip_bytes);

                // If the decoded value is not a JsonDic, the 'as' cast yields null and
                // ParseSnapshot clears pc_data and guardians.
                TelteLor.MiniJSON.JsonDic json_obj = TelteLor.MiniJSON.Json.Deserialize(text_s) as TelteLor.MiniJSON.JsonDic;
                UnityEngine.Debug.LogWarning(text_s);

                ParseSnapshot(json_obj);
            }

            // Incremented after every parse, whether or not a snapshot was present.
            ++revision;
        }

        /// <summary>
        /// A null object clears both pc_data and guardians. Otherwise a fresh PcData replaces the
        /// old one, so no items or skills carry over from a previous snapshot.
        /// </summary>
        public void ParseSnapshot(TelteLor.MiniJSON.JsonDic jsonDic_0)
        {
            if (jsonDic_0 == null)
            {
                this.pc_data = null;
                this.guardians = null;
            }
            else
            {
                TelteLor.MiniJSON.JsonDic jsonDic2 = jsonDic_0.GetDic("pc");//from server pc
                this.pc_data = new PcData();
                this.pc_data.Parse(jsonDic2);

                //아이템 한번에 처리.
                System.Collections.Generic.List<object> list0 = jsonDic_0.GetArray("equips");
                System.Collections.Generic.List<object> list11 = jsonDic_0.GetArray("items");
                //manage basic item.
                this.pc_data.ParseItems(list0, list11);

                //set skill data.
                //1.step 패시브 스킬.
                System.Collections.Generic.List<object> list2 = jsonDic_0.GetArray("skill_selected");
                //2.step 엑티브 스킬.
                System.Collections.Generic.List<object> list3 = jsonDic_0.GetArray("skill_active");
                // ParseActiveSkills runs before ParseSelectedSkills, even though the selected list
                // is read from the JSON first.
                this.pc_data.ParseActiveSkills(list3);

                this.pc_data.ParseSelectedSkills(list2);

                System.Collections.Generic.List<object> list4 = jsonDic_0.GetArray("guardians");
                this.guardians = ParseGuardians(list4);
            }
        }

        /// <summary>
        /// Returns null for a null list and an empty array for an empty one. An entry whose
        /// guardian_uid is 0 becomes a null element, so positions match the input: uids {11, 0, 42}
        /// give {guardian 11, null, guardian 42}.
        /// </summary>
        public GuardianData[] ParseGuardians(List<object> guardians)
        {
            if (guardians == null)
            {
                return null;
            }
            List<GuardianData> list = new List<GuardianData>();
            list.Clear();
            if (guardians.Count != 0)
            {
                using (List<object>.Enumerator enumerator = guardians.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        // The direct cast throws InvalidCastException if an element is not a
                        // JsonDic.
                        TelteLor.MiniJSON.JsonDic jsonDic = (TelteLor.MiniJSON.JsonDic)enumerator.Current;
                        if (jsonDic.GetInt("guardian_uid") == 0)
                        {
                            list.Add(null);
                        }
                        else
                        {
                            GuardianData item = new GuardianData();
                            item.Parse(jsonDic);
                            list.Add(item);
                        }
                    }
                }
            }
            return list.ToArray();
        }
    }
}
