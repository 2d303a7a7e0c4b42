/*
 * Asks the SDK for the relations between the logged-in member and two others, then checks each
 * field the SDK read into its relation infos. The test class is its own callback: OnReceive keeps
 * the list and the result. The test sets Areum's number as the device member before Login, then
 * waits until a result arrives before reading the list.
 */
using System.Collections.Generic;
using RenreliaPlugin;
using Xunit;
using static RENRELIAAmigo;

namespace GarriNex.Tests
{
    /// <summary>Mates through the SDK's RENRELIAAmigo: what the SDK itself reads of an answer.</summary>
    public class AmigoTests : RENRELIAAmigoRelationsCB
    {
        // Seeded: Areum and Bora are mates (points 10), Chan proposed to Areum.
        const long AREUM = 4100000101, BORA = 4100000102, CHAN = 4100000103;

        RENRELIAResult result;
        List<RENRELIAAmigoRelationInfo> relations;

        public void OnReceive(List<RENRELIAAmigoRelationInfo> l, RENRELIAResult r) { relations = l; result = r; }

        public AmigoTests() { Sdk.Boot(); }

        [Fact]
        public void RelationsAreReadIntoTheirInfos()
        {
            Platform.S.DeviceMemberNo = AREUM;
            Sdk.Login();
            QueryRelations(new List<long> { BORA, CHAN }, this);
            Sdk.Wait(() => result != null);
            RENRELIAAmigoRelationInfo bora = relations[0];
            Assert.Equal(("GARRINEX", AREUM, BORA, RelationCode.RELATION_MATE, 10L, "gift:potion", "20240305101500"),
                (bora.GroudId, bora.MemberNo, bora.OpponentMemberNo, bora.Code, bora.SocialPoint, bora.ExtraData, bora.RegDate));
            // Chan's entry is read from his side: he is the member and Areum the opponent, and its
            // code is the proposal, not mate.
            Assert.Equal((CHAN, AREUM, RelationCode.RELATION_MATE_PROPOSED), (relations[1].MemberNo, relations[1].OpponentMemberNo, relations[1].Code));
        }
    }
}
