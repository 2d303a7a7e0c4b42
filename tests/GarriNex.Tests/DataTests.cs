/*
 * Loads the design tables and checks their lookups against the shipped JSON files, the loader's
 * handling of broken files, the patch flags and the parsers that turn server JSON into models.
 * Each test builds on the constructor, which resets state, hooks the log and loads every table
 * before the test runs. Most assertions read fixed rows from the shipped data, and many also check
 * the exact error or warning text a failed lookup logs. The mercenary tests build their input with
 * the Slot helper, which compresses and encodes a snapshot the way the server sends it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using GarriNex.SandBox;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The design data: the boot's load, each table's lookups on the shipped files, the patch flags and the JSON models.</summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// Errors and warnings the code under test logs, kept apart so tests can assert on each;
        /// xUnit makes a new instance per test, so both start empty.
        /// </summary>
        readonly List<string> errors = new List<string>(), warnings = new List<string>();

        /// <summary>
        /// The handler is attached before LoadAll so that messages logged while loading the tables
        /// are captured too.
        /// </summary>
        public DataTests()
        {
            Engine.Reset();
            Application.logMessageReceived += OnLog;
            RefData.GetInstance().LoadAll();
        }

        /// <summary>
        /// The log event outlives this instance, so the handler is removed here; otherwise later
        /// tests would keep adding to this instance's lists.
        /// </summary>
        public void Dispose() { Application.logMessageReceived -= OnLog; }

        /// <summary>
        /// Log types other than Error and Warning are ignored.
        /// </summary>
        void OnLog(string text, string trace, LogType type)
        {
            if (type == LogType.Error) errors.Add(text);
            else if (type == LogType.Warning) warnings.Add(text);
        }

        /// <summary>
        /// The shipped tables, one JSON object per file, copied beside the test binaries.
        /// </summary>
        static string DataDir { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "data"); } }

        [Fact]
        public void BootLoadsEveryShippedTable()
        {
            // A local handler collects every message, because the load summary is an ordinary log
            // line rather than an error or a warning.
            Sdk.Boot();
            List<string> logs = new List<string>();
            Application.LogCallback cb = (text, trace, type) => logs.Add(text);
            Application.logMessageReceived += cb;
            try
            {
                new GameObject("AppControl").AddComponent<AppControl>();
                // Blocks until the summary line appears; the handler is removed in finally even if
                // the wait throws.
                Sdk.Wait(() => logs.Any(l => l.StartsWith("Data tables")));
            }
            finally { Application.logMessageReceived -= cb; }

            // The expected summary comes from the files themselves: the table count is the number
            // of files and the row count is the sum of each file's top-level keys, e.g. files with
            // 3 and 5 keys give "Data tables : 2 tables, 8 rows".
            string[] files = Directory.GetFiles(DataDir, "*.json");
            int rows = files.Sum(f => ((JsonDic)Json.Deserialize(File.ReadAllText(f))).Count);
            Assert.Contains("Data tables : " + files.Length + " tables, " + rows + " rows", logs);
            foreach (string f in files)
                Assert.NotNull(RefData.GetInstance().GetRefTableData(Path.GetFileNameWithoutExtension(f)));
            // None of the shipped tables may have produced a loader error.
            Assert.DoesNotContain(errors, e => e.Contains("ref table"));

            // An unknown table name returns null and logs a miss instead of throwing.
            Assert.Null(RefData.GetInstance().GetRefTableData("ref_nothing"));
            Assert.Contains("no ref table : ref_nothing", errors);
        }

        [Fact]
        public void LoaderLeavesOutTablesThatDoNotParseAndSkipsUnknownColumns()
        {
            // A unique temporary folder, so parallel or repeated runs do not share files.
            string root = Path.Combine(Path.GetTempPath(), "garrinex-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "data"));
            // The JSON is cut off after its first key, so the whole file fails to parse.
            File.WriteAllText(Path.Combine(root, "data", "ref_craft.json"), "{ \"1001\": ");
            File.WriteAllText(Path.Combine(root, "data", "ref_shop_bundle.json"), "{ \"x\": { \"bundle_type\": 1 } }");
            // The floor column holds a string here, which fails the row.
            File.WriteAllText(Path.Combine(root, "data", "ref_map.json"), "{ \"7\": { \"floor\": \"high\" } }");
            // The colour column matches no field in the record type.
            File.WriteAllText(Path.Combine(root, "data", "ref_game_text.json"), "{ \"7\": { \"name\": \"seven\", \"colour\": \"red\" } }");
            // Inserted at the front of the roots so these files are found before the shipped
            // tables of the same names.
            Resources.roots.Insert(0, root);
            RefData data = new RefData();
            // The root is removed and the folder deleted even if loading throws, so no other test
            // sees these files.
            try { data.LoadAll(); }
            finally { Resources.roots.Remove(root); Directory.Delete(root, true); }

            // A bad row drops the whole table, not just that row.
            Assert.Null(data.GetRefTableData("ref_craft"));
            Assert.Contains("ref table is not a json object : ref_craft", errors);
            Assert.Null(data.GetRefTableData("ref_shop_bundle"));
            Assert.Contains(errors, e => e.StartsWith("ref table ref_shop_bundle row x : "));
            Assert.Null(data.GetRefTableData("ref_map"));
            Assert.Contains(errors, e => e.StartsWith("ref table ref_map row 7 : "));
            // An unknown column only warns: the table is kept and its known columns are still
            // read.
            Assert.Contains("ref_game_text : no column colour", warnings);
            Assert.Equal("seven", ((RefGameText)data.GetRefTableData("ref_game_text")).Get(7).name);
            // Three tables are dropped (craft, shop bundle, map); the game text table still counts
            // because only a column was skipped.
            Assert.Equal(Directory.GetFiles(DataDir, "*.json").Length - 3, data.GetTableCount());
        }

        [Fact]
        public void CraftRuneAndGuardianPointTablesFindRowsBySecureAndPlainKeys()
        {
            RefCraft craft = RefCraft.GetInstance();
            // The argument works as a bit mask: with bit 1 cleared (0b0101) row 1002 drops out and
            // only 1001 is left.
            Assert.Equal(new[] { 1001, 1002 }, craft.GetList(0b0111).Select(r => r.craft_ref_id));
            Assert.Equal(new[] { 1001 }, craft.GetList(0b0101).Select(r => r.craft_ref_id));
            Assert.Equal("Mage Staff", craft.FindCraftData(1002).craft_name);
            Assert.Null(craft.FindCraftData(9));

            // The explicit casts turn the stored field into a plain number for the comparison.
            Assert.Equal(300L, (long)RefRuneGradeInfoV1.GetInstance().Get(2).enchant_cost);
            Assert.Null(RefRuneGradeInfoV1.GetInstance().Get(9));
            // Guardian points take a two-part key; a pair with no row returns null.
            RefGuardianPoint.RefGuardianPoint_Record gp = RefGuardianPoint.GetInstance().Get(3, 2);
            Assert.Equal(250, (int)gp.guardian_point);
            Assert.Equal((byte)2, (byte)gp.usage_type);
            Assert.Null(RefGuardianPoint.GetInstance().Get(5, 1));
            Assert.Equal(1200L, (long)RefGuardianPointShop.GetInstance().Get(2).product_price);
            Assert.Null(RefGuardianPointShop.GetInstance().Get(3));
            Assert.Equal(2, RefGuardianPointShop.GetInstance().GetItemList().Length);
        }

        [Fact]
        public void AttendanceAndMercenaryTablesGroupAndOrderTheirRows()
        {
            RefDailyAttendanceReward att = RefDailyAttendanceReward.GetInstance();
            // Sorted before comparing, because the test does not depend on the order within a
            // month's group.
            Assert.Equal(new[] { 1, 2 }, att.Get(1).Select(r => r.days_to_reward).OrderBy(d => d));
            Assert.False(att.ContainsMonth(3));
            Assert.Null(att.Get(3));

            RefMercenaryReward reward = RefMercenaryReward.GetInstance();
            // The display list is ordered by base level.
            Assert.Equal(new short[] { 1, 10, 20, 30 }, reward.GetDisplayList().Select(r => r.base_level));
            int level;
            // Level 25 lies between the base levels 20 and 30, so the band that starts at 20,
            // third in the list, is chosen and 3 comes back in level.
            Assert.Equal(2, reward.FindLeveledReward(25, out level).reward_group_ref_id);
            Assert.Equal(3, level);
            // Level 0 is below the lowest base level 1, so nothing matches and level is set to 0.
            Assert.Null(reward.FindLeveledReward(0, out level));
            Assert.Equal(0, level);
            // Get needs an exact key, and 25 is not one of the base levels.
            Assert.Null(reward.Get(25));

            Assert.Equal(new[] { 1, 2 }, RefMercenaryRewardGroup.GetInstance().Get(1).Select(r => r.reward_index));
            Assert.Null(RefMercenaryRewardGroup.GetInstance().Get(3));
            // This table groups its rows in a linked list; the first node of group 2 holds the
            // reward.
            Assert.Equal(400001, RefMercenaryRewardGroupClient.GetInstance().Get(2).First.Value.reward_info);
            Assert.Null(RefMercenaryRewardGroupClient.GetInstance().Get(3));
            Assert.Equal(8, RefMercenaryNpcSpeech.GetInstance().Gets().Length);
        }

        [Fact]
        public void TheSponsorsSpeechReadsRoundsUntilAMalformedOneAndRepeatsTheLastUntilItsCount()
        {
            global::RivalNpcSpeech.SponsorSpeechData data = new global::RivalNpcSpeech.SponsorSpeechData();
            // Rounds are separated by ';' and a round's messages by ','. Parsing stops at "x:D"
            // because x is not a number, so "2:E" is never read: only rounds 0 and 1 are kept,
            // MaxRound is 2, and max_delay takes the cycle of 5.
            data.BuildData(new RefMercenaryNpcSpeech.RefMercenaryNpcSpeech_Record { cycle = 5, count = 4, speech_code = "0:A;1:B,C;x:D;2:E" });
            Assert.Equal((2, 5), (data.MaxRound, data.max_delay));
            Assert.Equal(new[] { "B", "C" }, data.GetCurRoundData(1).messages);
            // Rounds past the last parsed one reuse it until count: rounds 2 and 3 both return
            // round 1's data.
            Assert.Same(data.GetCurRoundData(1), data.GetCurRoundData(3));
            // Round 4 is not below the count of 4, so there is no data.
            Assert.Null(data.GetCurRoundData(4));
            Assert.Contains("not number", errors[0]);
        }

        [Fact]
        public void PvpSeasonRewardPrefersRankRangesThenTakesTheRateBand()
        {
            RefNewPvpSeasonRankReward t = RefNewPvpSeasonRankReward.GetInstance();
            // A rank inside a rank range takes that range's reward even with a rate; ranks outside
            // every range fall back to the band their rate falls in, as 40 at 3.0 and 4000 at 60.0
            // show.
            Assert.Equal(700, t.Get(3, 0.1).reward_value);
            Assert.Equal(300, t.Get(40, 3.0).reward_value);
            Assert.Equal(100, t.Get(4000, 60.0).reward_value);
            // The expected text spells out the range that holds rank 2.
            Assert.Equal("2위 ~ 3위", t.Get(2, 0)._MakeRankString());
            Assert.Equal(5, t.GetList().Length);
        }

        [Fact]
        public void ShopProductTablesFindByGroupAndProductAndLogMisses()
        {
            RefShopPremium premium = RefShopPremium.GetInstance();
            Assert.Equal(new[] { 1101, 1102 }, premium.GetRefDataList(11).Select(r => r.product_ref_id));
            Assert.Equal(12000, premium.GetRefData(1102).count);
            // Looks a product up by a second pair of values; a pair with no row returns null.
            Assert.Equal(1201, premium.FindRefData(3, 10).product_ref_id);
            Assert.Null(premium.FindRefData(3, 11));
            Assert.Equal(0.2f, premium.GetDiscountRate(1102));
            // An unknown product gives a discount rate of 0.
            Assert.Equal(0f, premium.GetDiscountRate(9));
            Assert.Null(premium.GetRefData(9));
            Assert.Contains("can't find ref data: 9", errors);

            RefShopPurchase purchase = RefShopPurchase.GetInstance();
            Assert.Equal(330, purchase.GetRefData(21, 2102).count);
            // 2201 belongs to group 22, as the next lines show, so asking for it under group 21
            // fails and logs.
            Assert.Null(purchase.GetRefData(21, 2201));
            Assert.Contains("can't find ref data: 2201", errors);
            Assert.Equal(22, purchase.GetProductGroupID(2201));
            // An unknown product gives group 0.
            Assert.Equal(0, purchase.GetProductGroupID(9));
            Assert.Equal(0.5f, purchase.GetDiscountRate(2201));
            Assert.Null(purchase.GetCashPackageGroup(99));
            Assert.Contains("there is no product group : 99", errors);

            Assert.Equal(2102, RefShopPurchaseAlternative.GetInstance().GetAlternative(2101));
            // A product with no alternative gives 0.
            Assert.Equal(0, RefShopPurchaseAlternative.GetInstance().GetAlternative(2102));
            Assert.Equal("icon_package", RefShopProductGroup.GetInstance().Get(22).icon);
            Assert.Null(RefShopProductGroup.GetInstance().Get(9));
        }

        [Fact]
        public void ShopBundlePeriodAndConditionTablesUseTheirCompositeKeys()
        {
            Assert.Equal(2, RefShopBundle.GetInstance().Get(5002).bundle_type);
            Assert.Null(RefShopBundle.GetInstance().Get(9));
            // A missing bundle logs the id it was asked for.
            Assert.Contains("rsbr is null - bundle_ref_id : 9", errors);

            RefShopBundleProductGroup bpg = RefShopBundleProductGroup.GetInstance();
            // Rows of one bundle come back in seq order, and a single row takes the bundle plus a
            // seq.
            Assert.Equal(new[] { 1, 2 }, bpg.Get(5001).Select(r => r.seq));
            Assert.Equal(21, bpg.Get(5001, 2).product_group_id);
            Assert.Null(bpg.Get(5002, 2));
            // The reverse lookup finds the bundle that contains a product group.
            Assert.Equal(5002, bpg.GetByProductGroupId(12).bundle_ref_id);
            Assert.Null(bpg.Get(9));
            Assert.Contains("list_bundle is null - bundle_ref_id : 9", errors);

            RefShopPeriod period = RefShopPeriod.GetInstance();
            Assert.Equal(6, period.GetRefData(11, 2).every_week_begin_day_of_week);
            Assert.Equal(2, period.GetConditionList(11).Count);
            // An unknown group gives an empty list rather than null.
            Assert.Empty(period.GetConditionList(9));
            Assert.Null(period.GetRefData(11, 3));
            // Composite keys are logged as both parts joined by a colon.
            Assert.Contains("can't find ref data: 11:3", errors);

            RefShopUserCondition cond = RefShopUserCondition.GetInstance();
            Assert.Equal("1", cond.GetRefData(2201, 2).condition_data);
            Assert.Equal(new[] { 1, 2 }, cond.GetConditionList(2201).Select(r => r.condition_index).OrderBy(i => i));
            Assert.Null(cond.GetRefData(2201, 3));
            Assert.Contains("can't find ref data: 2201:3", errors);
        }

        [Fact]
        public void SkillTablesSortByColumnAndLevelAndBuildWeightBands()
        {
            RefSkillActive active = RefSkillActive.GetInstance();
            // A column's rows come back in ref id order.
            Assert.Equal(new[] { 100001, 100002, 100003, 100004 }, active.GetList(1).Select(r => r.ref_id));
            // Row 2 of column 1 holds two skills, 100002 and 100003.
            Assert.Equal(new[] { 100002, 100003 }, active.GetRowList(1, 2).Select(r => r.ref_id));
            Assert.Equal(4, active.GetRowCount(1));
            // An unknown column counts 0 rows.
            Assert.Equal(0, active.GetRowCount(3));
            Assert.Equal(new[] { 200002 }, active.GetListWithoutDefaultSkill(2).Select(r => r.ref_id));
            Assert.Equal("skill_bash", active.FindSkill(100002).icon);
            Assert.Null(active.FindSkill(9));

            // Keys are running totals of the entries' weights and values are the entries: the
            // widths 3, 5 and 2 sum to 10, so value 2 owns the span from 3 up to 8.
            SortedList<int, int> bands = RefSkillActiveExclusiveSub.GetInstance().Get(100003);
            Assert.Equal(new[] { 3, 8, 10 }, bands.Keys);
            Assert.Equal(new[] { 1, 2, 3 }, bands.Values);
            Assert.Null(RefSkillActiveExclusiveSub.GetInstance().Get(100002));

            // This list keeps the table's own order, not the ref id order.
            Assert.Equal(new[] { 100004, 100002, 100003 }, RefSkillActiveSelect.GetInstance().GetList(1).Select(r => r.original_ref_id));
            Assert.Empty(RefSkillActiveSelect.GetInstance().GetList(3));
        }

        [Fact]
        public void MapsAndGameTextAnswerByRefIdAndLogUnknownIds()
        {
            RefMap.RefMap_Record map = RefMap.GetInstance().GetMap(1001102);
            Assert.Equal("map_forest_02", map.res_obj);
            Assert.Equal(RefMap.RefMap_Record.MAP_KIND_STONE, map.ribMapKind);
            // Season 100100 is padded to six digits, floor 1 is written as is and stage 2 is
            // padded to two digits, giving S100100.A1.stg02.
            Assert.Equal("S100100.A1.stg02", string.Format("S{0:000000}.A{1:0}.stg{2:00}", map.season_id, map.floor, map.stage));
            Assert.Null(RefMap.GetInstance().GetMap(9));
            Assert.Contains("can't find ref map : 9", errors);

            Assert.Equal("1시즌", RefGameText.GetName(map.season_id));
            // The id one past the season id holds this text.
            Assert.Equal("icon_season_100100", RefGameText.GetName(map.season_id + 1));
            // The description is filled in with the given name and level.
            Assert.Equal("보스 고블린 왕 레벨 5", RefGameText.GetDesc(map.ref_id, "고블린 왕", 5));
            Assert.Equal("고블린이 길을 막고 있다.", RefGameText.GetDesc(1001101));
            // An id with no text falls back to the id as a string and logs the miss.
            Assert.Equal("9", RefGameText.GetName(9));
            Assert.Contains("can't find game text : 9", errors);
        }

        [Fact]
        public void PatchFlagsAccumulateAcrossLoadsAndIgnoreANullConfig()
        {
            // Each load adds its patch names to those already known: the null in the next call
            // changes nothing and does not clear them.
            VersionConfig.LoadVersionConfig(new JsonDic { { "patch_list", new List<object> { "sub_quest_v2", "renewal_ai_skill" } } });
            VersionConfig.LoadVersionConfig(null);
            VersionConfig.LoadVersionConfig((JsonDic)Json.Deserialize("{\"patch_list\": [\"challenge_mode_ranking\"]}"));
            Assert.True(VersionConfig.IsPatchApplied("sub_quest_v2"));
            Assert.True(VersionConfig.IsPatchApplied("challenge_mode_ranking"));
            // Names are matched with their exact case.
            Assert.False(VersionConfig.IsPatchApplied("Sub_Quest_V2"));
            Assert.False(VersionConfig.IsPatchApplied("patch_never_listed"));
        }

        /// <summary>A mercenary slot as the server sends it, the snapshot base64 of zlib-compressed JSON ("" for none).</summary>
        static JsonDic Slot(string snapshot)
        {
            // An empty snapshot is sent as an empty string, not as an empty stream.
            string data = "";
            if (snapshot.Length > 0)
            {
                MemoryStream ms = new MemoryStream();
                // The stream is left open because the compressed bytes are only complete once the
                // compressor is disposed, and they are read from it after that.
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(Encoding.UTF8.GetBytes(snapshot));
                data = Convert.ToBase64String(ms.ToArray());
            }
            // Numbers are doubles, so the parsers must narrow them to their field types.
            return new JsonDic { ["slot_id"] = 2.0, ["npc_ref_id"] = 31.0, ["is_victory"] = 1.0, ["opponent_level"] = 25.0, ["snapshot_data"] = data };
        }

        [Fact]
        public void MercenaryOpponentRebuildsFromItsCompressedSnapshotAndKeepsOrClearsIt()
        {
            MercenaryOpponent mo = new MercenaryOpponent();
            mo.Parse(Slot("{\"pc\": {\"pc_uid\": 3, \"class_type\": 2, \"level\": 12, \"attack\": 90}, \"equips\": [{\"slot\": 1, \"item_uid\": 31}]," +
                " \"items\": [{\"item_uid\": 31, \"item_ref_id\": 4002}], \"skill_active\": [{\"skill_ref_id\": 200002, \"level\": 1}]," +
                " \"skill_selected\": [{\"slot_set_id\": 1, \"slot\": 2, \"skill_ref_id\": 200002}, {\"slot_set_id\": 5, \"slot\": 1, \"skill_ref_id\": 200003}]," +
                " \"guardians\": [{\"guardian_uid\": 41, \"ref_id\": 800002, \"level\": 5}, {\"guardian_uid\": 0}]}"));
            // One parse sets revision to 1 and narrows slot_id to short and is_victory to byte.
            Assert.Equal(new object[] { (short)2, 31, (byte)1, (short)25, 1 }, new object[] { mo.slot_id, mo.npc_ref_id, mo.is_victory, mo.opponent_level, mo.revision });
            Assert.Equal(12, mo.pc_data.GetLevel());
            Assert.Equal(90, mo.pc_data.GetStats().attack);
            Assert.Single(mo.pc_data.items);
            Assert.Equal(41L, mo.guardians[0].Uid);
            // A guardian entry with uid 0 becomes a null slot, which keeps the list positions.
            Assert.Null(mo.guardians[1]);
            // Only 200002 comes through, although slot set 5 names 200003.
            Assert.Equal(new[] { 200002 }, mo.skills.Select(k => k.ref_id));

            A.PlayerCharacter pc = mo.pc_data;
            // An empty snapshot keeps the earlier character object but still bumps the revision.
            mo.Parse(Slot(""));
            Assert.Same(pc, mo.pc_data);
            Assert.Equal(2, mo.revision);

            // A snapshot that is a JSON array rather than an object clears the character and the
            // guardians.
            mo.Parse(Slot("[1, 2]"));
            Assert.Null(mo.pc_data);
            Assert.Null(mo.guardians);
            Assert.Equal(3, mo.revision);
        }

        [Fact]
        public void UsedGuardiansAreKeptByUidUpdateAddsAndParseReplaces()
        {
            MercenaryUsedGuardian used = new MercenaryUsedGuardian();
            // Uids are kept as a set: the repeated 41 counts once, and the second update adds 43,
            // so three are held.
            used.Update((List<object>)Json.Deserialize("[{\"guardian_uid\": 41}, {\"guardian_uid\": 42}, {\"guardian_uid\": 41}]"));
            used.Update((List<object>)Json.Deserialize("[{\"guardian_uid\": 43}]"));
            Assert.Equal(3, used.set_used_guardian_uid.Count);
            A.Guardian g = new A.Guardian();
            g.Parse((JsonDic)Json.Deserialize("{\"guardian_uid\": 42, \"ref_id\": 800002, \"level\": 5, \"enchant\": 1}"));
            // A guardian is matched by its uid.
            Assert.True(used.IsUsedGuardian(g));

            // Parse replaces the set instead of adding to it, so 42 is no longer used.
            used.Parse((List<object>)Json.Deserialize("[{\"guardian_uid\": 43}]"));
            Assert.False(used.IsUsedGuardian(g));
            Assert.True(used.IsUsedGuardian(43L));
            Assert.Equal(4, used.revision);
        }

        [Fact]
        public void ModelParsersReadServerJsonNarrowAndBumpRevision()
        {
            GuildPermission gp = new GuildPermission();
            gp.Parse((JsonDic)Json.Deserialize("{\"guild_uid\": 77, \"grade\": 2, \"name\": \"부길드장\", \"permission\": 511}"));
            Assert.Equal(new object[] { 77, 2, "부길드장", 511 }, new object[] { gp.GuildUid, gp.Grade, gp.Name, gp.Permission });
            // This parser leaves the revision at 0.
            Assert.Equal(0, gp.revision);

            JsonDic mission = (JsonDic)Json.Deserialize("{\"slot_index\": 40000, \"mission_type\": 21, \"map_ref_id\": 1001102, \"target_ref_id\": 500002," +
                " \"current_count\": 3, \"goal_count\": 5, \"accepted\": 257, \"recieved_reward\": 0, \"reward_type\": 1, \"reward_ref_id\": 0, \"reward_value\": 300}");
            SubQuestMission sqm = new SubQuestMission();
            sqm.Parse(mission);
            sqm.Parse(mission);
            // 40000 does not fit in a short and wraps: 40000 − 65536 = −25536; accepted 257
            // likewise becomes 257 − 256 = 1 as a byte.
            Assert.Equal((short)-25536, sqm.slot_index);
            Assert.Equal((byte)1, sqm.accepted);
            Assert.Equal(1001102, sqm.map_ref_id);
            // Each of the two parses bumps the revision.
            Assert.Equal(2, sqm.revision);
            // A mission converts to its SubMissionQuest form with the reward fields carried over.
            SubMissionQuest as_mission = sqm;
            Assert.Equal(300, as_mission.reward_value);

            SubTrainQuest train = new SubTrainQuest();
            train.Parse((JsonDic)Json.Deserialize("{\"slot_index\": 2, \"train_ref_id\": 9001, \"train_type\": 1, \"current_count\": 1, \"goal_count\": 1," +
                " \"accepted\": 1, \"recieved_reward\": 1, \"reward_type\": 2, \"reward_ref_id\": 0, \"reward_value\": 50}"));
            Assert.Equal(9001, train.train_ref_id);
            Assert.Equal((byte)1, train.recieved_reward);
            Assert.Equal(1, train.revision);
        }
    }
}
