using System;
using System.Collections.Generic;
using System.Linq;
using RenreliaPlugin;
using Xunit;
using static RENRELIAAmigo;

namespace GarriNex.Tests
{
    /// <summary>Mates, followers and the legacy social graph, through the SDK's RENRELIAAmigo and RENRELIASocial.</summary>
    public class AmigoTests
    {
        // Seeded: Areum and Bora are mates (points 10 and 4), Chan proposed to Areum, Dami blocks Chan;
        // Bora and Dami follow Areum, Areum follows Dami.
        const long AREUM = 4100000101, BORA = 4100000102, CHAN = 4100000103, DAMI = 4100000104;

        public AmigoTests() { Sdk.Boot(); }

        /// <summary>Whatever answer a mate or social call gets.</summary>
        class Answer : RENRELIAAmigoCB, RENRELIAAmigoRelationResultCB, RENRELIAAmigoMatesCB, RENRELIAAmigoMatesCountCB,
            RENRELIAAmigoQuerySocialPointCB, RENRELIAAmigoQueryExtraDataCB, RENRELIAAmigoRelationsCB,
            RENRELIASocial.RENRELIAFollowMembersCB, RENRELIASocial.RENRELIABlockMembersCB, RENRELIASocial.RENRELIAUnfollowMembersCB,
            RENRELIASocial.RENRELIAUnblockMembersCB, RENRELIASocial.RENRELIAQueryFollowingMemberCountCB, RENRELIASocial.RENRELIAQueryBlockingMemberCountCB,
            RENRELIASocial.RENRELIAQueryFollowingMembersCB, RENRELIASocial.RENRELIAQueryBlockingMembersCB, RENRELIASocial.RENRELIAQueryFollowersCB,
            RENRELIASocial.RENRELIAQueryMembersRecommendedCB, RENRELIASocial.RENRELIAQueryMembersWithNicknameCB, RENRELIASocial.RENRELIAQueryMembersPlayedGameCB,
            RENRELIASocial.RENRELIAQueryFollowingMembersPlayedGameCB, RENRELIASocial.RENRELIAQueryRENRELIAMemberNosCB, RENRELIASocial.RENRELIAQueryIdpIdsCB,
            RENRELIASocial.RENRELIALoadFriendsCB, RENRELIASocial.RENRELIASendRecommendingSMSCB, RENRELIASocial.RENRELIASendRecommendingEmailCB,
            RENRELIAKakao.RENRELIAQueryKakaoIDsCB
        {
            public RENRELIAResult Result;
            public List<RENRELIAAmigoRelationResult> Results;
            public List<RENRELIAAmigoRelationInfo> Relations;
            public List<long> Members;
            public long Count;
            public string Text;
            public Dictionary<string, long> MemberNos;
            public Dictionary<long, string> Ids;
            public List<SocialFriendProfile> Friends;

            public void OnResult(RENRELIAResult r) { Result = r; }
            public void OnReceive(List<RENRELIAAmigoRelationResult> l, RENRELIAResult r) { Results = l; Result = r; }
            public void OnReceive(List<RENRELIAAmigoRelationInfo> l, RENRELIAResult r) { Relations = l; Result = r; }
            public void OnReceive(List<long> l, RENRELIAResult r) { Members = l; Result = r; }
            public void OnReceive(long c, RENRELIAResult r) { Count = c; Result = r; }
            public void OnReceive(string s, RENRELIAResult r) { Text = s; Result = r; }
            public void OnMembersFollow(List<long> l, RENRELIAResult r) { Members = l; Result = r; }
            public void OnMembersBlock(List<long> l, RENRELIAResult r) { Members = l; Result = r; }
            public void OnMembersReceive(List<long> l, RENRELIAResult r) { Members = l; Result = r; }
            public void OnMembersUnfollow(RENRELIAResult r) { Result = r; }
            public void OnMembersUnblock(RENRELIAResult r) { Result = r; }
            public void OnMemberCountReceive(int c, RENRELIAResult r) { Count = c; Result = r; }
            public void onRENRELIAMemberNosReceive(Dictionary<string, long> d, RENRELIAResult r) { MemberNos = d; Result = r; }
            public void onOauthIDsReceive(Dictionary<long, string> d, RENRELIAResult r) { Ids = d; Result = r; }
            public void OnKakaoIDsReceive(Dictionary<long, string> d, RENRELIAResult r) { Ids = d; Result = r; }
            public void onCompletion(List<SocialFriendProfile> l, RENRELIAResult r) { Friends = l; Result = r; }
            public void OnSMSSend(RENRELIAResult r) { Result = r; }
            public void OnEmailSend(RENRELIAResult r) { Result = r; }
        }

        static Answer Ask(Action<Answer> call)
        {
            Answer a = new Answer();
            call(a);
            Sdk.Wait(() => a.Result != null);
            return a;
        }

        static List<long> L(params long[] nos) { return nos.ToList(); }
        static RelationResultType[] Outcomes(Answer a) { return a.Results.Select(r => r.Result).ToArray(); }
        static long Count(Action<Answer> call) { Answer a = Ask(call); Assert.True(a.Result.IsSuccess(), a.Result.ToString()); return a.Count; }
        static List<long> Members(Action<Answer> call) { Answer a = Ask(call); Assert.True(a.Result.IsSuccess(), a.Result.ToString()); return a.Members; }

