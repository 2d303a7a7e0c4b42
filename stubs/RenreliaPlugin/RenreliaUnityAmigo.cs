// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityAmigo (mates,
// proposals, blocks, followers, social points and extra data), over the relation graph that
// RenreliaUnitySocial shares.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    /// <summary>A member's tie to another, as RelationCode: mate, proposed, proposal block or block.</summary>
    public class Tie
    {
        public const int MATE = 0, PROPOSED = 1, PROPOSAL_BLOCK = 2, BLOCK = 3, NONE = 4;
        static readonly string[] names = { "mate", "proposed", "proposalBlock", "block" };
        static long made;

        public int Code;
        public long SocialPoint;
        public string ExtraData = "";
        public DateTime RegDate;
        /// <summary>Order of making: lists are in this order.</summary>
        public long Seq = ++made;

        public static int CodeOf(string name) { return Array.IndexOf(names, name); }
        public static long NextSeq() { return ++made; }
    }

    /// <summary>One member's side of the relation graph: its ties by opponent and whom it follows.</summary>
    public class Relations
    {
        public readonly Dictionary<long, Tie> Ties = new Dictionary<long, Tie>();
        /// <summary>Followed member → order of following.</summary>
        public readonly Dictionary<long, long> Following = new Dictionary<long, long>();
    }

    public partial class State
    {
        /// <summary>The relation graph: each member's own side, by member no.</summary>
        public readonly Dictionary<long, Relations> Graph = SeedGraph();
        public long MatesLimit = Platform.Seed("Amigo.json").GetProperty("matesLimit").GetInt64();

        static Dictionary<long, Relations> SeedGraph()
        {
            Dictionary<long, Relations> graph = new Dictionary<long, Relations>();
            Func<long, Relations> of = no => graph.TryGetValue(no, out Relations r) ? r : graph[no] = new Relations();
            JsonElement seed = Platform.Seed("Amigo.json");
            foreach (JsonElement e in seed.GetProperty("ties").EnumerateArray())
            {
                Tie t = new Tie
                {
                    Code = Tie.CodeOf(e.GetProperty("code").GetString()),
                    RegDate = DateTime.ParseExact(e.GetProperty("regDate").GetString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                };
                if (e.TryGetProperty("socialPoint", out JsonElement p)) t.SocialPoint = p.GetInt64();
                if (e.TryGetProperty("extraData", out JsonElement x)) t.ExtraData = x.GetString();
                of(e.GetProperty("from").GetInt64()).Ties[e.GetProperty("to").GetInt64()] = t;
            }
            foreach (JsonElement e in seed.GetProperty("follows").EnumerateArray())
                of(e.GetProperty("from").GetInt64()).Following[e.GetProperty("to").GetInt64()] = Tie.NextSeq();
            return graph;
        }

        public Relations RelationsOf(long memberNo)
        {
            if (!Graph.TryGetValue(memberNo, out Relations r)) Graph[memberNo] = r = new Relations();
            return r;
        }

        public Tie TieOf(long from, long to) { return RelationsOf(from).Ties.TryGetValue(to, out Tie t) ? t : null; }
        public int CodeOf(long from, long to) { Tie t = TieOf(from, to); return t == null ? Tie.NONE : t.Code; }
        public void SetTie(long from, long to, int code) { RelationsOf(from).Ties[to] = new Tie { Code = code, RegDate = ServerNow }; }
        public void Untie(long from, long to) { RelationsOf(from).Ties.Remove(to); }

        /// <summary>Either of the two blocks the other.</summary>
        public bool Blocked(long a, long b) { return CodeOf(a, b) == Tie.BLOCK || CodeOf(b, a) == Tie.BLOCK; }

        /// <summary>The members the member has a tie of this code to, in the order made.</summary>
        public List<long> TiesFrom(long memberNo, int code)
        {
            return RelationsOf(memberNo).Ties.Where(kv => kv.Value.Code == code).OrderBy(kv => kv.Value.Seq).Select(kv => kv.Key).ToList();
        }

        /// <summary>The members that have a tie of this code to the member, in the order made.</summary>
        public List<long> TiesTo(long memberNo, int code)
        {
            return Graph.Where(kv => kv.Value.Ties.TryGetValue(memberNo, out Tie t) && t.Code == code)
                .OrderBy(kv => kv.Value.Ties[memberNo].Seq).Select(kv => kv.Key).ToList();
        }

        public List<long> MatesOf(long memberNo) { return TiesFrom(memberNo, Tie.MATE); }
        public List<long> FollowingOf(long memberNo) { return RelationsOf(memberNo).Following.OrderBy(kv => kv.Value).Select(kv => kv.Key).ToList(); }

        public List<long> FollowersOf(long memberNo)
        {
            return Graph.Where(kv => kv.Value.Following.ContainsKey(memberNo)).OrderBy(kv => kv.Value.Following[memberNo]).Select(kv => kv.Key).ToList();
        }

        /// <summary>Follows, unless already following or a block stands between the two.</summary>
        public bool Follow(long me, long other)
        {
            if (Blocked(me, other) || RelationsOf(me).Following.ContainsKey(other)) return false;
            RelationsOf(me).Following[other] = Tie.NextSeq();
            return true;
        }

        public bool Unfollow(long me, long other) { return RelationsOf(me).Following.Remove(other); }

        /// <summary>Blocks: mates, proposals and follows between the two end.</summary>
        public bool Block(long me, long other)
        {
            if (CodeOf(me, other) == Tie.BLOCK) return false;
            int theirs = CodeOf(other, me);
            if (theirs == Tie.MATE || theirs == Tie.PROPOSED) Untie(other, me);
            SetTie(me, other, Tie.BLOCK);
            Unfollow(me, other);
            Unfollow(other, me);
            return true;
        }

        /// <summary>Lifts a block or a proposal block.</summary>
        public bool Unblock(long me, long other)
        {
            int mine = CodeOf(me, other);
            if (mine != Tie.BLOCK && mine != Tie.PROPOSAL_BLOCK) return false;
            Untie(me, other);
            return true;
        }
    }

    /// <summary>The platform's errors and the checks and answers the relation calls share.</summary>
    public static class Relating
    {
        public const int NOT_LOGGED_IN = 1, UNKNOWN_MEMBER = 2, NOT_MATE = 3, NOT_MAPPED = 4, MATES_LIMIT = 401, INVALID = 4099;
        static State S { get { return Platform.S; } }

        public static string Why(int code)
        {
            switch (code)
            {
                case 0: return "";
                case NOT_LOGGED_IN: return "Not logged in";
                case UNKNOWN_MEMBER: return "Unknown member";
                case NOT_MATE: return "Not a mate";
                case NOT_MAPPED: return "The member is not signed in with that provider";
                case MATES_LIMIT: return "Mates limit " + S.MatesLimit + " reached";
                default: return "Invalid argument";
            }
        }

        public static Msg Status(this Msg m, int code) { return m.Result(code, Why(code), code == MATES_LIMIT ? "SOCIAL_API" : "HSPSERVICE"); }

        /// <summary>The signed-in member, or 0 and the error.</summary>
        public static long Me(out int code)
        {
            code = S.LoggedIn == null ? NOT_LOGGED_IN : 0;
            return code == 0 ? S.LoggedIn.MemberNo : 0;
        }

        /// <summary>A list of known members, the signed-in one among them only where self allows.</summary>
        public static long Check(long[] memberNos, out int code, int max = int.MaxValue, bool self = false)
        {
            long me = Me(out code);
            if (code != 0) return 0;
            if (memberNos == null || memberNos.Length == 0 || memberNos.Length > max || !self && memberNos.Contains(me)) code = INVALID;
            else if (memberNos.Any(no => S.FindMember(no) == null)) code = UNKNOWN_MEMBER;
            return me;
        }

        /// <summary>Answers the count of the signed-in member's list; a null list is an invalid argument.</summary>
        public static void Count(int handle, string cb, string method, Func<long, List<long>> list)
        {
            long me = Me(out int code);
            List<long> items = code == 0 ? list(me) : null;
            if (code == 0 && items == null) code = INVALID;
            Platform.Callback(cb, method, handle, new Msg().Int(code == 0 ? items.Count : 0).Status(code));
        }

        /// <summary>Answers a page of the signed-in member's list: from index (0 first), count long.</summary>
        public static void Page(int handle, string cb, string method, long index, long count, Func<long, List<long>> list)
        {
            long me = Me(out int code);
            List<long> items = code == 0 && index >= 0 && count > 0 ? list(me) : null;
            if (code == 0 && items == null) code = INVALID;
            List<long> page = code == 0 ? items.Skip((int)Math.Min(index, int.MaxValue)).Take((int)Math.Min(count, int.MaxValue)).ToList() : new List<long>();
            Platform.Callback(cb, method, handle, new Msg().Longs(page).Status(code));
        }
    }

    public class RenreliaUnityAmigo
    {
        const string RelationResultCB = "RENRELIAAmigoRelationResultCB", MatesCB = "RENRELIAAmigoMatesCB", CountCB = "RENRELIAAmigoMatesCountCB",
            AmigoCB = "RENRELIAAmigoCB", RelationsCB = "RENRELIAAmigoRelationsCB";
        // RelationResultType; LIMIT is a refusal by the mates limit, answered as NO_MATE.
        const int SUCCESS = 0, ALREADY_ACCEPTED = 2, ALREADY_REQUESTED = 3, ALREADY_BLOCKED = 4, ALREADY_MATE = 5, NO_MATE = 6, LIMIT = -1;
        static State S { get { return Platform.S; } }

        public void renreliaProposeMates(long[] memberNos, int handle) { Relate(memberNos, handle, Propose); }
        public void renreliaAcceptMates(long[] memberNos, int handle) { Relate(memberNos, handle, Accept); }
        public void renreliaRejectMates(long[] memberNos, int handle) { Relate(memberNos, handle, Reject); }
        public void renreliaDismissMates(long[] memberNos, int handle) { Relate(memberNos, handle, Dismiss); }
        public void renreliaDeleteMatesProposal(long[] memberNos, int handle) { Relate(memberNos, handle, DeleteProposal); }
        public void renreliaBlockMates(long[] memberNos, int handle) { Relate(memberNos, handle, (me, no) => S.Block(me, no) ? SUCCESS : ALREADY_BLOCKED); }
        public void renreliaBlockProposalMates(long[] memberNos, int handle) { Relate(memberNos, handle, BlockProposal); }
        public void renreliaCancelBlockMates(long[] memberNos, int handle) { Relate(memberNos, handle, (me, no) => S.Unblock(me, no) ? SUCCESS : NO_MATE); }
        public void renreliaSetAmigoFollowers(long[] memberNos, int handle) { Relate(memberNos, handle, Follow); }
        public void renreliaDismissAmigoFollowers(long[] memberNos, int handle) { Relate(memberNos, handle, (me, no) => S.Unfollow(me, no) ? SUCCESS : NO_MATE); }

        /// <summary>Runs the change for each member in turn and answers one result per member.</summary>
        static void Relate(long[] memberNos, int handle, Func<long, long, int> change)
        {
            long me = Relating.Check(memberNos, out int code);
            List<long[]> results = new List<long[]>();
            if (code == 0)
                foreach (long no in memberNos)
                {
                    int r = change(me, no);
                    if (r == LIMIT) code = Relating.MATES_LIMIT;
                    results.Add(new long[] { no, r == LIMIT ? NO_MATE : r });
                }
            Platform.Callback(RelationResultCB, "OnReceive", handle, new Msg().List(results, (m, r) => m.Data(
                ("MemberNo", x => x.Int(me)), ("OpponentMemberNo", x => x.Int(r[0])), ("Result", x => x.Int(r[1])))).Status(code));
        }

        static int Propose(long me, long to)
        {
            int mine = S.CodeOf(me, to), theirs = S.CodeOf(to, me);
            if (mine == Tie.MATE) return ALREADY_MATE;
            if (mine == Tie.PROPOSED) return ALREADY_REQUESTED;
            if (mine != Tie.NONE) return ALREADY_BLOCKED;
            if (theirs == Tie.BLOCK || theirs == Tie.PROPOSAL_BLOCK) return NO_MATE;
            // Proposals both ways meet: the two become mates.
            if (theirs == Tie.PROPOSED) return Accept(me, to);
            S.SetTie(me, to, Tie.PROPOSED);
            return SUCCESS;
        }

        static int Accept(long me, long from)
        {
            if (S.CodeOf(me, from) == Tie.MATE) return ALREADY_MATE;
            if (S.CodeOf(from, me) != Tie.PROPOSED) return NO_MATE;
            if (S.MatesOf(me).Count >= S.MatesLimit || S.MatesOf(from).Count >= S.MatesLimit) return LIMIT;
            S.SetTie(me, from, Tie.MATE);
            S.SetTie(from, me, Tie.MATE);
            return SUCCESS;
        }

        static int Reject(long me, long from)
        {
            if (S.CodeOf(me, from) == Tie.MATE) return ALREADY_ACCEPTED;
            if (S.CodeOf(from, me) != Tie.PROPOSED) return NO_MATE;
            S.Untie(from, me);
            return SUCCESS;
        }

        static int Dismiss(long me, long mate)
        {
            if (S.CodeOf(me, mate) != Tie.MATE) return NO_MATE;
            S.Untie(me, mate);
            S.Untie(mate, me);
            return SUCCESS;
        }

        static int DeleteProposal(long me, long to)
        {
            int mine = S.CodeOf(me, to);
            if (mine == Tie.MATE) return ALREADY_ACCEPTED;
            if (mine != Tie.PROPOSED) return NO_MATE;
            S.Untie(me, to);
            return SUCCESS;
        }

        /// <summary>The other can propose no more; a proposal between the two is dropped.</summary>
        static int BlockProposal(long me, long other)
        {
            int mine = S.CodeOf(me, other);
            if (mine == Tie.BLOCK || mine == Tie.PROPOSAL_BLOCK) return ALREADY_BLOCKED;
            if (mine == Tie.MATE) return ALREADY_MATE;
            if (S.CodeOf(other, me) == Tie.PROPOSED) S.Untie(other, me);
            S.SetTie(me, other, Tie.PROPOSAL_BLOCK);
            return SUCCESS;
        }

        static int Follow(long me, long other)
        {
            if (S.Blocked(me, other)) return ALREADY_BLOCKED;
            return S.Follow(me, other) ? SUCCESS : ALREADY_REQUESTED;
        }

        /// <summary>Makes mates without proposals; members blocked either way are left out. All or none within the limit.</summary>
        public void renreliaAutoAddMates(long[] memberNos, int handle)
        {
            long me = Relating.Check(memberNos, out int code);
            List<long> add = code == 0 ? memberNos.Distinct().Where(no => S.CodeOf(me, no) == Tie.NONE || S.CodeOf(me, no) == Tie.PROPOSED)
                .Where(no => S.CodeOf(no, me) == Tie.NONE || S.CodeOf(no, me) == Tie.PROPOSED).ToList() : new List<long>();
            if (code == 0 && (S.MatesOf(me).Count + add.Count > S.MatesLimit || add.Any(no => S.MatesOf(no).Count >= S.MatesLimit))) code = Relating.MATES_LIMIT;
            if (code == 0)
                foreach (long no in add)
                {
                    S.SetTie(me, no, Tie.MATE);
                    S.SetTie(no, me, Tie.MATE);
                }
            Platform.Callback(AmigoCB, "OnResult", handle, new Msg().Status(code));
        }

        public void renreliaLoadProposedMatesCount(int proposedType, int handle) { Relating.Count(handle, CountCB, "OnReceive", me => Proposed(me, proposedType)); }
        public void renreliaLoadProposedMates(int proposedType, long index, long count, int handle) { Relating.Page(handle, MatesCB, "OnReceive", index, count, me => Proposed(me, proposedType)); }
        public void renreliaLoadAmigoMatesCount(int handle) { Relating.Count(handle, CountCB, "OnReceive", S.MatesOf); }
        public void renreliaLoadAmigoMates(long index, long count, int handle) { Relating.Page(handle, MatesCB, "OnReceive", index, count, S.MatesOf); }
        public void renreliaLoadAmigoBlockingMembersCount(int handle) { Relating.Count(handle, CountCB, "OnReceive", me => S.TiesFrom(me, Tie.BLOCK)); }
        public void renreliaLoadAmigoBlockingMembers(long index, long count, int handle) { Relating.Page(handle, MatesCB, "OnReceive", index, count, me => S.TiesFrom(me, Tie.BLOCK)); }
        public void renreliaLoadAmigoFollowingCount(int followingType, int handle) { Relating.Count(handle, CountCB, "OnReceive", me => Following(me, followingType)); }
        public void renreliaLoadAmigoFollowingList(int followingType, long index, long count, int handle) { Relating.Page(handle, MatesCB, "OnReceive", index, count, me => Following(me, followingType)); }

        public void renreliaLoadMatesLimitCount(int handle)
        {
            Relating.Me(out int code);
            Platform.Callback(CountCB, "OnReceive", handle, new Msg().Int(code == 0 ? S.MatesLimit : 0).Status(code));
        }

        /// <summary>ProposedType: 0 proposed from me, 1 proposed to me.</summary>
        static List<long> Proposed(long me, int type)
        {
            return type == 0 ? S.TiesFrom(me, Tie.PROPOSED) : type == 1 ? S.TiesTo(me, Tie.PROPOSED) : null;
        }

        /// <summary>FollowingType: 0 my followers, 1 whom I follow, 2 both.</summary>
        static List<long> Following(long me, int type)
        {
            switch (type)
            {
                case 0: return S.FollowersOf(me);
                case 1: return S.FollowingOf(me);
                case 2: return S.FollowingOf(me).Intersect(S.FollowersOf(me)).ToList();
                default: return null;
            }
        }

        /// <summary>At most ten members, one relation each: mine to the member, else the member's to me, else none.</summary>
        public void renreliaLoadAmigoRelations(long[] memberNos, int handle)
        {
            Relations(memberNos, handle, 10, (me, no) =>
            {
                if (S.TieOf(me, no) != null) return new[] { me, no };
                return S.TieOf(no, me) != null ? new[] { no, me } : new[] { me, no };
            });
        }

        /// <summary>Every relation between the signed-in member and each member, both ways; none when there is none.</summary>
        public void renreliaLoadAmigoRelationsAll(long[] memberNos, int handle)
        {
            Relations(memberNos, handle, int.MaxValue, (me, no) =>
            {
                List<long> pairs = new List<long>();
                if (S.TieOf(me, no) != null || S.TieOf(no, me) == null) pairs.AddRange(new[] { me, no });
                if (S.TieOf(no, me) != null) pairs.AddRange(new[] { no, me });
                return pairs.ToArray();
            });
        }

        /// <summary>Answers the relations the pairs function names, as (member, opponent) pairs.</summary>
        static void Relations(long[] memberNos, int handle, int max, Func<long, long, long[]> pairs)
        {
            long me = Relating.Check(memberNos, out int code, max);
            List<long[]> infos = new List<long[]>();
            if (code == 0)
                foreach (long no in memberNos)
                {
                    long[] p = pairs(me, no);
                    for (int i = 0; i < p.Length; i += 2) infos.Add(new[] { p[i], p[i + 1] });
                }
            Platform.Callback(RelationsCB, "OnReceive", handle, new Msg().List(infos, (m, p) =>
            {
                Tie t = S.TieOf(p[0], p[1]) ?? new Tie { Code = Tie.NONE };
                m.Data(("GroudId", x => x.Str(S.GameId)), ("MemberNo", x => x.Int(p[0])), ("OpponentMemberNo", x => x.Int(p[1])), ("Code", x => x.Int(t.Code)),
                    ("SocialPoint", x => x.Int(t.SocialPoint)), ("ExtraData", x => x.Str(t.ExtraData)),
                    ("RegDate", x => x.Str(t.Code == Tie.NONE ? "" : t.RegDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture))));
            }).Status(code));
        }

        /// <summary>SocialPointType: 0 adds to the point, 1 sets it. Points are kept on my tie to a mate.</summary>
        public void renreliaSetSocialPoint(int socialPointType, long memberNo, long socialPoint, int handle)
        {
            Tie t = MateTie(memberNo, out int code);
            if (code == 0 && (socialPointType != 0 && socialPointType != 1 || socialPoint < 0)) code = Relating.INVALID;
            if (code == 0) t.SocialPoint = socialPointType == 0 ? t.SocialPoint + socialPoint : socialPoint;
            Platform.Callback(AmigoCB, "OnResult", handle, new Msg().Status(code));
        }

        public void renreliaLoadSocialPoint(long memberNo, int handle)
        {
            Tie t = MateTie(memberNo, out int code);
            Platform.Callback("RENRELIAAmigoQuerySocialPointCB", "OnReceive", handle, new Msg().Int(code == 0 ? t.SocialPoint : 0).Status(code));
        }

        public void renreliaSetAmigoExtraData(long memberNo, string extraData, int handle)
        {
            Tie t = MateTie(memberNo, out int code);
            if (code == 0 && extraData == null) code = Relating.INVALID;
            if (code == 0) t.ExtraData = extraData;
            Platform.Callback(AmigoCB, "OnResult", handle, new Msg().Status(code));
        }

        public void renreliaLoadAmigoExtraData(long memberNo, int handle)
        {
            Tie t = MateTie(memberNo, out int code);
            Platform.Callback("RENRELIAAmigoQueryExtraDataCB", "OnReceive", handle, new Msg().Str(code == 0 ? t.ExtraData : "").Status(code));
        }

        /// <summary>The signed-in member's tie to a mate.</summary>
        static Tie MateTie(long memberNo, out int code)
        {
            long me = Relating.Check(new[] { memberNo }, out code);
            if (code == 0 && S.CodeOf(me, memberNo) != Tie.MATE) code = Relating.NOT_MATE;
            return code == 0 ? S.TieOf(me, memberNo) : null;
        }
    }
}
