/*
 * Wraps the static methods of the Android "RenreliaUnitySocial" class so C# can query and change a
 * member's social graph. Every public method first registers its callback with
 * RENRELIACallbackHandler and then hands the returned int handle to a private helper, which makes
 * one static Java call. No public method returns a value; the matching nested callback interface
 * receives the result later through that handle. Methods that take a List first copy it into a
 * plain array, because the Java calls take arrays.
 */
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// Wrapper over the Android "RenreliaUnitySocial" class. Each public call registers its callback, gets
/// an int handle and passes that handle to Java, so the result comes back through
/// RENRELIACallbackHandler rather than as a return value.
/// </summary>
public class RENRELIASocial
{
    /// <summary>
    /// The numeric values are what crosses the bridge: LoadFriends casts the member to int, so
    /// FACEBOOK sends 0, GOOGLE_PLUS sends 1 and APPLE_GAMECENTER sends 2. Reordering or inserting
    /// members changes the number Java receives.
    /// </summary>
    public enum GlobalIdp
    {
        FACEBOOK = 0,
        GOOGLE_PLUS,
        APPLE_GAMECENTER
    }

    /// <summary>
    /// Each interface below matches one public method, which stores it with RegisterCallback; the
    /// handler, not the caller, later invokes its single method with the data and a RENRELIAResult.
    /// </summary>
    public interface RENRELIASendRecommendingSMSCB
    {
        void OnSMSSend(RENRELIAResult result);
    }

    public interface RENRELIASendRecommendingEmailCB
    {
        void OnEmailSend(RENRELIAResult result);
    }

    public interface RENRELIAQueryRENRELIAMemberNosCB
    {
        /// <summary>
        /// memberNoMap is keyed by the provider ID strings sent in, with the member number as the
        /// value.
        /// </summary>
        void onRENRELIAMemberNosReceive(Dictionary<string, long> memberNoMap, RENRELIAResult result);
    }

    public interface RENRELIAQueryIdpIdsCB
    {
        void onOauthIDsReceive(Dictionary<long, string> oauthIDMap, RENRELIAResult result);
    }

    public interface RENRELIALoadFriendsCB
    {
        void onCompletion(List<SocialFriendProfile> friendProfileList, RENRELIAResult result);
    }

