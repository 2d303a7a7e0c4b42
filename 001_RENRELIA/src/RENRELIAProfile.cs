using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/**
 * RENRELIA 프로필 클래스
 */
public class RENRELIAProfile : IDisposable {

  /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
  protected int profileNum;

  private RENRELIAAndroidManager androidClass;

  /// <summary>
  /// Each profile keeps its own Java class wrapper until Dispose.
  /// </summary>
  public RENRELIAProfile(int profileNum) {
    this.profileNum = profileNum;
    androidClass = new RENRELIAAndroidManager("RenreliaUnityProfile");
  }
  /** @endcond */

  /**
   * 리소스 해제
   */
  public void Dispose() {
    // Releases the native profile first, then the wrapper; the profile must not be used after
    // this.
    NativePluginManager.ReleaseObject(profileNum);

    androidClass.Dispose();
  }

  /**
   * 유저의 회원 번호 획득
   *
   * @return  회원 번호
   */
  public long GetMemberNo() {
    return renreliaGetProfileMemberNo(profileNum);
  }

  /**
   * 유저의 닉네임 획득
   *
   * @return    닉네임
   */
  public string GetNickname() {
    return Util.GetSystemString(renreliaGetNickname(profileNum));
  }

  /**
   * 유저의 프로필 이미지 주소 읽기
   * RENRELIA 서버에 업로드된 프로필 이미지의 주소를 반환한다.
   *
   * @param   isThumbnail 원본 이미지와 썸네일 이미지 중 선택
   * @return    프로필 이미지 URL
   */
  public string GetProfileImageURL(bool isThumbnail) {
    return Util.GetSystemString(renreliaGetProfileImageUrl(profileNum, isThumbnail));
  }

  /**
   * 회원 유효 여부
   *
   * @return    회원 유효 여부
   */
  public bool IsValid() {
    return renreliaIsValidUser(profileNum);
  }

  /**
   * 온라인 상태 확인
   *
   * @return    온라인 상태 활성화 유무
   */
  public bool IsOnlineExposed() {
    return renreliaIsOnlineExposed(profileNum);
  }

