using System.Collections.Generic;
using EVDANO.Renrelia;

/**
 *  @defgroup Amigo Amigo
 *  @{
 *      @defgroup Common Enumerations & Callback interfaces
 *      @{
 *          @defgroup enumerations Enumerations
 *          @defgroup callback Callback interfaces
 *      @}
 *      @defgroup Methods
 */
/**
 *  @ingroup Amigo
 *  Amigo 접근자 클래스
 *
 *  <p><b>[AOS Only]</b></p>\n
 *
 *  <p>메이트 및 소셜포인트 관련 기능을 제공</p>
 */
public class RENRELIAAmigo  {
    /**
     *  메이트 신청하기
     *
     *  @param  memberNos   메이트 신청 대상자 리스트
     *  @param  callback    메이트 신청하기 결과 callback
     */
    public static void ProposeMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Propose mates");

        // The callback is registered before anything is sent, so the handle exists by the time the
        // native side reports back. The handle is the only link between the native result and this
        // callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The list is copied into a plain long[] so that it can be passed as a single array
        // argument. An empty list gives a zero-length array, which is still forwarded. A null list
        // throws NullReferenceException here, after the callback has already been registered.
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        // array.Length always equals memberNos.Count, because the loop fills every slot exactly
        // once.
        renreliaProposeMates(array, array.Length, handle);
    }

    /**
     *  메이트 수락하기
     *
     *  @param  memberNos   메이트 수락 대상자 리스트
     *  @param  callback    메이트 수락하기 결과 callback
     */
    public static void AcceptMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Accept mates");

        // The handle must be registered before the native call, because the native result is
        // routed back to this callback by the handle.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The list is copied into a plain array for the native call. Duplicates and order are kept
        // as given.
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaAcceptMates(array, array.Length, handle);
    }

    /**
     *  메이트 거절하기
     *
     *  @param  memberNos   메이트 거절 대상자 리스트
     *  @param  callback    메이트 거절하기 결과 callback
     */
    public static void RejectMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Reject mates");

        // The handle is created first so that the native result can find this callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaRejectMates(array, array.Length, handle);
    }

    /**
     *  메이트 끊기
     *
     *  @param  memberNos   메이트 끊기 대상자 리스트
     *  @param  callback    메이트 끊기 결과 callback
     */
    public static void DismissMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Dismiss mates");

        // The handle is created first so that the native result can find this callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaDismissMates(array, array.Length, handle);
    }

    /**
     *  메이트 신청 취소하기
     *
     *  @param  memberNos   메이트 신청 취소 대상자 리스트
     *  @param  callback    메이트 신청 취소 결과 callback
     */
    public static void DeleteMatesProposal(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Delete mates proposal");

        // The handle is created first so that the native result can find this callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaDeleteMatesProposal(array, array.Length, handle);
    }

    /**
     *  메이트 차단하기
     *
     *  @param  memberNos   메이트 차단 대상자 리스트
     *  @param  callback    메이트 차단하기 결과 callback
     */
    public static void BlockMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Block mates");

        // The handle is created first so that the native result can find this callback.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
		long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaBlockMates(array, array.Length, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 메이트 신청 수를 조회한다.
     *
     *  @param  type    요청 or 받은메이트 신청 구분자
     *  @param  callback    메이트 신청 수 조회 결과에 대한 callback
     */
    public static void QueryProposedMatesCount(ProposedType type, RENRELIAAmigoMatesCountCB callback) {
        RENRELIALog.Debug(string.Format("Load proposed mates count. Type : {0}", type));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The enum crosses to the native side as its int value: PROPOSED_FROM_ME is 0 and
        // PROPOSED_TO_ME is 1. Reordering ProposedType would change what is sent.
        renreliaLoadProposedMatesCount((int)type, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 메이트 신청 정보를 조회한다.
     *
     *  @param  type    요청 or 받은메이트 신청 구분자
     *  @param  index   조회할 메이트 신청 목록의 시작 인덱스
     *  @param  count   조회할 메이트 신청 수
     *  @param  callback    조회한 타겟 회원 정보에 대한 callback
     */
    public static void QueryProposedMates(ProposedType type, long index, long count, RENRELIAAmigoMatesCB callback) {
        RENRELIALog.Debug(string.Format("Load proposed mates. Type : {0}, Index : {1}, Count : {2}", type, index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The index and count are forwarded unchanged and unvalidated, so paging rules are
        // whatever the native side applies. For example, an index of 20 and a count of 10 asks for
        // the third page of ten.
        renreliaLoadProposedMates((int)type, index, count, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 메이트 수를 조회한다.
     *
     *  @param  callback    메이트 수 조회 결과에 대한 callback
     */
    public static void QueryAmigoMatesCount(RENRELIAAmigoMatesCountCB callback) {
        RENRELIALog.Debug("Load amigo mates count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadAmigoMatesCount(handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 메이트 목록을 조회한다.
     *
     *  @param  index   조회할 메이트 목록의 시작 인덱스
     *  @param  count   조회할 메이트 수
     *  @param  callback    조회한 타겟 회원 정보에 대한 callback
     */
    public static void QueryAmigoMates(long index, long count, RENRELIAAmigoMatesCB callback) {
        RENRELIALog.Debug(string.Format("Load amigo mates. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The index and count are passed through as longs without range checks.
        renreliaLoadAmigoMates(index, count, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 차단한 메이트의 수를 조회한다.
     *
     *  @param  callback    차단메이트 수 조회 결과에 대한 callback
     */
    public static void QueryAmigoBlockingMembersCount(RENRELIAAmigoMatesCountCB callback) {
        RENRELIALog.Debug("Load amigo blocking mates count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadAmigoBlockingMembersCount(handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 차단한 메이트의 목록을 조회한다.
     *
     *  @param  index   조회할 차단메이트 목록의 시작 인덱스
     *  @param  count   조회할 메이트 수
     *  @param  callback    조회한 타겟 회원 정보에 대한 callback
	 */
    public static void QueryAmigoBlockingMembers(long index, long count, RENRELIAAmigoMatesCB callback) {
        RENRELIALog.Debug(string.Format("Load amigo blocking members. Index : {0}, Count : {1}", index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The index and count are passed through as longs without range checks.
        renreliaLoadAmigoBlockingMembers(index, count, handle);
    }

    /**
     *  다수의 타겟 회원들과의 관계 상태 조회
     *  단, 최대 10명의 타겟회원 정보를 조회
     *
     *  @param  memberNos   조회하고자 하는 타겟 회원 번호 리스트
     *  @param  callback    조회한 타겟 회원 정보에 대한 callback
     */
    public static void QueryRelations(List<long> memberNos, RENRELIAAmigoRelationsCB callback) {
        RENRELIALog.Debug("Load relations");

        // The limit of ten targets stated above is not checked here. A longer list is forwarded as
        // is.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaLoadAmigoRelations(array, array.Length, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 소셜포인트를 요청한다.
     *
     *  @param  type    소셜포인트 타입, 소셜포인트 추가는 ::SOCIAL_POINT_ADD, 변경은 ::SOCIAL_POINT_UPDATE를 입력
     *  @param  memberNo    소셜포인트를 전달받을 타겟 회원 번호
     *  @param  socialPoint 소셜포인트
     *  @param  callback    소셜포인트 설정 결과에 대한 callback
     */
    public static void RequestSetSocialPoint(SocialPointType type, long memberNo, long socialPoint, RENRELIAAmigoCB callback) {
        RENRELIALog.Debug(string.Format("Set social point. Type : {0}, Member no : {1}, Point : {2}", type, memberNo, socialPoint));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The type is sent as an int: SOCIAL_POINT_ADD is 0 and SOCIAL_POINT_UPDATE is 1.
        renreliaSetSocialPoint((int)type, memberNo, socialPoint, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 소셜포인트를 조회한다.
     *
     *  @param  memberNo    소셜포인트 조회를 위한 타겟 회원 번호
     *  @param  callback    조회한 타겟의 소셜포인트에 대한 callback
     */
    public static void QuerySocialPoint(long memberNo, RENRELIAAmigoQuerySocialPointCB callback) {
        RENRELIALog.Debug(string.Format("Load social point. Member no : {0}", memberNo));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadSocialPoint(memberNo, handle);
    }

    /**
     *  메이트에게 부가 데이터 설정
     *
     *  @param  memberNo    부가 데이터를 추가하고자 하는 메이트의 회원 번호
     *  @param  callback    부가 데이터 추가하기 결과에 대한 callback
     *
     */
    public static void RequestSetExtraData(long memberNo, string extraData, RENRELIAAmigoCB callback) {
        // The extra data string is written to the debug log in full.
        RENRELIALog.Debug(string.Format("Set extra data. Member no : {0}, Extra data : {1}", memberNo, extraData));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The string is forwarded unchanged, so a null value is passed through as null.
        renreliaSetAmigoExtraData(memberNo, extraData, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 메이트의 부가 데이터를 조회한다.
     *
     *  @param  memberNo    부가 데이터를 조회하고자 하는 타겟의 회원 번호
     *  @param  callback    조회한 타겟의 부가 데이터에 대한 callback
     */
    public static void QueryExtraData(long memberNo, RENRELIAAmigoQueryExtraDataCB callback) {
        RENRELIALog.Debug(string.Format("Load extra data. Member no : {0}", memberNo));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadAmigoExtraData(memberNo, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 전체 관계 조회
     *
     *  @param  memberNos   조회하고자 하는 타겟 회원 번호 리스트
     *  @param  callback    조회한 타겟의 정보에 대한 callback
     */
    public static void QueryRelationsAll(List<long> memberNos, RENRELIAAmigoRelationsCB callback) {
        RENRELIALog.Debug("Load relation all");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // This uses the same list copy as QueryRelations, but with no stated size limit.
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaLoadAmigoRelationsAll(array, array.Length, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 팔로우 하기
     *
     *  @param  memberNos   팔로우 하고자 하는 유저 회원 번호 리스트
     *  @param  callback    팔로우 하기 결과 callback
     */
    public static void RequestSetFollowers(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Set followers");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaSetAmigoFollowers(array, array.Length, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 팔로우 취소
     *
     *  @param  memberNos   언팔로우 하고자 하는 유저 회원 번호 리스트
     *  @param  callback    언팔로우 하기 결과 callback
     */
    public static void DismissFollowers(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Dismiss followers");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaDismissAmigoFollowers(array, array.Length, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief(내가 팔로우 중인 유저/나를 팔로우 중인 유저/서로에게 팔로우 중인 유저) 수를 조회한다.
     *
     *  @param  type    팔로워, 팔로잉, 맞팔로우 구분
     *  @param  callback    팔로잉 수 조회 결과에 대한 callback
     */
    public static void QueryFollowingCount(FollowingType type, RENRELIAAmigoMatesCountCB callback) {
        RENRELIALog.Debug(string.Format("Load following count. Type : {0}", type));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The type is sent as an int: FOLLOWER is 0, FOLLOWEE is 1 and MUTUAL_FOLLOW is 2.
        renreliaLoadAmigoFollowingCount((int)type, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief (내가 팔로우 중인 유저/나를 팔로우 중인 유저/서로에게 팔로우 중인 유저) 목록을 조회한다.
     *
     *  @param  type    팔로워, 팔로잉, 맞팔로우 구분
     *  @param  index   조회할 팔로우 목록의 시작 인덱스
     *  @param  count   조회할 팔로우 수
     *  @param  callback    조회한 타겟 회원 정보에 대한 callback
     */
    public static void QueryFollowingList(FollowingType type, long index, long count, RENRELIAAmigoMatesCB callback) {
        RENRELIALog.Debug(string.Format("Load following list. Type : {0}, Index : {1}, Count : {2}", type, index, count));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The type int follows FollowingType's declaration order. The index and count are
        // forwarded unchecked.
        renreliaLoadAmigoFollowingList((int)type, index, count, handle);
    }

    /**
     *  @ingroup Methods
     *  @brief 최대 메이트 수를 조회한다. 이 숫자가 넘을시 SOCIAL_API_401 코드의 callback이 불림.
     *
     *  @param  callback    메이트 수 조회 결과에 대한 callback
     */
    public static void QueryMatesLimitCount(RENRELIAAmigoMatesCountCB callback) {
        RENRELIALog.Debug("Load mates limit count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadMatesLimitCount(handle);
    }

    /**
     *  메이트 신청 차단하기
     *
     *  @param  memberNos   메이트 신청 차단 대상자 리스트
     *  @param  callback    메이트 신청 차단 결과 callback
     */
    public static void BlockProposalMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Block proposal mates");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaBlockProposalMates(array, array.Length, handle);
    }

    /**
     *  메이트 차단 취소하기
     *
     *  @param  memberNos   차단 취소 대상자 리스트
     *  @param  callback    메이트 차단 취소 결과 callback
     */
    public static void CancelBlockMates(List<long> memberNos, RENRELIAAmigoRelationResultCB callback) {
        RENRELIALog.Debug("Cancel block mates");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];    
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaCancelBlockMates(array, array.Length, handle);
    }

    /**
     *  메이트 자동 추가하기
     *
     *  @param  memberNos   메이트로 추가할 대상자 리스트
     *  @param  callback    메이트 자동 추가 결과 callback
     */
    public static void RequestAutoAddMates(List<long> memberNos, RENRELIAAmigoCB callback) {
        RENRELIALog.Debug("Add mates automatically");

        // This method reports through RENRELIAAmigoCB with a single RENRELIAResult, not a per-member result
        // list like the other list operations.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        long[] array = new long[memberNos.Count];    
        int count = 0;
        foreach (long memberNo in memberNos) {
            array[count] = memberNo;
            count++;
        }

        renreliaAutoAddMates(array, array.Length, handle);
    }

    /// <summary>
    /// The count parameter is not passed to the native method. Only the array and the handle are
    /// sent, and the native side sees the array's own length.
    /// </summary>
    private static void renreliaProposeMates(long[] memberNos, int count, int handle) {
        // The using block disposes the manager after each call, so no native accessor is kept
        // between requests. The class name string must match the plugin class exactly.
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            // The method name string must match the native static method. A mismatch is found only
            // at run time.
            renrelia.CallStatic("renreliaProposeMates", memberNos, handle);
        }
    }

    private static void renreliaAcceptMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaAcceptMates", memberNos, handle);
        }
    }

    private static void renreliaRejectMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaRejectMates", memberNos, handle);
        }
    }

    private static void renreliaDismissMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaDismissMates", memberNos, handle);
        }
    }

    private static void renreliaDeleteMatesProposal(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaDeleteMatesProposal", memberNos, handle);
        }
    }

    private static void renreliaBlockMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaBlockMates", memberNos, handle);
        }
    }

    private static void renreliaLoadProposedMatesCount(int proposedType, int handle) {
        using(RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadProposedMatesCount", proposedType, handle);
        }
    }

    /// <summary>
    /// The argument order here must match the native method's signature: type, index, count,
    /// handle.
    /// </summary>
    private static void renreliaLoadProposedMates(int proposedType, long index, long count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadProposedMates", proposedType, index, count, handle);
        }
    }

    private static void renreliaLoadAmigoMatesCount(int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoMatesCount", handle);
        }
    }

    private static void renreliaLoadAmigoMates(long index, long count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoMates", index, count, handle);
        }
    }

    private static void renreliaLoadAmigoBlockingMembersCount(int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoBlockingMembersCount", handle);
        }
    }

    private static void renreliaLoadAmigoBlockingMembers(long index, long count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoBlockingMembers", index, count, handle);
        }
    }

    private static void renreliaLoadAmigoRelations(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoRelations", memberNos, handle);
        }
    }

    /// <summary>
    /// The argument order must match the native signature: type, member number, point, handle.
    /// </summary>
    private static void renreliaSetSocialPoint(int socialPointType, long memberNo, long socialPoint, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaSetSocialPoint", socialPointType, memberNo, socialPoint, handle);
        }
    }

    private static void renreliaLoadSocialPoint(long memberNo, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaLoadSocialPoint", memberNo, handle);
		}
    }

    /// <summary>
    /// The member number comes before the extra data, and the handle is always last.
    /// </summary>
    private static void renreliaSetAmigoExtraData(long memberNo, string extraData, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaSetAmigoExtraData", memberNo, extraData, handle);
		}
    }

    private static void renreliaLoadAmigoExtraData(long memberNo, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaLoadAmigoExtraData", memberNo, handle);
		}
    }

    private static void renreliaLoadAmigoRelationsAll(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
            renrelia.CallStatic("renreliaLoadAmigoRelationsAll", memberNos, handle);
        }
    }

    private static void renreliaSetAmigoFollowers(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaSetAmigoFollowers", memberNos, handle);
		}
    }

    private static void renreliaDismissAmigoFollowers(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaDismissAmigoFollowers", memberNos, handle);
		}
    }

    private static void renreliaLoadAmigoFollowingCount(int followingType, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaLoadAmigoFollowingCount", followingType, handle);
		}
    }

    private static void renreliaLoadAmigoFollowingList(int followingType, long index, long count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaLoadAmigoFollowingList", followingType, index, count, handle);
		}
    }

    private static void renreliaLoadMatesLimitCount(int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaLoadMatesLimitCount", handle);
		}
    }

    private static void renreliaBlockProposalMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaBlockProposalMates", memberNos, handle);
		}
    }

    private static void renreliaCancelBlockMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaCancelBlockMates", memberNos, handle);
		}
    }

    private static void renreliaAutoAddMates(long[] memberNos, int count, int handle) {
        using (RENRELIAAndroidManager renrelia = new RENRELIAAndroidManager("RenreliaUnityAmigo")) {
		    renrelia.CallStatic("renreliaAutoAddMates", memberNos, handle);
		}
    }

    /**
     *  @interface RENRELIAAmigoCB
     *  @ingroup Amigo
     *  소셜포인트, 부가 데이터 설정 등의 결과 callback
     */
    public interface RENRELIAAmigoCB {
        /**
         * @param  result   처리 결과 정보
         */
        void OnResult(RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoRelationResultCB
     *  @ingroup Amigo
     *  메이트 신청/수락,팔로우/언팔로우/차단등의 처리에 관한 callback
     */
    public interface RENRELIAAmigoRelationResultCB {
        /**
         * @param  relationResultList  회원별 메이트 신청/수락에 대한 처리 정보 리스트
         * @param  result   전체 처리 결과 정보
         */
        void OnReceive(List<RENRELIAAmigoRelationResult> relationResultList, RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoMatesCB
     *  @ingroup Amigo
     *  메이트 리스트, 차단된 리스트등의 관련 callback
     */
    public interface RENRELIAAmigoMatesCB {
        /**
         * @param  memberNos    회원번호 리스트
         * @param  result   메이트 조회 결과 정보
         */
        void OnReceive(List<long> memberNos, RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoMatesCountCB
     *  @ingroup Amigo
     *  메이트, 신청된, 차단된 수등의 count 조회 관련 callback
     */
    public interface RENRELIAAmigoMatesCountCB {
        /**
        * @param    count   메이트 수 조회 결과
        * @param  result   메이트 수 조회 결과 정보
        */
        void OnReceive(long count, RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoQuerySocialPointCB
     *  @ingroup Amigo
     *  소셜포인트 반환 callback
     */
    public interface RENRELIAAmigoQuerySocialPointCB {
        /**
         * @param socialPoint   소셜포인트 조회 결과
         * @param result   소셜포인트 조회 결과 정보
         */
        void OnReceive(long socialPoint, RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoQueryExtraDataCB
     *  @ingroup Amigo
     *  부가 데이터 반환 callback
     *
     */
    public interface RENRELIAAmigoQueryExtraDataCB {
        /**
         * @param  extraData    부가 데이터 조회 결과
         * @param  result   부가 데이터 조회 결과 정보
         */
        void OnReceive(string extraData, RENRELIAResult result);
    }

    /**
     *  @interface RENRELIAAmigoRelationsCB
     *  @ingroup Amigo
     *  다수의 타겟 회원들과의 관계 상태 관련 callback
     */
    public interface RENRELIAAmigoRelationsCB {
        /**
         * @param  relationInfos    회원별 관계 정보 리스트
         * @param  result   다수의 타겟 회원들과의 관계 상태 조회 결과 정보
         */
        void OnReceive(List<RENRELIAAmigoRelationInfo> relationInfos, RENRELIAResult result);
    }

    /**
     *  @class RENRELIAAmigoRelationInfo
     *  @ingroup Amigo
     *  회원별 관계 정보
     */
    public class RENRELIAAmigoRelationInfo {
        /// <summary>
        /// The property names are the members that result data is filled into, so renaming one may
        /// break that mapping.
        /// </summary>
        public string GroudId { get; set; }
        public long MemberNo { get; set; }
        public long OpponentMemberNo { get; set; }
        /// <summary>
        /// Code holds a RelationCode value, whose meaning depends on that enum's declaration order.
        /// </summary>
        public RelationCode Code { get; set; }
        public long SocialPoint { get; set; }
        public string ExtraData { get; set; }
        public string RegDate { get; set; }
    }

    /**
     *  @class RENRELIAAmigoRelationResult
     *  @ingroup Amigo
     *  회원별 메이트 신청/수락등에 대한 처리 정보
     */
    public class RENRELIAAmigoRelationResult {
        /// <summary>
        /// This is one entry per member in a relation operation. Result gives that member's outcome
        /// separately from the overall RENRELIAResult.
        /// </summary>
        public long MemberNo { get; set; }
        public long OpponentMemberNo { get; set; }
        public RelationResultType Result { get; set; }
    }

    /**
     *  @enum FollowingType
     *  @ingroup enumerations
     *  팔로우 관계 구분 타입
     */
    public enum FollowingType {
        /// <summary>
        /// Values are positional from 0. Inserting a member would shift the ints sent to the native
        /// side.
        /// </summary>
        FOLLOWER = 0,       // 팔로워 수
        FOLLOWEE,           // 팔로잉 수
        MUTUAL_FOLLOW       // 맞팔로우 수
    }

    /**
     *  @enum ProposedType
     *  @ingroup enumerations
     *  메이트 신청 구분 타입
     */
    public enum ProposedType {
        /// <summary>
        /// PROPOSED_FROM_ME is 0 and PROPOSED_TO_ME is 1. These numbers are what the native side
        /// receives.
        /// </summary>
        PROPOSED_FROM_ME = 0,   // 타유저에게 메이트 신청
        PROPOSED_TO_ME          // 타유저에게 메이트 신청 받음.
    }

    /**
     *  @enum RelationCode
     *  @ingroup enumerations
     *  관계 상태 코드
     */
    public enum RelationCode  {
        /// <summary>
        /// The values run 0 to 4 in declaration order, with RELATION_NONE being 4. Codes received
        /// as ints map to members by this position.
        /// </summary>
        RELATION_MATE = 0,          // 메이트 상태
        RELATION_MATE_PROPOSED,     // 메이트 신청 상태. 단, 수락하지 않은 신청 상태
        RELATION_MATE_PROPOSAL_BLOCK,   // 차단 요청을 한 상태. 상대방이 회원님을 차단 요청했지만, 아직 차단은 되지 않은 상태
        RELATION_MATE_BLOCK,        // 차단 상태
        RELATION_NONE
    }

    /**
     *  @enum RelationResultType
     *  @ingroup enumerations
     *  관계 처리 결과 타입
     */
    public enum RelationResultType  {
        /// <summary>
        /// The values run 0 to 6 in declaration order. RESULT_SUCCESS must stay 0, and reordering
        /// would change how each per-member result is read.
        /// </summary>
        RESULT_SUCCESS = 0,         // 성공
        RESULT_SYSTEM_ERROR,        // 시스템 오류
        RESULT_ALREADY_ACCEPTED,    // 이미 수락하여 메이트가 된 상태
        RESULT_ALREADY_REQUESTED,   // 이미 신청한 상태
        RESULT_ALREADY_BLOCKED,     // 이미 차단한 상태
        RESULT_ALREADY_MATE,        // 이미 메이트인 상태
        RESULT_NO_MATE              // 현재 메이트가 가능하지 않음
    }

    /**
     *  @enum SocialPointType
     *  @ingroup enumerations
     *  소셜포인트 관련 타입
     */
    public enum SocialPointType {
        /// <summary>
        /// SOCIAL_POINT_ADD is 0 and SOCIAL_POINT_UPDATE is 1. They are sent as ints by
        /// RequestSetSocialPoint.
        /// </summary>
        SOCIAL_POINT_ADD = 0,       // 소셜포인트 최초 부여시
        SOCIAL_POINT_UPDATE         // 소셜포인트 갱신시
    }
}
