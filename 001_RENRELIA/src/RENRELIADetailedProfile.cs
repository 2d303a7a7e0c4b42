using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// RENRELIA Detailed Profile class.
/// </summary>
public class RENRELIADetailedProfile : IDisposable {
    /// <summary>
    /// This number names the native profile object. Every getter passes it, and Dispose releases
    /// it.
    /// </summary>
    private int detailedProfileNum;
    /// <summary>
    /// Unlike RENRELIACore, one wrapper is created per profile and held until Dispose.
    /// </summary>
    private RENRELIAAndroidManager androidClass;

    /// <summary>
    /// Gender type of user.
    /// </summary>
    public enum RENRELIAGender {
        RENRELIA_GENDER_UNKNOWN = 0,
        RENRELIA_GENDER_MALE,
        RENRELIA_GENDER_FEMALE
    }

    /// <summary>
    /// Punishment type of user.
    /// </summary>
    public enum RENRELIAPunishmentType {
        RENRELIA_PUNISHTYPE_TODAYWORDS = 0,
        RENRELIA_PUNISHTYPE_PROFILEIMAGE
    }

    /// <summary>
    /// Relation type from/to target of user.
    /// </summary>
    public enum RENRELIARelationType {
        RENRELIA_RELATIONTYPE_NONE = 0,
        RENRELIA_RELATIONTYPE_FOLLOW,
        RENRELIA_RELATIONTYPE_BLOCK
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RENRELIADetailedProfile"/> class.
    /// </summary>
    /// <param name="detailedProfileNum">Detailed profile number.</param>
    public RENRELIADetailedProfile(int detailedProfileNum) {
        this.detailedProfileNum = detailedProfileNum;
        // The wrapper is created here, so it exists for the whole life of the object.
        androidClass = new RENRELIAAndroidManager ("RenreliaUnityProfile");
    }

    /// <summary>
    /// Release Andriod object resource.
    /// </summary>
    public void Dispose() {
        // The native profile is released first, then the wrapper. No getter may be called after
        // Dispose.
        NativePluginManager.ReleaseObject (detailedProfileNum);
        androidClass.Dispose ();
    }

    /// <summary>
    /// Determines whether this instance is admin.
    /// </summary>
    /// <returns><c>true</c> if this instance is admin; otherwise, <c>false</c>.</returns>
    public bool IsAdmin() {
        return renreliaIsAdmin (detailedProfileNum);
    }

    /// <summary>
    /// Determines whether this instance nickname is changed.
    /// </summary>
    /// <returns><c>true</c> if this instance nickname is changed; otherwise, <c>false</c>.</returns>
    public bool IsNicknameChanged() {
        return renreliaIsNicknameChanged (detailedProfileNum);
    }

    /// <summary>
    /// Gets the age.
    /// </summary>
    /// <returns>The age.</returns>
    public int GetAge() {
        return renreliaGetAge (detailedProfileNum);
    }

    /// <summary>
    /// Gets the gender.
    /// </summary>
    /// <returns>The gender.</returns>
    public RENRELIAGender GetGender() {
        // The native int is cast with no range check. Values other than 0 to 2 have no named
        // member.
        return (RENRELIAGender)renreliaGetGender (detailedProfileNum);
    }

    /// <summary>
    /// Gets the today's words.
    /// </summary>
    /// <returns>The today's words.</returns>
    public string GetTodayWords() {
        return Util.GetSystemString(renreliaGetTodayWords (detailedProfileNum));
    }

    /// <summary>
    /// Determines whether this instance is age exposed.
    /// </summary>
    /// <returns><c>true</c> if this instance is age exposed; otherwise, <c>false</c>.</returns>
    public bool IsAgeExposed() {
        return renreliaIsAgeExposed (detailedProfileNum);
    }

    /// <summary>
    /// Determines whether this instance is gender exposed.
    /// </summary>
    /// <returns><c>true</c> if this instance is gender exposed; otherwise, <c>false</c>.</returns>
    public bool IsGenderExposed() {
        return renreliaIsGenderExposed (detailedProfileNum);
    }

    /// <summary>
    /// Gets the punishment count.
    /// </summary>
    /// <returns>The punishment count.</returns>
    /// <param name="type">Type.</param>
    public int GetPunishmentCount(RENRELIAPunishmentType type) {
        return renreliaGetPunishmentCount (detailedProfileNum, (int)type);
    }

