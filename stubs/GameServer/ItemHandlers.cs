// Stand-in for the game's server: a character's items (wear, take off, use, use a charge, make of pieces, open a chest, the controlled events, enchant, set a socket stone,
// take a socket stone out, change a stone's option, cut a stone, sell, throw away, more bag slots, reforge, give back challenge tries, where an item is had) and the blacksmith's decomposition (timed with its slots, or at once); rules are the seed's item_data, decomposition and reforge_cost_cash.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        /// <summary>The current character's item of that uid, and the character.</summary>
        JsonObject Item(Call c, out Pc pc)
        {
            pc = c.Me.FindPc(c.Me.LastPlayedPc);
            long uid = (long)c.Req["item_uid"];
            JsonNode item = pc.Data["items"].AsArray().FirstOrDefault(i => (long)i["item_uid"] == uid);
            if (item == null) throw new Fail("no such item");
            return item.AsObject();
        }

        /// <summary>The current character's item "item_uid": in the bag, or in a socket of the bag's item "parent_uid".</summary>
        JsonObject BagOrSocketItem(Call c, out Pc pc)
        {
            pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonArray bag = pc.Data["items"].AsArray();
            JsonNode parent = c.Req["parent_uid"] == null ? null : bag.FirstOrDefault(i => (long)i["item_uid"] == (long)c.Req["parent_uid"]);
            JsonArray holder = parent == null ? bag : parent["sockets"]?.AsArray() ?? new JsonArray();
            JsonNode item = holder.FirstOrDefault(i => (long)i["item_uid"] == (long)c.Req["item_uid"]);
            if (item == null) throw new Fail("no such item");
            return item.AsObject();
        }

        JsonObject ItemData(JsonObject item)
        {
            return s.Rules["item_data"][((int)item["item_ref_id"]).ToString()].AsObject();
        }

        static JsonObject Items(Pc pc)
        {
            return new JsonObject { ["items"] = pc.Data["items"].DeepClone(), ["equip_slots"] = pc.Data["equip_slots"].DeepClone() };
        }

        /// <summary>Wears the item in its slot, in place of what the slot held; the character's class and level must allow it.</summary>
        public JsonObject equip_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonObject data = ItemData(item);
            if (data["equip_slot"] == null) throw new Fail("not equipment");
            if ((int)data["class_type"] != pc["class_type"]) throw new Fail("not for this class");
            if ((int)data["use_level"] > pc.Level) throw new Fail("level too low");
            JsonArray slots = pc.Data["equip_slots"].AsArray();
            int slot = (int)data["equip_slot"];
            JsonNode worn = slots.FirstOrDefault(e => (int)e["slot"] == slot);
            if (worn != null) slots.Remove(worn);
            slots.Add(new JsonObject { ["slot"] = slot, ["item_uid"] = item["item_uid"].DeepClone() });
            return Items(pc);
        }

        /// <summary>Takes the item off (back to the bag).</summary>
        public JsonObject unequip_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonArray slots = pc.Data["equip_slots"].AsArray();
            JsonNode worn = slots.FirstOrDefault(e => (long)e["item_uid"] == (long)item["item_uid"]);
            if (worn == null) throw new Fail("not equipped");
            slots.Remove(worn);
            return Items(pc);
        }

        /// <summary>Takes the stone out of the item's socket (1 to 3) into the bag.</summary>
        public JsonObject unequip_socket_stone_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            int slot = c.Int("slot");
            JsonArray sockets = item["sockets"]?.AsArray() ?? new JsonArray();
            JsonNode stone = sockets.FirstOrDefault(x => (int)x["slot"] == slot);
            if (stone == null) throw new Fail("empty socket");
            sockets.Remove(stone);
            stone.AsObject().Remove("slot");
            pc.Data["items"].AsArray().Add(stone);
            return Items(pc);
        }

        /// <summary>
        /// Enchants the item (in the bag, or a stone in a socket of the bag's item "parent_uid")
        /// with up to three materials from the bag: each material costs its enchant money (plus
        /// its own exp for equipment) times item_enchant_fee_const in gold, rounded half up, and
        /// gives its enchant exp plus its own exp; the level follows the exp table up to the
        /// item's max. The materials are used up (one of a stack).
        /// </summary>
        public JsonObject enchant_item_req(Call c)
        {
            JsonObject target = BagOrSocketItem(c, out Pc pc);
            JsonArray bag = pc.Data["items"].AsArray();
            long targetUid = (long)target["item_uid"];
            JsonObject data = ItemData(target);
            int level = (int?)target["enchant"] ?? 0;
            if (level >= (int)data["max_enchant"]) throw new Fail("max level");

            double price = 0;
            long exp = 0;
            System.Collections.Generic.List<JsonNode> mats = new System.Collections.Generic.List<JsonNode>();
            foreach (JsonNode uid in c.Req["material_uids"].AsArray())
            {
                JsonNode mat = bag.FirstOrDefault(i => (long)i["item_uid"] == (long)uid && (long)uid != targetUid);
                if (mat == null || mats.Contains(mat)) throw new Fail("no such material");
                if (pc.Data["equip_slots"].AsArray().Any(e => (long)e["item_uid"] == (long)uid)) throw new Fail("equipped item");
                JsonObject md = ItemData(mat.AsObject());
                long own = (long?)mat["exp"] ?? 0;
                price += ((int?)md["enchant_money"] ?? 0) + (md["equip_slot"] != null ? own : 0);
                exp += ((int?)md["enchant_exp"] ?? 0) + own;
                mats.Add(mat);
            }
            if (mats.Count == 0) throw new Fail("no material");
            int cost = (int)(price * (double)s.Rules["item_enchant_fee_const"] + 0.5);
            if (c.Me.Gold < cost) throw new Fail("not enough gold");
            c.Me.Gold -= cost;
            foreach (JsonNode mat in mats) TakeOne(pc, mat);

            exp += (long?)target["exp"] ?? 0;
            JsonArray table = s.Rules["enchant_level_exp"].AsArray();
            while (level < (int)data["max_enchant"] && level < table.Count && exp >= (long)table[level]) level++;
            target["exp"] = exp;
            target["enchant"] = level;
            JsonObject answer = Items(pc);
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>Turns the stone (in the bag, or in a socket of the bag's item "parent_uid") to its effect "option" (1 to its
        /// item_data socket_effects), for the seed's socket_option_change row of the stone and its socket count: its gold and that
        /// many change stones.</summary>
        public JsonObject change_socket_option_req(Call c)
        {
            JsonObject stone = BagOrSocketItem(c, out Pc pc);
            JsonObject rule = s.Rules["socket_option_change"].AsObject();
            JsonNode row = rule[(int)stone["item_ref_id"] + ":" + (stone["sockets"]?.AsArray().Count ?? 0)];
            if (row == null) throw new Fail("can't change");
            int option = c.Int("option");
            if (option < 1 || option > ((int?)ItemData(stone)["socket_effects"] ?? 0)) throw new Fail("no such option");
            JsonNode mats = pc.Data["items"].AsArray().FirstOrDefault(i => (int)i["item_ref_id"] == (int)rule["material_ref_id"]);
            int need = (int)row["require_item_count"];
            if (mats == null || ((int?)mats["count"] ?? 1) < need) throw new Fail("not enough material");
            if (c.Me.Gold < (int)row["cost"]) throw new Fail("not enough gold");
            c.Me.Gold -= (int)row["cost"];
            for (int i = 0; i < need; i++) TakeOne(pc, mats);
            stone["option"] = option;
            JsonObject answer = Items(pc);
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>Sets the bag's stone "stone_uid" in the item's socket "slot" (1 to 3): the stone's item_data socket_option
        /// is the equip_slot it fits; an empty socket costs the seed's socket_slot_open_cost of the item in gold, a held stone
        /// goes back into the bag.</summary>
        public JsonObject equip_socket_stone_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonObject data = ItemData(item);
            if (data["equip_slot"] == null) throw new Fail("not equipment");
            int slot = c.Int("slot");
            if (slot < 1 || slot > 3) throw new Fail("no such socket");
            JsonArray bag = pc.Data["items"].AsArray();
            JsonNode stone = bag.FirstOrDefault(i => (long)i["item_uid"] == (long)c.Req["stone_uid"]);
            if (stone == null) throw new Fail("no such stone");
            JsonNode fits = ItemData(stone.AsObject())["socket_option"];
            if (fits == null) throw new Fail("not a socket stone");
            if ((int)fits != (int)data["equip_slot"]) throw new Fail("doesn't fit");
            if (item["sockets"] == null) item["sockets"] = new JsonArray();
            JsonArray sockets = item["sockets"].AsArray();
            JsonNode held = sockets.FirstOrDefault(x => (int)x["slot"] == slot);
            if (held == null)
            {
                int cost = (int?)s.Rules["socket_slot_open_cost"][((int)item["item_ref_id"]).ToString()] ?? 0;
                if (c.Me.Gold < cost) throw new Fail("not enough gold");
                c.Me.Gold -= cost;
            }
            else
            {
                sockets.Remove(held);
                held.AsObject().Remove("slot");
                bag.Add(held);
            }
            bag.Remove(stone);
            stone["slot"] = slot;
            sockets.Add(stone);
            JsonObject answer = Items(pc);
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>Cuts one of the stone material into the socket stone of its item_data "socket_stone"; "item_uid" is the new stone's.</summary>
        public JsonObject make_socket_stone_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode makes = ItemData(item)["socket_stone"];
            if (makes == null) throw new Fail("not a stone material");
            TakeOne(pc, item);
            JsonNode uid = GiveItem(pc, (int)makes, 1)["item_uid"].DeepClone();
            JsonObject answer = Items(pc);
            answer["item_uid"] = uid;
            return answer;
        }

        /// <summary>Uses one of the item (its item_data "use": energy, rp or hp it gives, up to the maximum; gold, cash,
        /// friendship points; exp, a level for each level * exp_per_level up to pc_max_level).</summary>
        public JsonObject use_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode use = ItemData(item)["use"];
            if (use == null) throw new Fail("can't use");
            foreach (string stat in new[] { "energy", "rp", "hp" })
                if (use[stat] != null) pc[stat] = System.Math.Min(pc[stat] + (int)use[stat], pc["max_" + stat]);
            if (use["gold"] != null) c.Me.Gold += (int)use["gold"];
            if (use["cash"] != null) c.Me.Cash += (int)use["cash"];
            if (use["friendship_point"] != null) c.Me.FriendshipPoint += (int)use["friendship_point"];
            if (use["exp"] != null)
            {
                if (pc.Level >= s.Rule("pc_max_level")) throw new Fail("max level");
                long exp = (long)pc.Data["exp"] + (int)use["exp"];
                while (pc.Level < s.Rule("pc_max_level") && exp >= (long)pc.Level * s.Rule("exp_per_level"))
                {
                    exp -= (long)pc.Level * s.Rule("exp_per_level");
                    pc["level"] = pc.Level + 1;
                    pc["passive_skill_point"] += 1;
                    pc["max_hp"] += s.Rule("hp_per_level");
                    pc["hp"] = pc["max_hp"];
                }
                pc.Data["exp"] = exp;
            }
            TakeOne(pc, item);
            JsonObject answer = Items(pc);
            answer["_pc"] = pc.ToJson();
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>Uses one of a charge item (item_data "charge"): the hp it gives, up to the maximum; a battle-finish charge
        /// ("battle": 0) counts on the VIP record's charge_count, at most its level's benefit 11 (social vip_benefits) a day.</summary>
        public JsonObject use_charge_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode charge = ItemData(item)["charge"];
            if (charge == null) throw new Fail("can't use");
            if (charge["hp"] != null) pc["hp"] = System.Math.Min(pc["hp"] + (int)charge["hp"], pc["max_hp"]);
            if (charge["battle"] != null && (int)charge["battle"] == 0)
            {
                JsonObject vip = c.Me.Vip ??= new JsonObject { ["vip_level"] = 0, ["vip_point"] = 0 };
                int used = (int?)vip["charge_count"] ?? 0;
                int limit = (int?)Social["vip_benefits"][((int)vip["vip_level"]).ToString()]?["11"] ?? 0;
                if (used >= limit) throw new Fail("charge limit");
                vip["charge_count"] = used + 1;
            }
            TakeOne(pc, item);
            JsonObject answer = Items(pc);
            answer["_pc"] = pc.ToJson();
            if (c.Me.Vip != null) answer["user_vip"] = UserVip(c.Me);
            return answer;
        }

        /// <summary>Makes the item of the pieces' item_data "combine" (its item_ref_id) of that many pieces; "result_item" is it.</summary>
        public JsonObject combine_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode combine = ItemData(item)["combine"];
            if (combine == null) throw new Fail("can't combine");
            int need = (int)combine["count"];
            int have = (int?)item["count"] ?? 1;
            if (have < need) throw new Fail("not enough pieces");
            if (have == need) pc.Data["items"].AsArray().Remove(item);
            else item["count"] = have - need;
            JsonObject made = GiveItem(pc, (int)combine["item_ref_id"], 1);
            JsonObject answer = Items(pc);
            answer["result_item"] = made.DeepClone();
            return answer;
        }

        /// <summary>The events the server controls (rules "controlled_events": window, and an event shop's drop group and pay item).</summary>
        public JsonObject load_controlled_event_req(Call c)
        {
            return new JsonObject { ["events"] = s.Rules["controlled_events"]?.DeepClone() ?? new JsonArray() };
        }

        static void TakeOne(Pc pc, JsonNode item)
        {
            int n = (int?)item["count"] ?? 1;
            if (n > 1) item["count"] = n - 1;
            else pc.Data["items"].AsArray().Remove(item);
        }

        /// <summary>Puts count of the item into the bag: a stackable one (item_data "stackable") onto the stack the bag holds, else
        /// as a new entry; the bag's entry.</summary>
        JsonObject GiveItem(Pc pc, int refId, int count)
        {
            JsonArray bag = pc.Data["items"].AsArray();
            JsonObject entry = (int?)s.Rules["item_data"][refId.ToString()]?["stackable"] == 1 ? bag.FirstOrDefault(i => (int)i["item_ref_id"] == refId)?.AsObject() : null;
            if (entry != null) entry["count"] = ((int?)entry["count"] ?? 1) + count;
            else bag.Add(entry = new JsonObject { ["item_uid"] = s.NewItemUid(), ["item_ref_id"] = refId, ["count"] = count });
            return entry;
        }

        /// <summary>Opens one chest: its item_data "chest" items go into the bag; "item_count" lists them by uid.</summary>
        public JsonObject open_chest_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode chest = ItemData(item)["chest"];
            if (chest == null) throw new Fail("not a chest");
            TakeOne(pc, item);
            JsonArray given = new JsonArray();
            foreach (JsonNode content in chest.AsArray())
            {
                JsonObject got = GiveItem(pc, (int)content["item_ref_id"], (int)content["count"]);
                given.Add(new JsonObject { ["item_uid"] = got["item_uid"].DeepClone(), ["count"] = content["count"].DeepClone() });
            }
            JsonObject answer = Items(pc);
            answer["item_count"] = given;
            return answer;
        }

        /// <summary>Sells that many of the item for its price each; a worn item can't be sold.</summary>
        public JsonObject sell_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            if (pc.Data["equip_slots"].AsArray().Any(e => (long)e["item_uid"] == (long)item["item_uid"])) throw new Fail("equipped item");
            int count = c.Int("count");
            int have = (int?)item["count"] ?? 1;
            if (count < 1 || count > have) throw new Fail("invalid count");
            c.Me.Gold += (int)ItemData(item)["sell_price"] * count;
            if (count == have) pc.Data["items"].AsArray().Remove(item);
            else item["count"] = have - count;
            JsonObject answer = Items(pc);
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>More bag slots for the current character, for cash.</summary>
        public JsonObject expand_inventory_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            int cost = s.Rule("inventory_expand_cost");
            if (c.Me.Cash < cost) throw new Fail("not enough cash");
            c.Me.Cash -= cost;
            pc.Data["inventory_size"] = (int)pc.Data["inventory_size"] + s.Rule("inventory_expand_step");
            return new JsonObject { ["inventory_size"] = pc.Data["inventory_size"].DeepClone(), ["_user_game"] = c.Me.UserGame() };
        }

        /// <summary>
        /// Starts breaking the item into the chosen count of results ("grade:enchant:skill:count"
        /// row): the gold is paid and the item leaves the bag; one decomposition a character.
        /// </summary>
        public JsonObject decompose_start_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            if (pc.Data["decompose"] != null) throw new Fail("already decomposing");
            int count = c.Int("count");
            if (count < 1 || count > c.Me.DecomposeSlots(s)) throw new Fail("slot locked");
            if (pc.Data["equip_slots"].AsArray().Any(e => (long)e["item_uid"] == (long)item["item_uid"])) throw new Fail("equipped item");
            JsonNode row = DecomposeRow(item, count);
            if (c.Me.Gold < (int)row["required_gold"]) throw new Fail("not enough gold");
            c.Me.Gold -= (int)row["required_gold"];
            pc.Data["items"].AsArray().Remove(item);
            pc.Data["decompose"] = new JsonObject
            {
                ["item"] = item, ["start_time"] = State.Time(s.Now), ["minutes"] = (int)row["required_time"] / 60.0,
                ["result_item_ref_id"] = row["result_item_ref_id"].DeepClone(), ["result_count"] = row["result_count"].DeepClone()
            };
            return Decompose(c.Me, pc);
        }

        /// <summary>The decomposition row ("grade:enchant:skill:count") of the item for that count of results.</summary>
        JsonNode DecomposeRow(JsonObject item, int count)
        {
            JsonObject data = ItemData(item);
            string key = (int)data["grade"] + ":" + ((int?)item["enchant"] ?? 0) + ":" + ((int?)data["skill"] ?? 0) + ":" + count;
            JsonNode row = s.Rules["decomposition"][key];
            if (row == null) throw new Fail("can't decompose");
            return row;
        }

        JsonObject Decompose(Account me, Pc pc)
        {
            JsonObject answer = Items(pc);
            answer["_decompose"] = pc.Data["decompose"]?.DeepClone();
            answer["_user_game"] = me.UserGame();
            return answer;
        }

        System.DateTime DecomposeEnd(JsonNode d)
        {
            return System.DateTime.Parse((string)d["start_time"]).AddMinutes((double)d["minutes"]);
        }

        /// <summary>Finishes the decomposition now for a cash per started min_per_cash minutes left.</summary>
        public JsonObject decompose_now_complete_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonNode d = pc.Data["decompose"];
            if (d == null) throw new Fail("not decomposing");
            double left = (DecomposeEnd(d) - s.Now).TotalMinutes;
            long cost = left <= 0 ? 0 : (long)System.Math.Ceiling(left / s.Rule("min_per_cash"));
            if (c.Me.Cash < cost) throw new Fail("not enough cash");
            c.Me.Cash -= cost;
            d["start_time"] = State.Time(s.Now.AddMinutes(-(double)d["minutes"]));
            return Decompose(c.Me, pc);
        }

        /// <summary>Takes the finished decomposition's results into the bag.</summary>
        public JsonObject decompose_take_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonNode d = pc.Data["decompose"];
            if (d == null) throw new Fail("not decomposing");
            if (DecomposeEnd(d) > s.Now) throw new Fail("not finished");
            GiveItem(pc, (int)d["result_item_ref_id"], (int)d["result_count"]);
            pc.Data.Remove("decompose");
            return Decompose(c.Me, pc);
        }

        /// <summary>One more decomposition slot, for the fee times the new slot's number in cash.</summary>
        public JsonObject expand_decompose_slot_req(Call c)
        {
            Account me = c.Me;
            int slots = me.DecomposeSlots(s);
            if (slots >= s.Rule("max_decompose_slot_count")) throw new Fail("max slots");
            long cost = s.Rule("increasing_fee_of_max_decomposing_slot_count") * (slots + 1);
            if (me.Cash < cost) throw new Fail("not enough cash");
            me.Cash -= cost;
            me.ExtraDecomposeSlots++;
            return Decompose(me, me.FindPc(me.LastPlayedPc));
        }

        bool Worn(Pc pc, JsonObject item)
        {
            return pc.Data["equip_slots"].AsArray().Any(e => (long)e["item_uid"] == (long)item["item_uid"]);
        }

        /// <summary>
        /// Breaks the equipment down at once into its decomposition row for one result (the row's
        /// gold paid); the stones in its sockets come back too. "result_items" lists what it gave.
        /// </summary>
        public JsonObject decompose_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            if (Worn(pc, item)) throw new Fail("equipped item");
            JsonNode row = DecomposeRow(item, 1);
            if (c.Me.Gold < (int)row["required_gold"]) throw new Fail("not enough gold");
            c.Me.Gold -= (int)row["required_gold"];
            JsonArray bag = pc.Data["items"].AsArray();
            bag.Remove(item);
            JsonArray given = new JsonArray();
            JsonObject got = GiveItem(pc, (int)row["result_item_ref_id"], (int)row["result_count"]);
            given.Add(new JsonObject { ["item_uid"] = got["item_uid"].DeepClone(), ["count"] = row["result_count"].DeepClone() });
            foreach (JsonNode stone in item["sockets"]?.AsArray() ?? new JsonArray())
            {
                JsonObject back = stone.DeepClone().AsObject();
                back.Remove("slot");
                bag.Add(back);
                given.Add(new JsonObject { ["item_uid"] = back["item_uid"].DeepClone(), ["count"] = 1 });
            }
            JsonObject answer = Items(pc);
            answer["result_items"] = given;
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>
        /// Reforges equipment into the current character's: the best grade not above the item's
        /// among its class's equipment of the same slot it can wear at its level (the lowest ref id of that grade),
        /// for reforge_cost_cash times the item's grade in cash. The item keeps its uid, sockets
        /// and enchant (up to the new item's max).
        /// </summary>
        public JsonObject reforge_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonObject data = ItemData(item);
            if (data["equip_slot"] == null) throw new Fail("not equipment");
            if (Worn(pc, item)) throw new Fail("equipped item");
            int grade = (int)data["grade"];
            var into = s.Rules["item_data"].AsObject()
                .Where(e => e.Value["equip_slot"] != null && (int)e.Value["equip_slot"] == (int)data["equip_slot"] && (int)e.Value["class_type"] == pc["class_type"]
                    && (int)e.Value["use_level"] <= pc.Level && (int)e.Value["grade"] <= grade && e.Key != ((int)item["item_ref_id"]).ToString())
                .OrderByDescending(e => (int)e.Value["grade"]).ThenBy(e => int.Parse(e.Key)).FirstOrDefault();
            if (into.Value == null) throw new Fail("can't reforge");
            int cost = s.Rule("reforge_cost_cash") * grade;
            if (c.Me.Cash < cost) throw new Fail("not enough cash");
            c.Me.Cash -= cost;
            item["item_ref_id"] = int.Parse(into.Key);
            item["enchant"] = System.Math.Min((int?)item["enchant"] ?? 0, (int)into.Value["max_enchant"]);
            JsonObject answer = Items(pc);
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        /// <summary>Throws that many of the item away; a worn item can't be (its stones go with it).</summary>
        public JsonObject break_item_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            if (Worn(pc, item)) throw new Fail("equipped item");
            int count = c.Int("count");
            int have = (int?)item["count"] ?? 1;
            if (count < 1 || count > have) throw new Fail("invalid count");
            if (count == have) pc.Data["items"].AsArray().Remove(item);
            else item["count"] = have - count;
            return Items(pc);
        }

        /// <summary>Uses one of the item: its item_data try_count gives back that many tries of the challenge mode, up to the mode's max.</summary>
        public JsonObject extend_stage_try_count_req(Call c)
        {
            JsonObject item = Item(c, out Pc pc);
            JsonNode tries = ItemData(item)["try_count"];
            if (tries == null) throw new Fail("can't use");
            int max = (int)s.ChallengeMode["max_count"];
            if (c.Me.ChallengeCount >= max) throw new Fail("challenge count is full");
            c.Me.ChallengeCount = System.Math.Min(c.Me.ChallengeCount + (int)tries, max);
            TakeOne(pc, item);
            JsonObject answer = Items(pc);
            answer["challenge_info"] = ChallengeJson(c.Me);
            return answer;
        }

        /// <summary>Where an item can be had: the maps that drop it, the chests that hold it, whether the goblin shop sells it.</summary>
        public JsonObject get_item_from_where_req(Call c)
        {
            int refId = c.Int("item_ref_id");
            JsonArray maps = new JsonArray();
            foreach (var m in s.Maps.OrderBy(m => m.Key))
                if (m.Value["drops"] != null && m.Value["drops"].AsArray().Any(d => (int)d["item_ref_id"] == refId)) maps.Add(m.Key);
            JsonArray chests = new JsonArray();
            foreach (var e in s.Rules["item_data"].AsObject())
                if (e.Value["chest"] != null && e.Value["chest"].AsArray().Any(d => (int)d["item_ref_id"] == refId)) chests.Add(int.Parse(e.Key));
            bool shop = s.Rules["goblin_shop"]["products"].AsArray().Any(p => (int)p["product_id"] == refId);
            return new JsonObject { ["maps"] = maps, ["chests"] = chests, ["shop"] = shop };
        }
    }

    public sealed partial class Account
    {
        public int ExtraDecomposeSlots;
        public int DecomposeSlots(State s) { return s.Rule("decompose_slot_count") + ExtraDecomposeSlots; }
    }
}
