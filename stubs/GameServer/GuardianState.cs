// Stand-in for the game's server: an account's guardian state (supply points, the over-power
// vote's tokens) beside the guardians State.cs keeps.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Supply (crystal) points from guardians changed into points, spent in the point shop.</summary>
        public long GuardianPoint;
        /// <summary>The vote event the tokens are for, and the tokens left in it.</summary>
        public int VoteEventRefId, VoteCount;

        public JsonObject FindGuardian(long uid)
        {
            JsonNode g = Guardians.FirstOrDefault(x => Num(x["guardian_uid"]) == uid);
            if (g == null) throw new Fail("no such guardian");
            return g.AsObject();
        }

        /// <summary>A guardian placed in a slot can't be used up.</summary>
        public bool InSlot(long uid)
        {
            return GuardianSlots.Any(x => Num(x["guardian_uid"]) == uid);
        }

        /// <summary>A stored number, whichever type it was stored with.</summary>
        public static long Num(JsonNode n) { return long.Parse(n.ToJsonString()); }
    }
}