  /**
   * 직전 로그인 시간 획득
   *
   * @return    직전 로그인 시간. <br>
   *            API를 호출하려면 기본 프로필이 로드되어 있어야 함.
   */
  public DateTime GetLastLoginDate() {
    string date = Util.GetSystemString(renreliaGetLastLoginDate(profileNum));

    // Needs exactly 14 digits, for example 20240131235959; an empty, null or malformed value makes
    // this throw. Parsing uses the invariant culture and returns an unspecified-kind time.
    DateTime result = DateTime.ParseExact(date, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

    return result;
  }

  /**
   * 로드된 상세 프로필 객체 획득
   *
   * @return    상세 프로필 객체
   */
  public RENRELIADetailedProfile GetDetailedProfile() {
    // A negative handle means no detailed profile is loaded, so null is returned instead of a
    // wrapper.
    int handle = renreliaGetDetailedProfile(profileNum);
    if (handle < 0) return null;

    RENRELIADetailedProfile ret = new RENRELIADetailedProfile(handle);

    return ret;
  }

  /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
  /**
   * @deprecated {@link RENRELIAProfile#GetRecentPlayedGameNo()}. This method will be removed in next SDK version.
   */
  [Obsolete("GetRecentPlayedGameNo() is deprecated.", false)]
  public int GetRecentPlayedGameNo() {
    return renreliaGetRecentPlayedGameNo(profileNum);
  }
  /** @endcond */

  public interface RENRELIALoadDetailedProfileCB {
    /**
     * 상세 프로필 조회 완료 후 불리는 콜백
     *
     * @param detailedProfile   로드된 상세 프로필 객체
     * @param result RENRELIA call result. <br>
     *                RENRELIAProfile.GetDetailedProfileが成功した場合、 <br>
     *                RENRELIAResult.GetCode = RENRELIAError.RENRELIAError_SUCCESS であり、 <br>
     *                RENRELIAResult.GetCode = RENRELIAError.RENRELIAError_FAIL であれば失敗を表す。 <br>
     *                また、RENRELIAResult.GetCode = RENRELIAError.RENRELIAError_BAN は禁じられたゲームユーザーであり、 <br>
     *                RENRELIAResult.GetCode = RENRELIAError.RENRELIAError_EXIT は退会したユーザー、 <br>
     *                RENRELIAResult.GetCode = RENRELIAError.RENRELIAError_SERVER_USING は稼動中のサーバーを表す。 <br>
     *                どんなエラー値が返されても detailedProfile= null であれば
     *                プロフィール客体の有効値はnULLの状態で維持される。
     */
    void OnDetailedProfileLoad(RENRELIADetailedProfile detailedProfile, RENRELIAResult result);
  }

  /**
   * 유저의 상세 프로필을 조회할 때 사용하는 메서드
   *
   * @param callback    상세 프로필을 전달받는 콜백 객체
   */
  public void LoadDetailedProfile(RENRELIALoadDetailedProfileCB callback) {
    RENRELIALog.Debug("Load detail profile");

    // Registered before the Java call so the result can be matched to this callback.
    int handle = RENRELIACallbackHandler.RegisterCallback(callback);

    renreliaLoadDetailedProfile(profileNum, handle);
  }

  public interface RENRELIARequestProileImageUrlsCB {
    /**
     * 회원 번호에 따른 프로필 이미지 획득 완료 후 불리는 콜백
     */
    void OnProfileImageUrlsReceive(List<string> imageUrls, RENRELIAResult result);
  }

  /**
   * 유저의 회원 번호에 따른 프로필 이미지를 획득해오는 메소드
   *
   * @param   memberNos         조회할 유저들의 회원 번호
   * @param   isThumbnail       썸네일 이미지 획득 여부
   * @param   callback          프로필 이미지를 전달받는 콜백 객체
   */
  public static void RequestProfileImageUrls(List<long> memberNos, bool isThumbnail, RENRELIARequestProileImageUrlsCB callback) {
    RENRELIALog.Debug("Request profile image URL");

    int handle = RENRELIACallbackHandler.RegisterCallback(callback);

    // Member numbers are copied into an array for the bridge, keeping list order and any
    // duplicates.
    long[] memNos = new long[memberNos.Count];
    int i = 0;
    foreach (long memNo in memberNos) {
      memNos[i] = memNo;
      i++;
    }

    // The count argument is not passed on to Java, so the array length is what counts.
    renreliaLoadProfileImageUrls(memNos, memNos.Length, isThumbnail, handle);
  }

  public interface RENRELIALoadProfilesCB {
    /**
     * profiles for memberNoes의 조회 완료 후 불리는 콜백
     *
     * @param profiles RENRELIA server profile list for matched memberNoes
     * @param result RENRELIA call result
     */
    void OnProfilesLoad(List<RENRELIAProfile> profiles, RENRELIAResult result);
  }

  /**
   * 유저의 회원 번호에 따른 프로필을 조회할 때 사용하는 메서드
   *
   * @param   memberNos 조회할 유저의 회원 번호
   * @param   callback  프로필을 전달받는 콜백 객체
   */
  public static void LoadProfiles(List<long> memberNos, RENRELIALoadProfilesCB callback) {
    RENRELIALog.Debug("Load profiles");

    // Registered before the array copy, so a null list throws after the callback is already
    // registered.
    int handle = RENRELIACallbackHandler.RegisterCallback(callback);

    long[] memNos = new long[memberNos.Count];
    int i = 0;
    foreach (long memNo in memberNos) {
      memNos[i] = memNo;
      i++;
    }

    // Results come back only through the callback; nothing is returned here.
    renreliaLoadProfiles(memNos, memNos.Length, handle);
  }

  /** @cond 사용안하는 API는 API문서에 표시하지 않음 */
  public interface RENRELIAQueryCurrentGameNosCB {
    /**
     * 각 유저가 현재 이용중인 게임 번호 조회 완료 후 불리는 콜백
     *
     * @param   gameNoMap 조회한 유저들의 현재 이용중인 게임 번호
     * @param result RENRELIA call result
     */
    void OnCurrentGameNosReceive(Dictionary<long, int> gameNoMap, RENRELIAResult result);
  }


  /**
   * @deprecated {@link RENRELIAProfile#QueryCurrentGameNos(List, RENRELIAQueryCurrentGameNosCB)}. This method will be removed in next SDK version.
   */
  [Obsolete("QueryCurrentGameNos() is deprecated.", false)]
  public static void QueryCurrentGameNos(List<long> memberNos, RENRELIAQueryCurrentGameNosCB callback) {
    RENRELIALog.Debug("Query current game nos");

    int handle = RENRELIACallbackHandler.RegisterCallback(callback);

    long[] memNos = new long[memberNos.Count];
    int i = 0;
    foreach (long memNo in memberNos) {
      memNos[i] = memNo;
      i++;
    }

    renreliaLoadCurrentGameNos(memNos, memNos.Length, handle);
  }

  /**
   * @deprecated This method will be removed in next SDK version.
   * {@link RENRELIAProfile#GetProfileImageURL(long, bool)}
   */
  [Obsolete("GetProfileImageURL() is deprecated.", false)]
  public static string GetProfileImageURL(long memberNo, bool isThumbnail) {
    // Static variant keyed by member number, so it needs no loaded profile and opens its own
    // wrapper.
    return Util.GetSystemString(renreliaGetProfileImageUrl2(memberNo, isThumbnail));
  }
  /** @endcond */

  private long renreliaGetProfileMemberNo(int profileNum) {
    return androidClass.CallStatic<long>("renreliaGetProfileMemberNo", profileNum);
  }

  private string renreliaGetNickname(int profileNum) {
    return androidClass.CallStatic<string>("renreliaGetNickname", profileNum);
  }

  private bool renreliaIsValidUser(int profileNum) {
    return androidClass.CallStatic<bool>("renreliaIsValidUser", profileNum);
  }

  private bool renreliaIsOnlineExposed(int profileNum) {
    return androidClass.CallStatic<bool>("renreliaIsOnlineExposed", profileNum);
  }

  private string renreliaGetLastLoginDate(int profileNum) {
    return androidClass.CallStatic<string>("renreliaGetLastLoginDate", profileNum);
  }

  private int renreliaGetRecentPlayedGameNo(int profileNum) {
    return androidClass.CallStatic<int>("renreliaGetRecentPlayedGameNo", profileNum);
  }

  private int renreliaGetDetailedProfile(int profileNum) {
    return androidClass.CallStatic<int>("renreliaGetDetailedProfile", profileNum);
  }

  private string renreliaGetProfileImageUrl(int profileNum, bool isThumbnail) {
    return androidClass.CallStatic<string>("renreliaGetProfileImageUrl", profileNum, isThumbnail);
  }

  private static string renreliaGetProfileImageUrl2(long memberNo, bool isThumbnail) {
    RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityProfile");

    try
    {
      return androidClass.CallStatic<string>("renreliaGetProfileImageUrl2", memberNo, isThumbnail);
    }
    finally
    {
      if (androidClass != null) androidClass.Dispose();
    }
  }

  private static void renreliaLoadProfileImageUrls(long[] memberNos, int count, bool isThumbnail, int handle) {
    RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityProfile");

    try
    {
      // The count parameter is dropped; Java receives only the array.
      androidClass.CallStatic("renreliaLoadProfileImageUrls", memberNos, isThumbnail, handle);
    }
    finally
    {
      if (androidClass != null) androidClass.Dispose();
    }
  }

  private static void renreliaLoadProfiles(long[] memberNos, int count, int handle) {
    using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityProfile")) {
      // The count parameter is unused here too; the array carries its own length.
      androidClass.CallStatic("renreliaLoadProfiles", memberNos, handle);
    }
  }

  private static void renreliaLoadCurrentGameNos(long[] memberNos, int count, int handle) {
    using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityProfile")) {
      androidClass.CallStatic("renreliaLoadCurrentGameNos", memberNos, handle);
    }
  }

  private void renreliaLoadDetailedProfile(int profileNum, int handle) {
    // Reuses the instance wrapper, so this fails once the profile has been disposed.
    androidClass.CallStatic("renreliaLoadDetailedProfile", profileNum, handle);
  }
}
