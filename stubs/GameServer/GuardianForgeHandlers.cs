// Stand-in for the game's server: the guardian forge (a recipe's guardian made from pieces and essences for gold); rules are the seed's guardian.recipes.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        /// <summary>Makes the recipe's guardian: the current character's bag must hold every material (item and count) and the user the gold; they are taken.</summary>
        public JsonObject make_guardian_req(Call c)
        {
            Account me = c.Me;
            int recipeId = c.Int("recipe_ref_id");
            JsonNode recipe = GuardianRules["recipes"].AsArray().FirstOrDefault(r => (int)r["ref_id"] == recipeId);
            if (recipe == null) throw new Fail("no such recipe");
            Pc pc = me.FindPc(me.LastPlayedPc);
            JsonArray items = pc.Data["items"].AsArray();
            foreach (JsonNode mat in recipe["materials"].AsArray())
                if (items.Where(i => (int)i["item_ref_id"] == (int)mat["item_ref_id"]).Sum(i => (int?)i["count"] ?? 1) < (int)mat["count"]) throw new Fail("not enough material");
            if (me.Gold < (int)recipe["gold"]) throw new Fail("not enough gold");
            foreach (JsonNode mat in recipe["materials"].AsArray())
            {
                int left = (int)mat["count"];
                foreach (JsonNode item in items.Where(i => (int)i["item_ref_id"] == (int)mat["item_ref_id"]).ToList())
                {
                    int have = (int?)item["count"] ?? 1, take = System.Math.Min(have, left);
                    if (take == have) items.Remove(item);
                    else item["count"] = have - take;
                    left -= take;
                    if (left == 0) break;
                }
            }
            me.Gold -= (int)recipe["gold"];
            long uid = s.NewGuardianUid();
            me.Guardians.Add(new JsonObject { ["guardian_uid"] = uid, ["ref_id"] = (int)recipe["target_guardian_ref_id"], ["level"] = 1, ["enchant"] = 0 });
            JsonObject answer = Items(pc);
            answer["guardian_uid"] = uid;
            answer["_guardians"] = me.Guardians.DeepClone();
            answer["_user_game"] = me.UserGame();
            return answer;
        }
    }
}