        /// <summary>Auto login as that member, as if it had signed in on this device before.</summary>
        static void LoginAs(long memberNo)
        {
            Platform.S.DeviceMemberNo = memberNo;
            Assert.Equal(memberNo, Sdk.Login());
        }

        [Fact]
        public void AProposalShowsOnBothSidesAndAcceptingMakesMates()
        {
            LoginAs(AREUM);
            Answer a = Ask(x => ProposeMates(L(DAMI, BORA), x));
            Assert.True(a.Result.IsSuccess());
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS, RelationResultType.RESULT_ALREADY_MATE }, Outcomes(a));
            Assert.Equal((AREUM, DAMI), (a.Results[0].MemberNo, a.Results[0].OpponentMemberNo));
            Assert.Equal(new[] { RelationResultType.RESULT_ALREADY_REQUESTED }, Outcomes(Ask(x => ProposeMates(L(DAMI), x))));
            Assert.Equal(1, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_FROM_ME, x)));
            Assert.Equal(L(CHAN), Members(x => QueryProposedMates(ProposedType.PROPOSED_TO_ME, 0, 10, x)));

            LoginAs(DAMI);
            Assert.Equal(L(AREUM), Members(x => QueryProposedMates(ProposedType.PROPOSED_TO_ME, 0, 10, x)));
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => AcceptMates(L(AREUM), x))));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_TO_ME, x)));
            Assert.Equal(L(AREUM), Members(x => QueryAmigoMates(0, 10, x)));

            LoginAs(AREUM);
            Assert.Equal(2, Count(x => QueryAmigoMatesCount(x)));
            Assert.Equal(L(DAMI), Members(x => QueryAmigoMates(1, 5, x)));
        }

        [Fact]
        public void RelationsReadTheGraphOneWayOrBothWays()
        {
            LoginAs(AREUM);
            List<RENRELIAAmigoRelationInfo> one = Ask(x => QueryRelations(L(BORA, CHAN, DAMI), x)).Relations;
            RENRELIAAmigoRelationInfo bora = one[0];
            Assert.Equal(("GARRINEX", AREUM, BORA, RelationCode.RELATION_MATE, 10L, "gift:potion", "20240305101500"),
                (bora.GroudId, bora.MemberNo, bora.OpponentMemberNo, bora.Code, bora.SocialPoint, bora.ExtraData, bora.RegDate));
            Assert.Equal((CHAN, AREUM, RelationCode.RELATION_MATE_PROPOSED), (one[1].MemberNo, one[1].OpponentMemberNo, one[1].Code));
            Assert.Equal((AREUM, DAMI, RelationCode.RELATION_NONE), (one[2].MemberNo, one[2].OpponentMemberNo, one[2].Code));

            Answer all = Ask(x => QueryRelationsAll(L(BORA, CHAN), x));
            Assert.Equal(new[] { (AREUM, BORA, RelationCode.RELATION_MATE), (BORA, AREUM, RelationCode.RELATION_MATE), (CHAN, AREUM, RelationCode.RELATION_MATE_PROPOSED) },
                all.Relations.Select(r => (r.MemberNo, r.OpponentMemberNo, r.Code)));

            // At most ten targets at a time for QueryRelations; QueryRelationsAll takes any number.
            List<long> eleven = Enumerable.Repeat(BORA, 11).ToList();
            Assert.False(Ask(x => QueryRelations(eleven, x)).Result.IsSuccess());
            Assert.Equal(11, Ask(x => QueryRelationsAll(eleven, x)).Relations.Count(r => r.MemberNo == AREUM));
        }

        [Fact]
        public void LegacyIdpIdsAndFriends()
        {
            LoginAs(AREUM);
            Answer nos = Ask(x => RENRELIASocial.QueryRENRELIAMemberNos(new List<string> { "g-101", "fb-103", "guest-102", "nobody" }, x));
            Assert.Equal(new Dictionary<string, long> { { "g-101", AREUM }, { "fb-103", CHAN } }, nos.MemberNos);
            Assert.Equal(new Dictionary<long, string> { { AREUM, "g-101" }, { DAMI, "g-104" } }, Ask(x => RENRELIASocial.QueryIdpIds(L(AREUM, BORA, DAMI), x)).Ids);

            Answer friends = Ask(x => RENRELIASocial.LoadFriends(RENRELIASocial.GlobalIdp.GOOGLE_PLUS, 1, 5, x));
            Assert.True(friends.Result.IsSuccess());
            Assert.Equal(new[] { ("g-550", "Eunji", "http://127.0.0.1:18000/photo/g-550.png"), ("g-551", "Gyu", "") },
                friends.Friends.Select(f => (f.GetSocialId(), f.GetSocialNickname(), f.GetSocialPhotoUrl())));
            friends.Friends.ForEach(f => f.Dispose());
            Assert.False(Ask(x => RENRELIASocial.LoadFriends(RENRELIASocial.GlobalIdp.FACEBOOK, 0, 5, x)).Result.IsSuccess());

        }
    }
}
