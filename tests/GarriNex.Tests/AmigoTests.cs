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
        public void RejectCancelAndDismissEndTheirRelation()
        {
            LoginAs(AREUM);
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => RejectMates(L(CHAN), x))));
            Assert.Equal(new[] { RelationResultType.RESULT_NO_MATE }, Outcomes(Ask(x => RejectMates(L(CHAN), x))));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_TO_ME, x)));

            Ask(x => ProposeMates(L(DAMI), x));
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS, RelationResultType.RESULT_ALREADY_ACCEPTED },
                Outcomes(Ask(x => DeleteMatesProposal(L(DAMI, BORA), x))));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_FROM_ME, x)));

            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => DismissMates(L(BORA), x))));
            Assert.Equal(0, Count(x => QueryAmigoMatesCount(x)));
            LoginAs(BORA);
            Assert.Empty(Members(x => QueryAmigoMates(0, 10, x)));
        }

        [Fact]
        public void BlockingEndsMatesProposalsAndFollowsUntilCancelled()
        {
            LoginAs(AREUM);
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => BlockMates(L(BORA), x))));
            Assert.Empty(Members(x => QueryAmigoMates(0, 10, x)));
            Assert.Equal(L(BORA), Members(x => QueryAmigoBlockingMembers(0, 10, x)));
            Assert.Equal(L(DAMI), Members(x => QueryFollowingList(FollowingType.FOLLOWER, 0, 10, x)));
            Assert.Equal(new[] { RelationResultType.RESULT_ALREADY_BLOCKED }, Outcomes(Ask(x => ProposeMates(L(BORA), x))));

            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => BlockProposalMates(L(CHAN), x))));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_TO_ME, x)));
            Assert.Equal(new[] { RelationCode.RELATION_MATE_BLOCK, RelationCode.RELATION_MATE_PROPOSAL_BLOCK },
                Ask(x => QueryRelations(L(BORA, CHAN), x)).Relations.Select(r => r.Code));
            LoginAs(CHAN);
            Assert.Equal(new[] { RelationResultType.RESULT_NO_MATE }, Outcomes(Ask(x => ProposeMates(L(AREUM), x))));

            LoginAs(AREUM);
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS, RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => CancelBlockMates(L(BORA, CHAN), x))));
            Assert.Equal(0, Count(x => QueryAmigoBlockingMembersCount(x)));
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => ProposeMates(L(BORA), x))));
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
        public void SocialPointAndExtraDataAreKeptOnEachSideOfAMate()
        {
            LoginAs(AREUM);
            Assert.Equal(10, Count(x => QuerySocialPoint(BORA, x)));
            Assert.True(Ask(x => RequestSetSocialPoint(SocialPointType.SOCIAL_POINT_ADD, BORA, 5, x)).Result.IsSuccess());
            Assert.Equal(15, Count(x => QuerySocialPoint(BORA, x)));
            Assert.True(Ask(x => RequestSetSocialPoint(SocialPointType.SOCIAL_POINT_UPDATE, BORA, 3, x)).Result.IsSuccess());
            Assert.Equal(3, Count(x => QuerySocialPoint(BORA, x)));
            Assert.True(Ask(x => RequestSetExtraData(BORA, "heart:2", x)).Result.IsSuccess());
            Assert.Equal("heart:2", Ask(x => QueryExtraData(BORA, x)).Text);

            Assert.False(Ask(x => RequestSetSocialPoint(SocialPointType.SOCIAL_POINT_ADD, CHAN, 1, x)).Result.IsSuccess());
            Assert.False(Ask(x => QueryExtraData(CHAN, x)).Result.IsSuccess());

            LoginAs(BORA);
            Assert.Equal(4, Count(x => QuerySocialPoint(AREUM, x)));
            Assert.Equal("", Ask(x => QueryExtraData(AREUM, x)).Text);
        }

        [Fact]
        public void FollowersAreCountedEachWay()
        {
            LoginAs(AREUM);
            Assert.Equal(2, Count(x => QueryFollowingCount(FollowingType.FOLLOWER, x)));
            Assert.Equal(1, Count(x => QueryFollowingCount(FollowingType.FOLLOWEE, x)));
            Assert.Equal(1, Count(x => QueryFollowingCount(FollowingType.MUTUAL_FOLLOW, x)));

            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS, RelationResultType.RESULT_ALREADY_REQUESTED },
                Outcomes(Ask(x => RequestSetFollowers(L(BORA, DAMI), x))));
            Assert.Equal(L(DAMI, BORA), Members(x => QueryFollowingList(FollowingType.MUTUAL_FOLLOW, 0, 10, x)));
            Assert.Equal(new[] { RelationResultType.RESULT_SUCCESS }, Outcomes(Ask(x => DismissFollowers(L(DAMI), x))));
            Assert.Equal(L(BORA), Members(x => QueryFollowingList(FollowingType.FOLLOWEE, 0, 10, x)));
        }

        [Fact]
        public void AutoAddAndAcceptStopAtTheMatesLimit()
        {
            LoginAs(AREUM);
            Assert.Equal(50, Count(x => QueryMatesLimitCount(x)));
            Assert.True(Ask(x => RequestAutoAddMates(L(CHAN), x)).Result.IsSuccess());
            Assert.Equal(L(BORA, CHAN), Members(x => QueryAmigoMates(0, 10, x)));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_TO_ME, x)));

            Platform.S.MatesLimit = 2;
            RENRELIAResult full = Ask(x => RequestAutoAddMates(L(DAMI), x)).Result;
            Assert.Equal(("SOCIAL_API", 401), (full.GetDomain(), full.GetCode()));
            LoginAs(DAMI);
            Ask(x => ProposeMates(L(AREUM), x));
            LoginAs(AREUM);
            Answer accept = Ask(x => AcceptMates(L(DAMI), x));
            Assert.Equal(401, accept.Result.GetCode());
            Assert.Equal(new[] { RelationResultType.RESULT_NO_MATE }, Outcomes(accept));
            Assert.Equal(2, Count(x => QueryAmigoMatesCount(x)));
        }

        [Fact]
        public void CallsFailWithoutLoginOrWithBadArguments()
        {
            Assert.False(Ask(x => QueryAmigoMatesCount(x)).Result.IsSuccess());
            Sdk.Login();
            Answer unknown = Ask(x => ProposeMates(L(4100009999), x));
            Assert.False(unknown.Result.IsSuccess());
            Assert.Empty(unknown.Results);
            Assert.False(Ask(x => ProposeMates(new List<long>(), x)).Result.IsSuccess());
            Assert.False(Ask(x => QueryAmigoMates(-1, 10, x)).Result.IsSuccess());
            Assert.False(Ask(x => QueryProposedMatesCount((ProposedType)5, x)).Result.IsSuccess());
            // The SDK copies the list before the native call: a null list throws there.
            Assert.Throws<NullReferenceException>(() => ProposeMates(null, new Answer()));
        }

        [Fact]
        public void LegacyFollowAndBlockShareTheMatesGraph()
        {
            LoginAs(AREUM);
            Assert.Equal(L(BORA), Members(x => RENRELIASocial.FollowMembers(L(BORA, DAMI), x)));
            Assert.Equal(2, Count(x => RENRELIASocial.QueryFollowingMemberCount(x)));
            Assert.Equal(L(DAMI, BORA), Members(x => RENRELIASocial.QueryFollowingMembers(0, 10, x)));
            Assert.Equal(L(BORA, DAMI), Members(x => RENRELIASocial.QueryFollowers(0, 10, x)));

            Assert.Equal(L(CHAN), Members(x => RENRELIASocial.BlockMembers(L(CHAN), x)));
            Assert.Equal(1, Count(x => RENRELIASocial.QueryBlockingMemberCount(x)));
            Assert.Equal(L(CHAN), Members(x => QueryAmigoBlockingMembers(0, 10, x)));
            Assert.Equal(0, Count(x => QueryProposedMatesCount(ProposedType.PROPOSED_TO_ME, x)));

            Assert.True(Ask(x => RENRELIASocial.UnblockMembers(L(CHAN), x)).Result.IsSuccess());
            Assert.Empty(Members(x => RENRELIASocial.QueryBlockingMembers(0, 10, x)));
            Assert.True(Ask(x => RENRELIASocial.UnfollowMembers(L(BORA), x)).Result.IsSuccess());
            Assert.Equal(1, Count(x => QueryFollowingCount(FollowingType.FOLLOWEE, x)));
        }

        [Fact]
        public void LegacyMemberSearches()
        {
            LoginAs(AREUM);
            Assert.Equal(L(BORA, CHAN, DAMI), Members(x => RENRELIASocial.QueryMembersPlayedGame(5337, 0, 10, x)));
            Assert.Equal(L(DAMI), Members(x => RENRELIASocial.QueryFollowingMembersPlayedGame(5337, 0, 10, x)));
            Assert.Equal(L(BORA, CHAN), Members(x => RENRELIASocial.QueryMembersRecommended(5337, 0, 10, x)));
            Assert.Equal(L(CHAN), Members(x => RENRELIASocial.QueryMembersWithNickname("cH", 0, 10, x)));
            Assert.False(Ask(x => RENRELIASocial.QueryMembersWithNickname("", 0, 10, x)).Result.IsSuccess());
        }

        [Fact]
        public void LegacyIdpIdsFriendsAndInvitations()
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

            Assert.True(Ask(x => RENRELIASocial.SendRecommendingSMS("010-1234-5678", "010-8765-4321", "Eunji", x)).Result.IsSuccess());
            Assert.False(Ask(x => RENRELIASocial.SendRecommendingEmail("areum@garrinex.test", "not-an-address", x)).Result.IsSuccess());
        }
    }
}