    /// <summary>
    /// Gets the punishment end date.
    /// </summary>
    /// <returns>The punishment end date.</returns>
    /// <param name="type">Type.</param>
    public DateTime GetPunishmentEndDate(RENRELIAPunishmentType type) {
        string dateText = Util.GetSystemString(renreliaGetPunishmentEndDate (detailedProfileNum, (int)type));
        DateTime date;
        // The text must be exactly 14 digits with no separators: four-digit year, month, day,
        // 24-hour hour, minute and second, in the Gregorian calendar (invariant culture). Any
        // other length or layout throws, and the result has an unspecified DateTimeKind.
        date = DateTime.ParseExact (dateText, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        return date;
    }

    /// <summary>
    /// This function is deprecated.
    /// </summary>
    /// <returns>The type of the relation from me.</returns>
    [Obsolete("GetRelationTypeFromMe is deprecated.")]
    public RENRELIARelationType GetRelationTypeFromMe() {
        return (RENRELIARelationType)renreliaGetRelationTypeFromMe (detailedProfileNum);
    }

    /// <summary>
    /// This function is deprecated.
    /// </summary>
    /// <returns>The type of the relation to me.</returns>
    [Obsolete("GetRelationTypeToMe is deprecated.")]
    public RENRELIARelationType GetRelationTypeToMe() {
        return (RENRELIARelationType)renreliaGetRelationTypeToMe (detailedProfileNum);
    }

    /// <summary>
    /// This function is deprecated.
    /// </summary>
    /// <returns>The played game no list.</returns>
    [Obsolete("GetPlayedGameNoList is deprecated.")]
    public List<int> GetPlayedGameNoList() {
        // The data string holds a count followed by that many numbers. It is passed by ref so each
        // read continues where the previous one stopped.
        List<int> result = new List<int> ();
        string data = Util.GetSystemString(renreliaGetPlayedGameNoList (detailedProfileNum));
        int playedGameCount = 0;
        bool success = Util.StringBuilder.GetIntValue (ref data, ref playedGameCount);
        // If the count is 0, the list comes back empty.
        for (int i = 0; i < playedGameCount; i++) {
            int playedGameNo = 0;
            success = Util.StringBuilder.GetIntValue (ref data, ref playedGameNo);
            result.Add (playedGameNo);
        }
        return result;
    }

    /// <summary>
    /// This function is deprecated.
    /// </summary>
    /// <returns>The game user data.</returns>
    [Obsolete("GetGameUserData() is deprecated.")]
    public string GetGameUserData() {
        return Util.GetSystemString(renreliaGetGameUserData (detailedProfileNum));
    }

    private bool renreliaIsAdmin(int detailedProfileNum) {
        // The arguments are wrapped in an object array to match the params signature of
        // CallStatic.
        return androidClass.CallStatic<bool> ("renreliaIsAdmin", new object[] { detailedProfileNum });
    }

    private int renreliaGetRelationTypeFromMe(int detailedProfileNum) {
        return androidClass.CallStatic<int> ("renreliaGetRelationTypeFromMe", new object[] { detailedProfileNum });
    }

    private int renreliaGetRelationTypeToMe(int detailedProfileNum) {
        return androidClass.CallStatic<int> ("renreliaGetRelationTypeToMe", new object[] { detailedProfileNum });
    }


    private bool renreliaIsNicknameChanged(int detailedProfileNum) {
        return androidClass.CallStatic<bool> ("renreliaIsNicknameChanged", new object[] { detailedProfileNum });
    }

    private int renreliaGetAge(int detailedProfileNum) {
        return androidClass.CallStatic<int> ("renreliaGetAge", new object[] { detailedProfileNum });
    }

    private int renreliaGetGender(int detailedProfileNum) {
        return androidClass.CallStatic<int> ("renreliaGetGender", new object[] { detailedProfileNum });
    }

    private string renreliaGetTodayWords(int detailedProfileNum) {
        return androidClass.CallStatic<string> ("renreliaGetTodayWords", new object[] { detailedProfileNum });
    }

    private bool renreliaIsAgeExposed(int detailedProfileNum) {
        return androidClass.CallStatic<bool> ("renreliaIsAgeExposed", new object[] { detailedProfileNum });
    }

    private bool renreliaIsGenderExposed(int detailedProfileNum) {
        return androidClass.CallStatic<bool> ("renreliaIsGenderExposed", new object[] { detailedProfileNum });
    }

    private int renreliaGetPunishmentCount(int detailedProfileNum, int type) {
        return androidClass.CallStatic<int> ("renreliaGetPunishmentCount", new object[] { detailedProfileNum, type });
    }

    private string renreliaGetPunishmentEndDate(int detailedProfileNum, int type) {
        return androidClass.CallStatic<string> ("renreliaGetPunishmentEndDate", new object[] { detailedProfileNum, type });
    }

    private string renreliaGetPlayedGameNoList(int detailedProfileNum) {
        return androidClass.CallStatic<string> ("renreliaGetPlayedGameNoList", new object[] { detailedProfileNum });
    }

    private string renreliaGetGameUserData(int detailedProfileNum) {
        return androidClass.CallStatic<string> ("renreliaGetGameUserData", new object[] { detailedProfileNum });
    }
}
