// Stand-in for the game's server: the character's goblin shop (its products drawn in turn from the seed's
// goblin_shop pool, bought for gold or cash, drawn again at the refresh time or for cash); rules are the seed's goblin_shop.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        JsonObject ShopRule { get { return s.Rules["goblin_shop"].AsObject(); } }

        /// <summary>Puts the next products of the pool on the shop's slots (the pool read in turn from where the last draw ended).</summary>
        void DrawShop(JsonObject shop)
        {
            JsonArray pool = ShopRule["products"].AsArray();
            int next = (int?)shop["next_product"] ?? 0;
            JsonArray products = new JsonArray();
            for (int slot = 1; slot <= (int)ShopRule["slots"]; slot++)
            {
                JsonObject p = pool[next % pool.Count].DeepClone().AsObject();
                p["slot"] = slot;
                p["product_group_id"] = (int)ShopRule["shop_group_id"];
                p["bought"] = false;
                products.Add(p);
                next++;
            }
            shop["next_product"] = next % pool.Count;
            shop["products"] = products;
        }

        /// <summary>The character's shop, drawn anew (its refresh count back to 0) once its refresh time passed.</summary>
        JsonObject Shop(Pc pc)
        {
            JsonObject shop = pc.Data["goblin_shop"]?.AsObject();
            if (shop == null)
            {
                shop = new JsonObject { ["opened_slot_index"] = (int)ShopRule["opened_slots"], ["shop_group_id"] = (int)ShopRule["shop_group_id"] };
                pc.Data["goblin_shop"] = shop;
            }
            if (shop["reserved_refresh_time"] == null || DateTime.Parse((string)shop["reserved_refresh_time"]) <= s.Now)
            {
                DrawShop(shop);
                shop["refresh_count"] = 0;
                shop["reserved_refresh_time"] = State.Time(s.Now.AddHours((int)ShopRule["refresh_hours"]));
            }
            return shop;
        }

        JsonObject ShopAnswer(Call c, Pc pc)
        {
            JsonObject answer = Items(pc);
            answer["_goblin_shop"] = Shop(pc).DeepClone();
            answer["_user_game"] = c.Me.UserGame();
            return answer;
        }

        public JsonObject load_goblin_shop_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            return ShopAnswer(c, pc);
        }

        /// <summary>Buys an open slot's product once, for its price in gold (coin 1) or cash (coin 2); its items go into the bag.</summary>
        public JsonObject buy_goblin_shop_item_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonObject shop = Shop(pc);
            int slot = c.Int("slot");
            JsonNode product = shop["products"].AsArray().FirstOrDefault(p => (int)p["slot"] == slot);
            if (product == null || slot > (int)shop["opened_slot_index"]) throw new Fail("slot locked");
            if ((bool)product["bought"]) throw new Fail("sold out");
            int price = (int)product["price"];
            if ((int)product["coin_type"] == 1)
            {
                if (c.Me.Gold < price) throw new Fail("not enough gold");
                c.Me.Gold -= price;
            }
            else
            {
                if (c.Me.Cash < price) throw new Fail("not enough cash");
                c.Me.Cash -= price;
            }
            product["bought"] = true;
            pc.Data["items"].AsArray().Add(new JsonObject { ["item_uid"] = s.NewItemUid(), ["item_ref_id"] = product["product_id"].DeepClone(), ["count"] = product["count"].DeepClone() });
            return ShopAnswer(c, pc);
        }

        /// <summary>Opens the shop's next locked slot (the slot asked must be it) for the seed's open_slot_cost in cash.</summary>
        public JsonObject open_goblin_shop_slot_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonObject shop = Shop(pc);
            int opened = (int)shop["opened_slot_index"];
            if (c.Int("slot") != opened + 1 || opened >= (int)ShopRule["slots"]) throw new Fail("not the next slot");
            int cost = (int)ShopRule["open_slot_cost"];
            if (c.Me.Cash < cost) throw new Fail("not enough cash");
            c.Me.Cash -= cost;
            shop["opened_slot_index"] = opened + 1;
            return ShopAnswer(c, pc);
        }

        /// <summary>Draws the shop's products again for the cash of the next refresh; refresh_cost lists them, and past its end there is none left.</summary>
        public JsonObject refresh_goblin_shop_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Me.LastPlayedPc);
            JsonObject shop = Shop(pc);
            JsonArray costs = ShopRule["refresh_cost"].AsArray();
            int count = (int)shop["refresh_count"];
            if (count >= costs.Count) throw new Fail("no refresh left");
            int cost = (int)costs[count];
            if (c.Me.Cash < cost) throw new Fail("not enough cash");
            c.Me.Cash -= cost;
            DrawShop(shop);
            shop["refresh_count"] = count + 1;
            return ShopAnswer(c, pc);
        }
    }
}
