// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnitySocial (the
// legacy follow and block graph and member searches, IDP ids and friends, invitations, and the
// SocialFriendProfile getters) and RenreliaUnityKakao (Kakao ids).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    /// <summary>A friend on an identity provider, handed to the SDK as a SocialFriendProfile handle.</summary>
    public class IdpFriend
    {
        public string Id, Nickname, PhotoUrl;
    }

    /// <summary>An invitation sent by SMS or e-mail.</summary>
    public class Invite
    {
        public string Kind, From, To, Name;
        public long SenderMemberNo;
    }

    public partial class State
    {
        /// <summary>Each IDP account's friends on that provider, by IDP id.</summary>
        public readonly Dictionary<string, List<IdpFriend>> IdpFriends = SeedIdpFriends();
        public readonly List<Invite> Invites = new List<Invite>();

        static Dictionary<string, List<IdpFriend>> SeedIdpFriends()
        {
            Dictionary<string, List<IdpFriend>> friends = new Dictionary<string, List<IdpFriend>>();
            foreach (JsonProperty p in Platform.Seed("Social.json").GetProperty("idpFriends").EnumerateObject())
                friends[p.Name] = p.Value.EnumerateArray().Select(f => new IdpFriend
                {
                    Id = f.GetProperty("id").GetString(), Nickname = f.GetProperty("nickname").GetString(), PhotoUrl = f.GetProperty("photoUrl").GetString()
                }).ToList();
            return friends;
        }

        public bool Played(long memberNo, int gameNo) { Member m = Profiled(memberNo); return m != null && m.PlayedGameNos.Contains(gameNo); }

        /// <summary>IDP id → member no for the ids of members signed in with a provider (loginType 0: any but guest).</summary>
        public Dictionary<string, long> MemberNosOfIdpIds(string[] idpIds, int loginType)
        {
            Dictionary<string, long> map = new Dictionary<string, long>();
            foreach (string id in idpIds.Where(i => !string.IsNullOrEmpty(i)))
                foreach (Member m in Members.Values)
                    if (m.IdpId == id && IsIdpMember(m, loginType)) map[id] = m.MemberNo;
            return map;
        }

        /// <summary>Member no → IDP id for those of the members signed in with a provider.</summary>
        public Dictionary<long, string> IdpIdsOfMembers(long[] memberNos, int loginType)
        {
            Dictionary<long, string> map = new Dictionary<long, string>();
            foreach (long no in memberNos)
            {
                Member m = FindMember(no);
                if (m != null && IsIdpMember(m, loginType)) map[no] = m.IdpId;
            }
            return map;
        }

        static bool IsIdpMember(Member m, int loginType)
        {
            return !string.IsNullOrEmpty(m.IdpId) && (loginType == 0 ? m.LoginType != 1 : m.LoginType == loginType);
        }
    }

    public class RenreliaUnitySocial
    {
        static State S { get { return Platform.S; } }

        public void renreliaFollowMembers(long[] memberNos, int handle) { Change(memberNos, handle, "RENRELIAFollowMembersCB", "OnMembersFollow", true, S.Follow); }
        public void renreliaBlockMembers(long[] memberNos, int handle) { Change(memberNos, handle, "RENRELIABlockMembersCB", "OnMembersBlock", true, S.Block); }
        public void renreliaUnfollowMembers(long[] memberNos, int handle) { Change(memberNos, handle, "RENRELIAUnfollowMembersCB", "OnMembersUnfollow", false, S.Unfollow); }
        public void renreliaUnblockMembers(long[] memberNos, int handle) { Change(memberNos, handle, "RENRELIAUnblockMembersCB", "OnMembersUnblock", false, S.Unblock); }

        /// <summary>Changes the graph for each member; follow and block answer the members changed.</summary>
        static void Change(long[] memberNos, int handle, string cb, string method, bool echo, Func<long, long, bool> change)
        {
            long me = Relating.Check(memberNos, out int code);
            List<long> done = code == 0 ? memberNos.Where(no => change(me, no)).ToList() : new List<long>();
            Platform.Callback(cb, method, handle, (echo ? new Msg().Longs(done) : new Msg()).Status(code));
        }

        public void renreliaLoadFollowingMemberCount(int handle) { Relating.Count(handle, "RENRELIAQueryFollowingMemberCountCB", "OnMemberCountReceive", S.FollowingOf); }
        public void renreliaLoadBlockingMemberCount(int handle) { Relating.Count(handle, "RENRELIAQueryBlockingMemberCountCB", "OnMemberCountReceive", me => S.TiesFrom(me, Tie.BLOCK)); }
        public void renreliaLoadFollowingMembers(int index, int count, int handle) { Members(handle, "RENRELIAQueryFollowingMembersCB", index, count, S.FollowingOf); }
        public void renreliaLoadBlockingMembers(int index, int count, int handle) { Members(handle, "RENRELIAQueryBlockingMembersCB", index, count, me => S.TiesFrom(me, Tie.BLOCK)); }
        public void renreliaLoadFollowers(int index, int count, int handle) { Members(handle, "RENRELIAQueryFollowersCB", index, count, S.FollowersOf); }

        /// <summary>Members who played the game that the signed-in member neither follows nor is blocked with.</summary>
        public void renreliaLoadMembersRecommended(int gameNo, int index, int count, int handle)
        {
            Members(handle, "RENRELIAQueryMembersRecommendedCB", index, count, me => gameNo <= 0 ? null
                : Others(me, no => S.Played(no, gameNo) && !S.RelationsOf(me).Following.ContainsKey(no) && !S.Blocked(me, no)));
        }

        /// <summary>Members whose nickname holds the text, case aside.</summary>
        public void renreliaLoadMembersWithNickname(string nickname, int index, int count, int handle)
        {
            Members(handle, "RENRELIAQueryMembersWithNicknameCB", index, count, me => string.IsNullOrEmpty(nickname) ? null
                : Others(me, no => S.FindMember(no).Nickname.IndexOf(nickname, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        public void renreliaLoadMembersPlayedGame(int gameNo, int index, int count, int handle)
        {
            Members(handle, "RENRELIAQueryMembersPlayedGameCB", index, count, me => gameNo <= 0 ? null : Others(me, no => S.Played(no, gameNo)));
        }

        public void renreliaLoadFollowingMembersPlayedGame(int gameNo, int index, int count, int handle)
        {
            Members(handle, "RENRELIAQueryFollowingMembersPlayedGameCB", index, count, me => gameNo <= 0 ? null
                : S.FollowingOf(me).Where(no => S.Played(no, gameNo)).ToList());
        }

        static void Members(int handle, string cb, int index, int count, Func<long, List<long>> list)
        {
            Relating.Page(handle, cb, "OnMembersReceive", index, count, list);
        }

        /// <summary>The other members that match, by member no.</summary>
        static List<long> Others(long me, Func<long, bool> match)
        {
            return S.Members.Keys.Where(no => no != me && match(no)).OrderBy(no => no).ToList();
        }

        public void renreliaSendRecommendingSms(string senderPhoneNo, string receiverPhoneNo, string receiverName, int handle)
        {
            Platform.Callback("RENRELIASendRecommendingSMSCB", "OnSMSSend", handle, new Msg().Status(SendInvite("sms", senderPhoneNo, receiverPhoneNo, receiverName, IsPhoneNo)));
        }

        public void renreliaSendRecommendingEmail(string senderEmail, string receiverEmail, int handle)
        {
            Platform.Callback("RENRELIASendRecommendingEmailCB", "OnEmailSend", handle, new Msg().Status(SendInvite("email", senderEmail, receiverEmail, "", IsEmail)));
        }

        static int SendInvite(string kind, string from, string to, string name, Func<string, bool> valid)
        {
            long me = Relating.Me(out int code);
            if (code == 0 && (!valid(from) || !valid(to))) code = Relating.INVALID;
            if (code == 0) S.Invites.Add(new Invite { Kind = kind, From = from, To = to, Name = name ?? "", SenderMemberNo = me });
            return code;
        }

        static bool IsPhoneNo(string s)
        {
            string digits = (s ?? "").Replace("-", "").TrimStart('+');
            return digits.Length >= 7 && digits.All(char.IsDigit);
        }

        static bool IsEmail(string s)
        {
            int at = (s ?? "").IndexOf('@');
            return at > 0 && at == s.LastIndexOf('@') && s.IndexOf('.', at) > at + 1 && !s.EndsWith(".");
        }

        public void renreliaLoadRENRELIAMemberNos(string[] idpIds, int handle)
        {
            Relating.Me(out int code);
            if (code == 0 && idpIds == null) code = Relating.INVALID;
            Dictionary<string, long> map = code == 0 ? S.MemberNosOfIdpIds(idpIds, 0) : new Dictionary<string, long>();
            Platform.Callback("RENRELIAQueryRENRELIAMemberNosCB", "onRENRELIAMemberNosReceive", handle, new Msg().Map(map, (m, k) => m.Str(k), (m, v) => m.Int(v)).Status(code));
        }

        public void renreliaLoadIdpIds(long[] memberNos, int handle)
        {
            Relating.Check(memberNos, out int code, self: true);
            Dictionary<long, string> map = code == 0 ? S.IdpIdsOfMembers(memberNos, 0) : new Dictionary<long, string>();
            Platform.Callback("RENRELIAQueryIdpIdsCB", "onOauthIDsReceive", handle, new Msg().Map(map, (m, k) => m.Int(k), (m, v) => m.Str(v)).Status(code));
        }

        /// <summary>
        /// GlobalIdp 0 Facebook, 1 Google (Apple Game Center is not on Android): a page of the
        /// signed-in member's friends there, when the member is signed in with that provider.
        /// </summary>
        public void renreliaLoadIdpFriends(int globalIdpNum, int index, int count, int handle)
        {
            Member me = S.LoggedIn;
            int loginType = globalIdpNum == 0 ? 3 : globalIdpNum == 1 ? 8 : 0;
            int code = me == null ? Relating.NOT_LOGGED_IN : loginType == 0 || index < 0 || count <= 0 ? Relating.INVALID
                : me.LoginType != loginType ? Relating.NOT_MAPPED : 0;
            List<IdpFriend> page = code == 0 && S.IdpFriends.TryGetValue(me.IdpId, out List<IdpFriend> all) ? all.Skip(index).Take(count).ToList() : new List<IdpFriend>();
            Platform.Callback("RENRELIALoadFriendsCB", "onCompletion", handle, new Msg().List(page, (m, f) => m.Int(S.Keep(f))).Status(code));
        }

        // SocialFriendProfile getters; an unknown handle gives null, as a released Java object would.
        public string renreliaGetSocialId(int handle) { return S.Get<IdpFriend>(handle)?.Id; }
        public string renreliaGetSocialNickname(int handle) { return S.Get<IdpFriend>(handle)?.Nickname; }
        public string renreliaGetSocialPhotoUrl(int handle) { return S.Get<IdpFriend>(handle)?.PhotoUrl; }
    }

    /// <summary>Kakao ids are the IDP ids of members signed in with Kakao (login type 4).</summary>
    public class RenreliaUnityKakao
    {
        const int KAKAO = 4;
        static State S { get { return Platform.S; } }

        public void renreliaLoadKakaoMemberNos(string[] kakaoIds, int handle)
        {
            Relating.Me(out int code);
            if (code == 0 && kakaoIds == null) code = Relating.INVALID;
            Dictionary<string, long> map = code == 0 ? S.MemberNosOfIdpIds(kakaoIds, KAKAO) : new Dictionary<string, long>();
            Platform.Callback("RENRELIAQueryRENRELIAMemberNosCB", "onRENRELIAMemberNosReceive", handle, new Msg().Map(map, (m, k) => m.Str(k), (m, v) => m.Int(v)).Status(code));
        }

        public void renreliaLoadKakaoIds(long[] memberNos, int handle)
        {
            Relating.Check(memberNos, out int code, self: true);
            Dictionary<long, string> map = code == 0 ? S.IdpIdsOfMembers(memberNos, KAKAO) : new Dictionary<long, string>();
            Platform.Callback("RENRELIAQueryKakaoIDsCB", "OnKakaoIDsReceive", handle, new Msg().Map(map, (m, k) => m.Int(k), (m, v) => m.Str(v)).Status(code));
        }
    }
}