    public interface RENRELIAFollowMembersCB
    {
        void OnMembersFollow(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIABlockMembersCB
    {
        void OnMembersBlock(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAUnfollowMembersCB
    {
        /// <summary>
        /// Unlike OnMembersFollow and OnMembersBlock, this callback gets only the result and no
        /// list of affected member numbers.
        /// </summary>
        void OnMembersUnfollow(RENRELIAResult result);
    }

    public interface RENRELIAUnblockMembersCB
    {
        void OnMembersUnblock(RENRELIAResult result);
    }

    public interface RENRELIAQueryFollowingMemberCountCB
    {
        void OnMemberCountReceive(int count, RENRELIAResult result);
    }

    public interface RENRELIAQueryBlockingMemberCountCB
    {
        void OnMemberCountReceive(int count, RENRELIAResult result);
    }

    public interface RENRELIAQueryFollowingMembersCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryBlockingMembersCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryFollowersCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryMembersRecommendedCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryMembersWithNicknameCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryMembersWithPhoneNoCB
    {
        void OnMembersReceive(Dictionary<string, long> memberNoMap, RENRELIAResult result);
    }

    public interface RENRELIAQueryMembersPlayedGameCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryFollowingMembersPlayedGameCB
    {
        void OnMembersReceive(List<long> memberNos, RENRELIAResult result);
    }

    public interface RENRELIAQueryFollowingMemberIDsCB
    {
        /// <summary>
        /// The two lists are delivered side by side as separate collections.
        /// </summary>
        void OnMemberIDsReceive(List<long> memberNos, List<string> idpIds, RENRELIAResult result);
    }

    /// <summary>
    /// Maps provider IDs to member numbers; the answer arrives in onRENRELIAMemberNosReceive as a
    /// dictionary.
    /// </summary>
    public static void QueryRENRELIAMemberNos(List<string> idpIds, RENRELIAQueryRENRELIAMemberNosCB callback)
    {
        RENRELIALog.Debug("Query RENRELIA member no");
        
        // Registration comes before anything else because its handle is the value Java needs to
        // route the answer back. If idpIds is null, the Count read below throws after the callback
        // is already registered.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // The List is copied element by element into a string[] of the same size; for example
        // {"a", "b"} becomes ["a", "b"] with i running 0 then 1. An empty list gives a zero-length
        // array, and Java is still called with the handle.
        string[] idpIdArray = new string[idpIds.Count];
        
        int i = 0;
        foreach (string idpId in idpIds)
        {
            idpIdArray[i] = idpId;
            i++;
        }
        
        // The length is passed for symmetry only; renreliaLoadRENRELIAMemberNos ignores count and Java gets
        // the array length itself.
        renreliaLoadRENRELIAMemberNos(idpIdArray, idpIdArray.Length, handle);
    }

    /// <summary>
    /// Reverse of QueryRENRELIAMemberNos: member numbers in, provider IDs out, keyed by member number.
    /// </summary>
    public static void QueryIdpIds(List<long> memberNos, RENRELIAQueryIdpIdsCB callback)
    {
        RENRELIALog.Debug("Query IDP IDs");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // Same list-to-array copy as QueryRENRELIAMemberNos, since the bridge takes long[].
        long[] memberNoArray = new long[memberNos.Count];
        
        int i = 0;
        foreach (long memberNo in memberNos)
        {
            memberNoArray[i] = memberNo;
            i++;
        }
        
        renreliaLoadIdpIds(memberNoArray, memberNoArray.Length, handle);
    }

    /// <summary>
    /// index and count go to Java unchanged, with no range check here; for example
    /// LoadFriends(GlobalIdp.GOOGLE_PLUS, 0, 20, cb) sends 1, 0, 20 and the handle. The friends
    /// arrive as SocialFriendProfile objects in onCompletion.
    /// </summary>
    public static void LoadFriends(GlobalIdp globalIdp, int index, int count, RENRELIALoadFriendsCB callback)
    {
        RENRELIALog.Debug(string.Format("Load friends. IDP : {0}, Index : {1}, Count : {2}", globalIdp, index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The enum is cast to its underlying int because the Java method receives a number, not
        // the C# enum.
        renreliaLoadIdpFriends((int)globalIdp, index, count, handle);
    }

    /// <summary>
    /// The three strings are forwarded as given; the result comes back through OnSMSSend.
    /// </summary>
    [System.Obsolete("FollowMembers is deprecated.")]
    public static void SendRecommendingSMS(string senderPhoneNo, string receiverPhoneNo, string receiverName, RENRELIASendRecommendingSMSCB callback)
    {
        RENRELIALog.Debug(string.Format("Send recommending SMS. Sender : {0}, Receiver : {1}, Receiver name : {2}", senderPhoneNo, receiverPhoneNo, receiverName));
        
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaSendRecommendingSms(senderPhoneNo, receiverPhoneNo, receiverName, handle);
    }

    /// <summary>
    /// Passes both addresses and the handle straight through; the result comes back through
    /// OnEmailSend.
    /// </summary>
    [System.Obsolete("FollowMembers is deprecated.")]
    public static void SendRecommendingEmail(string senderEmail, string receiverEmail, RENRELIASendRecommendingEmailCB callback)
    {
        RENRELIALog.Debug(string.Format("Send recommending SMS. Sender : {0}, Receiver : {1}", senderEmail, receiverEmail));
        
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaSendRecommendingEmail(senderEmail, receiverEmail, handle);
    }

    /// <summary>
    /// FollowMembers, BlockMembers, UnfollowMembers and UnblockMembers share one pattern: register,
    /// copy the member list into a long[], then call Java with the array and the handle.
    /// </summary>
    [System.Obsolete("FollowMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void FollowMembers(List<long> memberNos, RENRELIAFollowMembersCB callback)
    {
        RENRELIALog.Debug("Follow members");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        long[] memberNoArray = new long[memberNos.Count];

        int i = 0;
        foreach (long memberNo in memberNos)
        {
            memberNoArray[i] = memberNo;
            i++;
        }

        // Passing Length satisfies the helper's signature, but the helper forwards only the array
        // and the handle.
        renreliaFollowMembers(memberNoArray, memberNoArray.Length, handle);
    }

    [System.Obsolete("BlockMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void BlockMembers(List<long> memberNos, RENRELIABlockMembersCB callback)
    {
        RENRELIALog.Debug("Block members");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        long[] memberNoArray = new long[memberNos.Count];

        int i = 0;
        foreach (long memberNo in memberNos)
        {
            memberNoArray[i] = memberNo;
            i++;
        }

        renreliaBlockMembers(memberNoArray, memberNoArray.Length, handle);
    }

    /// <summary>
    /// The callback for this call learns only success or failure, not which members were
    /// unfollowed.
    /// </summary>
    [System.Obsolete("UnfollowMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void UnfollowMembers(List<long> memberNos, RENRELIAUnfollowMembersCB callback)
    {
        RENRELIALog.Debug("Unfollow members");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        long[] memberNoArray = new long[memberNos.Count];

        int i = 0;
        foreach (long memberNo in memberNos)
        {
            memberNoArray[i] = memberNo;
            i++;
        }

        renreliaUnfollowMembers(memberNoArray, memberNoArray.Length, handle);
    }

    [System.Obsolete("UnblockMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void UnblockMembers(List<long> memberNos, RENRELIAUnblockMembersCB callback)
    {
        RENRELIALog.Debug("Unblock members");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        long[] memberNoArray = new long[memberNos.Count];

        int i = 0;
        foreach (long memberNo in memberNos)
        {
            memberNoArray[i] = memberNo;
            i++;
        }

        renreliaUnblockMembers(memberNoArray, memberNoArray.Length, handle);
    }

    /// <summary>
    /// Takes no arguments besides the callback; the count arrives as an int in
    /// OnMemberCountReceive.
    /// </summary>
    [System.Obsolete("QueryFollowingMemberCount is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryFollowingMemberCount(RENRELIAQueryFollowingMemberCountCB callback)
    {
        RENRELIALog.Debug("Query following members count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadFollowingMemberCount(handle);
    }

    [System.Obsolete("QueryBlockingMemberCount is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryBlockingMemberCount(RENRELIAQueryBlockingMemberCountCB callback)
    {
        RENRELIALog.Debug("Query blocking members count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadBlockingMemberCount(handle);
    }

    /// <summary>
    /// The paged queries pass index and count through as given, so paging rules such as the allowed
    /// range are enforced only on the Java side.
    /// </summary>
    [System.Obsolete("QueryFollowingMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryFollowingMembers(int index, int count, RENRELIAQueryFollowingMembersCB callback)
    {
        RENRELIALog.Debug(string.Format("Query following members. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadFollowingMembers(index, count, handle);
    }

    [System.Obsolete("QueryBlockingMembers is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryBlockingMembers(int index, int count, RENRELIAQueryBlockingMembersCB callback)
    {
        RENRELIALog.Debug(string.Format("Query blocking members. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadBlockingMembers(index, count, handle);
    }

    [System.Obsolete("QueryFollowers is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryFollowers(int index, int count, RENRELIAQueryFollowersCB callback)
    {
        RENRELIALog.Debug(string.Format("Query followers. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadFollowers(index, count, handle);
    }

    /// <summary>
    /// gameNo is sent to Java but left out of the debug log, which records only index and count.
    /// </summary>
    [System.Obsolete("QueryMembersRecommended is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryMembersRecommended(int gameNo, int index, int count, RENRELIAQueryMembersRecommendedCB callback)
    {
        RENRELIALog.Debug(string.Format("Query recommended members. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadMembersRecommended(gameNo, index, count, handle);
    }

    [System.Obsolete("QueryMembersWithNickname is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryMembersWithNickname(string nickname, int index, int count, RENRELIAQueryMembersWithNicknameCB callback)
    {
        // The nickname is forwarded unchanged, and it also appears in the debug log.
        RENRELIALog.Debug(string.Format("Query members with nickname. Nickname : {0}, Index : {1}, Count : {2}", nickname, index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadMembersWithNickname(nickname, index, count, handle);
    }

    [System.Obsolete("QueryMembersPlayedGame is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryMembersPlayedGame(int gameNo, int index, int count, RENRELIAQueryMembersPlayedGameCB callback)
    {
        RENRELIALog.Debug(string.Format("Query members played game. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadMembersPlayedGame(gameNo, index, count, handle);
    }

    [System.Obsolete("QueryFollowingMembersPlayedGame is deprecated, please use RENRELIAAmigo API.")]
    public static void QueryFollowingMembersPlayedGame(int gameNo, int index, int count, RENRELIAQueryFollowingMembersPlayedGameCB callback)
    {
        RENRELIALog.Debug(string.Format("Query following members played game. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadFollowingMembersPlayedGame(gameNo, index, count, handle);
    }

    /*
     * Private Method
     */

    private static void renreliaFollowMembers(long[] memberNos, int count, int handle)
    {
        // Each helper creates a fresh wrapper for "RenreliaUnitySocial" and, through using,
        // disposes it as soon as the single static call returns, so no Java reference outlives the
        // call.
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // The count parameter is not forwarded; Java receives only the array and the handle.
            androidClass.CallStatic("renreliaFollowMembers", memberNos, handle);
        }
    }

    private static void renreliaBlockMembers(long[] memberNos, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaBlockMembers", memberNos, handle);
        }
    }

    private static void renreliaUnfollowMembers(long[] memberNos, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaUnfollowMembers", memberNos, handle);
        }
    }

    private static void renreliaUnblockMembers(long[] memberNos, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaUnblockMembers", memberNos, handle);
        }
    }

    private static void renreliaLoadFollowingMemberCount(int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // Only the handle goes over the bridge; Java answers through the handler with the
            // count.
            androidClass.CallStatic("renreliaLoadFollowingMemberCount", handle);
        }
    }

    private static void renreliaLoadBlockingMemberCount(int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadBlockingMemberCount", handle);
        }
    }

    private static void renreliaLoadFollowingMembers(int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // Argument order must match the Java signature exactly: index, count, then handle
            // last, as in every helper here.
            androidClass.CallStatic("renreliaLoadFollowingMembers", index, count, handle);
        }
    }

    private static void renreliaLoadBlockingMembers(int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadBlockingMembers", index, count, handle);
        }
    }

    private static void renreliaLoadFollowers(int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadFollowers", index, count, handle);
        }
    }

    private static void renreliaLoadMembersRecommended(int gameNo, int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // gameNo leads the argument list, ahead of index, count and handle.
            androidClass.CallStatic("renreliaLoadMembersRecommended", gameNo, index, count, handle);
        }
    }

    private static void renreliaLoadMembersWithNickname(string nickname, int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadMembersWithNickname", nickname, index, count, handle);
        }
    }

    private static void renreliaLoadMembersPlayedGame(int gameNo, int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadMembersPlayedGame", gameNo, index, count, handle);
        }
    }

    private static void renreliaLoadFollowingMembersPlayedGame(int gameNo, int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaLoadFollowingMembersPlayedGame", gameNo, index, count, handle);
        }
    }

    private static void renreliaSendRecommendingSms(string senderPhoneNo, string receiverPhoneNo, string receiverName, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaSendRecommendingSms", senderPhoneNo, receiverPhoneNo, receiverName, handle);
        }
    }

    private static void renreliaSendRecommendingEmail(string senderEmail, string receiverEmail, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            androidClass.CallStatic("renreliaSendRecommendingEmail", senderEmail, receiverEmail, handle);
        }
    }

    private static void renreliaLoadRENRELIAMemberNos(string[] idpIds, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // Only the array and the handle reach Java.
            androidClass.CallStatic("renreliaLoadRENRELIAMemberNos", idpIds, handle);
        }
    }

    private static void renreliaLoadIdpIds(long[] memberNos, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // As with the other array helpers, count is dropped and Java receives only the long[]
            // and the handle.
            androidClass.CallStatic("renreliaLoadIdpIds", memberNos, handle);
        }
    }

    private static void renreliaLoadIdpFriends(int globalIdpNum, int index, int count, int handle)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnitySocial"))
        {
            // globalIdpNum is the int produced from GlobalIdp in LoadFriends.
            androidClass.CallStatic("renreliaLoadIdpFriends", globalIdpNum, index, count, handle);
        }
    }
}
