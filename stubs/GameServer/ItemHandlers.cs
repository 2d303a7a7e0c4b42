// Stand-in for the game's server: a character's items — wearing one in its slot, taking it off. Item rules (slot, class, level, price) are the seed's "item_data".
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
    }
}
