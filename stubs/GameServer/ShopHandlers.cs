// Stand-in for the game's server: the character's goblin shop (its products drawn in turn from the seed's
// goblin_shop pool, bought for gold or cash, drawn again at the refresh time or for cash); rules are the seed's goblin_shop.
// Also the user's bought products per product group and the premium products (a package set's bonus) of social's premium_products.
using System;
using System.Collections.Generic;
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
            GiveItem(pc, (int)product["product_id"], (int)product["count"]);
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

        // ---- bought products and premium products ----

        /// <summary>How often the account bought each product group (its cash and premium products counted by product).</summary>
        JsonArray UserProducts(Account me)
        {
            Dictionary<int, int> played = new Dictionary<int, int>();
            bought.TryGetValue(me.Key, out Dictionary<int, int> mine);
            foreach (JsonNode p in Social["cash_products"].AsArray().Concat(Social["premium_products"].AsArray()))
            {
                if (p["product_group_id"] == null || mine == null || !mine.TryGetValue((int)p["product_ref_id"], out int n)) continue;
                played.TryGetValue((int)p["product_group_id"], out int sum);
                played[(int)p["product_group_id"]] = sum + n;
            }
            return new JsonArray(played.Select(kv => (JsonNode)new JsonObject { ["product_group_id"] = kv.Key, ["product_play_count"] = kv.Value }).ToArray());
        }

        /// <summary>Times the account bought the product group, against the limit of its product.</summary>
        bool SoldOut(Account me, int group)
        {
            JsonNode product = Social["cash_products"].AsArray().Concat(Social["premium_products"].AsArray()).First(p => (int?)p["product_group_id"] == group);
            JsonNode played = UserProducts(me).FirstOrDefault(u => (int)u["product_group_id"] == group);
            return played != null && (int)played["product_play_count"] >= (int)product["limit"];
        }

        /// <summary>A product's gold, cash and items (into the character's bag); the items given.</summary>
        JsonArray GiveProduct(Account me, JsonNode product)
        {
            me.Cash += (int?)product["cash"] ?? 0;
            me.Gold += (int?)product["gold"] ?? 0;
            JsonArray given = new JsonArray();
            foreach (JsonNode i in (product["items"] ?? new JsonArray()).AsArray())
            {
                GiveItem(me, (int)i["ref_id"], (int)i["count"]);
                given.Add(new JsonObject { ["ref_id"] = (int)i["ref_id"], ["count"] = (int)i["count"] });
            }
            return given;
        }

        public JsonObject load_user_products_req(Call c)
        {
            return new JsonObject { ["user_products"] = UserProducts(c.Me) };
        }

        /// <summary>
        /// A premium product for its price (coin_type 30 gold, else cash), up to its limit; a package set's
        /// bonus only once its bundle_groups are all bought to their limit.
        /// </summary>
        public JsonObject purchase_shop_product_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("product_ref_id");
            JsonNode product = Social["premium_products"].AsArray().FirstOrDefault(p => (int)p["product_ref_id"] == id);
            if (product == null || (int)product["category"] != c.Int("category")) throw new Fail("no such product");
            if (SoldOut(me, (int)product["product_group_id"])) throw new Fail("purchase limit");
            if (product["bundle_groups"] != null && !product["bundle_groups"].AsArray().All(g => SoldOut(me, (int)g))) throw new Fail("bundle not bought");
            int price = (int)product["price"];
            if ((int)product["coin_type"] == 30)
            {
                if (me.Gold < price) throw new Fail("not enough gold");
                me.Gold -= price;
            }
            else
            {
                if (me.Cash < price) throw new Fail("not enough cash");
                me.Cash -= price;
            }
            if (!bought.TryGetValue(me.Key, out Dictionary<int, int> mine)) bought[me.Key] = mine = new Dictionary<int, int>();
            mine.TryGetValue(id, out int count);
            mine[id] = count + 1;
            JsonArray given = GiveProduct(me, product);
            JsonObject answer = Items(me.FindPc(me.LastPlayedPc));
            answer["_items"] = given;
            answer["_user_game"] = me.UserGame();
            answer["user_products"] = UserProducts(me);
            return answer;
        }
    }
}
