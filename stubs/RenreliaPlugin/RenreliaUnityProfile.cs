// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityProfile (members'
// profiles and detailed profiles, by handle) and RenreliaUnityMyProfile (the signed-in member's own).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace RenreliaPlugin
{
    /// <summary>A member's profile; a seeded member gets it from Profiles.json on first use.</summary>
    public partial class Member
    {
        public bool ProfileSeeded;
        /// <summary>RENRELIAGender: 0 unknown, 1 male, 2 female.</summary>
        public int Gender, Age;
        public string TodayWords = "", ProfileImageUrl = "", GameUserData = "", PhoneNo = "";
        /// <summary>A new member's last login is its first.</summary>
        public DateTime LastLoginDate = DateTime.UtcNow;
        public bool Online, ExposeOnline = true, ExposeAge = true, ExposeGender = true, IsAdmin, NicknameChanged, UseAddressBook;
        /// <summary>Games played, the most recent first.</summary>
        public List<int> PlayedGameNos = new List<int>();
        /// <summary>By RENRELIAPunishmentType (0 today words, 1 profile image): count and end date.</summary>
        public Dictionary<int, (int Count, DateTime End)> Punishments = new Dictionary<int, (int, DateTime)>();
    }

    public partial class State
    {
        readonly Dictionary<long, JsonElement> profileSeeds = SeedProfiles();
        /// <summary>The picture the device's gallery picker gives an upload; null: the user cancels.</summary>
        public string GalleryImage;
        /// <summary>The phone number being certified and the number the SMS carried.</summary>
        public string CertifyingPhoneNo;
        public int CertificationNo;

        /// <summary>
        /// The member with its profile seed applied. The seed is applied on first use, as the members
        /// themselves are seeded by another part of the state.
        /// </summary>
        public Member Profiled(long memberNo)
        {
            Member m = FindMember(memberNo);
            if (m == null || m.ProfileSeeded) return m;
            m.ProfileSeeded = true;
            if (!profileSeeds.TryGetValue(memberNo, out JsonElement e)) return m;
            m.Gender = e.GetProperty("gender").GetInt32();
            m.Age = e.GetProperty("age").GetInt32();
            m.TodayWords = e.GetProperty("todayWords").GetString();
            // The seed's picture is a path on the platform's media file server (MFS).
            string image = e.GetProperty("imageUrl").GetString();
            m.ProfileImageUrl = image.Length == 0 ? "" : "http://" + RenreliaUnityServiceProperty.Lookup("serverAddresses", "MFS") + "/" + image;
            m.LastLoginDate = Date(e.GetProperty("lastLogin").GetString());
            m.Online = e.GetProperty("online").GetBoolean();
            m.ExposeOnline = e.GetProperty("exposeOnline").GetBoolean();
            m.ExposeAge = e.GetProperty("exposeAge").GetBoolean();
            m.ExposeGender = e.GetProperty("exposeGender").GetBoolean();
            m.IsAdmin = e.GetProperty("admin").GetBoolean();
            foreach (JsonElement g in e.GetProperty("playedGames").EnumerateArray()) m.PlayedGameNos.Add(g.GetInt32());
            foreach (JsonElement p in e.GetProperty("punishments").EnumerateArray())
                m.Punishments[p.GetProperty("type").GetInt32()] = (p.GetProperty("count").GetInt32(), Date(p.GetProperty("endDate").GetString()));
            return m;
        }

        static Dictionary<long, JsonElement> SeedProfiles()
        {
            Dictionary<long, JsonElement> seeds = new Dictionary<long, JsonElement>();
            foreach (JsonElement e in Platform.Seed("Profiles.json").GetProperty("profiles").EnumerateArray())
                seeds[e.GetProperty("memberNo").GetInt64()] = e;
            return seeds;
        }

        /// <summary>Dates as the plugin hands them over: yyyyMMddHHmmss.</summary>
        public static DateTime Date(string s) { return DateTime.ParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }
        public static string Date(DateTime d) { return d.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture); }
    }

    /// <summary>A profile handed to the scripts: the member it shows and its loaded detailed profile.</summary>
    public sealed class ProfileObject
    {
        public long MemberNo;
        public int DetailedHandle = -1;
    }

    public sealed class DetailedProfileObject
    {
        public long MemberNo;
    }

    public class RenreliaUnityProfile
    {
        static State S { get { return Platform.S; } }

        internal static T Obj<T>(int handle) where T : class
        {
            T o = S.Get<T>(handle);
            if (o == null) throw new AndroidJavaException("java.lang.NullPointerException: no " + typeof(T).Name + " for handle " + handle);
            return o;
        }

        /// <summary>The profile's member; an unknown or withdrawn member shows as an empty, invalid one.</summary>
        static Member Of(long memberNo) { return S.Profiled(memberNo) ?? new Member { MemberNo = memberNo, LastLoginDate = DateTime.MinValue }; }
        static Member P(int profileNum) { return Of(Obj<ProfileObject>(profileNum).MemberNo); }
        static Member D(int detailedNum) { return Of(Obj<DetailedProfileObject>(detailedNum).MemberNo); }

        static bool IsOnline(Member m) { return m == S.LoggedIn || m.Online; }

        /// <summary>The signed-in member is playing this game now.</summary>
        static List<int> Played(Member m)
        {
            List<int> games = new List<int>(m.PlayedGameNos);
            if (m == S.LoggedIn && (games.Count == 0 || games[0] != S.GameNo))
            {
                games.Remove(S.GameNo);
                games.Insert(0, S.GameNo);
            }
            return games;
        }

        static string ImageUrl(Member m, bool thumbnail)
        {
            return m.ProfileImageUrl.Length == 0 || !thumbnail ? m.ProfileImageUrl : m.ProfileImageUrl + "?type=thumbnail";
        }

        public void renreliaLoadProfiles(long[] memberNos, int handle)
        {
            if (S.LoggedIn == null)
            {
                Platform.Callback("RENRELIALoadProfilesCB", "OnProfilesLoad", handle, new Msg().Int(0).Result(1, "Not logged in"));
                return;
            }
            List<int> profiles = new List<int>();
            foreach (long no in memberNos) profiles.Add(S.Keep(new ProfileObject { MemberNo = no }));
            Platform.Callback("RENRELIALoadProfilesCB", "OnProfilesLoad", handle, new Msg().List(profiles, (m, h) => m.Int(h)).Result());
        }

        public void renreliaLoadProfileImageUrls(long[] memberNos, bool isThumbnail, int handle)
        {
            List<string> urls = new List<string>();
            foreach (long no in memberNos) urls.Add(ImageUrl(Of(no), isThumbnail));
            Msg r = S.LoggedIn == null ? new Msg().Int(0).Result(1, "Not logged in") : new Msg().Strs(urls).Result();
            Platform.Callback("RENRELIARequestProileImageUrlsCB", "OnProfileImageUrlsReceive", handle, r);
        }

        /// <summary>The game each online member plays now; offline and unknown members are left out.</summary>
        public void renreliaLoadCurrentGameNos(long[] memberNos, int handle)
        {
            Dictionary<long, int> games = new Dictionary<long, int>();
            foreach (long no in memberNos)
            {
                Member m = S.Profiled(no);
                if (m != null && IsOnline(m) && Played(m).Count > 0) games[no] = Played(m)[0];
            }
            Msg r = S.LoggedIn == null ? new Msg().Int(0).Result(1, "Not logged in") : new Msg().Map(games, (m, k) => m.Int(k), (m, v) => m.Int(v)).Result();
            Platform.Callback("RENRELIAQueryCurrentGameNosCB", "OnCurrentGameNosReceive", handle, r);
        }

        public void renreliaLoadDetailedProfile(int profileNum, int handle)
        {
            ProfileObject p = S.Get<ProfileObject>(profileNum);
            Member m = p == null ? null : S.Profiled(p.MemberNo);
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Int(-1).Result(1, "Not logged in");
            else if (p == null) r = new Msg().Int(-1).Result(4099, "Unknown profile " + profileNum);
            else if (m == null) r = new Msg().Int(-1).Result(1, "No such member " + p.MemberNo);
            else
            {
                S.Release(p.DetailedHandle);
                p.DetailedHandle = S.Keep(new DetailedProfileObject { MemberNo = p.MemberNo });
                r = new Msg().Int(p.DetailedHandle).Result();
            }
            Platform.Callback("RENRELIALoadDetailedProfileCB", "OnDetailedProfileLoad", handle, r);
        }

        public int renreliaGetDetailedProfile(int profileNum)
        {
            int h = Obj<ProfileObject>(profileNum).DetailedHandle;
            return S.Get<DetailedProfileObject>(h) == null ? -1 : h;
        }

        public long renreliaGetProfileMemberNo(int profileNum) { return Obj<ProfileObject>(profileNum).MemberNo; }
        public string renreliaGetNickname(int profileNum) { return P(profileNum).Nickname; }
        public bool renreliaIsValidUser(int profileNum) { return S.FindMember(Obj<ProfileObject>(profileNum).MemberNo) != null; }
        public bool renreliaIsOnlineExposed(int profileNum) { return P(profileNum).ExposeOnline; }
        public string renreliaGetLastLoginDate(int profileNum) { return State.Date(P(profileNum).LastLoginDate); }
        public string renreliaGetProfileImageUrl(int profileNum, bool isThumbnail) { return ImageUrl(P(profileNum), isThumbnail); }
        public string renreliaGetProfileImageUrl2(long memberNo, bool isThumbnail) { return ImageUrl(Of(memberNo), isThumbnail); }

        public int renreliaGetRecentPlayedGameNo(int profileNum)
        {
            List<int> games = Played(P(profileNum));
            return games.Count == 0 ? 0 : games[0];
        }

        // The detailed profile.
        public bool renreliaIsAdmin(int detailedNum) { return D(detailedNum).IsAdmin; }
        public bool renreliaIsNicknameChanged(int detailedNum) { return D(detailedNum).NicknameChanged; }
        public int renreliaGetAge(int detailedNum) { return D(detailedNum).Age; }
        public int renreliaGetGender(int detailedNum) { return D(detailedNum).Gender; }
        public string renreliaGetTodayWords(int detailedNum) { return D(detailedNum).TodayWords; }
        public bool renreliaIsAgeExposed(int detailedNum) { return D(detailedNum).ExposeAge; }
        public bool renreliaIsGenderExposed(int detailedNum) { return D(detailedNum).ExposeGender; }
        public string renreliaGetGameUserData(int detailedNum) { return D(detailedNum).GameUserData; }

        public int renreliaGetPunishmentCount(int detailedNum, int type)
        {
            return D(detailedNum).Punishments.TryGetValue(type, out var p) ? p.Count : 0;
        }

        /// <summary>A member never punished of that type ends at the least date.</summary>
        public string renreliaGetPunishmentEndDate(int detailedNum, int type)
        {
            return State.Date(D(detailedNum).Punishments.TryGetValue(type, out var p) ? p.End : DateTime.MinValue);
        }

        /// <summary>A "$" list: the count, then each game no.</summary>
        public string renreliaGetPlayedGameNoList(int detailedNum)
        {
            List<int> games = Played(D(detailedNum));
            return new Msg().List(games, (m, g) => m.Int(g)).ToString();
        }

        /// <summary>RENRELIARelationType of the old follow graph; profiles carry no relation: none.</summary>
        public int renreliaGetRelationTypeFromMe(int detailedNum) { D(detailedNum); return 0; }
        public int renreliaGetRelationTypeToMe(int detailedNum) { D(detailedNum); return 0; }
    }

    public class RenreliaUnityMyProfile
    {
        const string Listeners = "sChangeMyProfileListenerSet";
        static State S { get { return Platform.S; } }

        /// <summary>The signed-in member, when the profile handle is theirs.</summary>
        static Member Mine(int myProfileNum)
        {
            ProfileObject p = S.Get<ProfileObject>(myProfileNum);
            return p == null || S.LoggedIn == null || p.MemberNo != S.LoggedIn.MemberNo ? null : S.Profiled(p.MemberNo);
        }

        static Msg Invalid(string why) { return new Msg().Result(4099, why); }

        /// <summary>Changes the signed-in member's profile: change gives null, or the failed result.</summary>
        static void Change(Member me, string cb, string method, int handle, Func<Member, Msg> change)
        {
            Msg r = me == null ? new Msg().Result(1, "Not the signed-in member's profile") : change(me) ?? new Msg().Result();
            Platform.Callback(cb, method, handle, r);
        }

        public void renreliaLoadMyProfile(int handle)
        {
            Msg r = S.LoggedIn == null ? new Msg().Int(-1).Result(1, "Not logged in")
                : new Msg().Int(S.Keep(new ProfileObject { MemberNo = S.LoggedIn.MemberNo })).Result();
            Platform.Callback("RENRELIALoadMyProfileCB", "OnMyProfileLoad", handle, r);
        }

        public void renreliaReportNickname(int myProfileNum, string nickname, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportNicknameCB", "OnReport", handle, me =>
            {
                if (string.IsNullOrEmpty(nickname) || nickname.Length > 20) return Invalid("A nickname has 1 to 20 characters");
                foreach (Member x in S.Members.Values)
                    if (x != me && x.Nickname == nickname) return new Msg().Result(1, "The nickname is taken");
                me.Nickname = nickname;
                me.NicknameChanged = true;
                Platform.Event(Listeners, "OnMyProfileNicknameChange", new Msg().Str(nickname));
                return null;
            });
        }

        public void renreliaReportTodayWords(int myProfileNum, string todayWords, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportTodayWordsCB", "OnReport", handle, me =>
            {
                if (todayWords == null || todayWords.Length > 100) return Invalid("Today words have up to 100 characters");
                if (me.Punishments.TryGetValue(0, out var p) && p.End > S.ServerNow) return new Msg().Result(1, "Today words are blocked until " + State.Date(p.End));
                me.TodayWords = todayWords;
                Platform.Event(Listeners, "OnMyProfileTodayWordsChange", new Msg().Str(todayWords));
                return null;
            });
        }

        /// <summary>Uploads the picture the user picks in the gallery; it becomes the profile image.</summary>
        public void renreliaUploadMyProfileImage(int myProfileNum, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAUploadProfileImageCB", "OnUpload", handle, me =>
            {
                if (me.Punishments.TryGetValue(1, out var p) && p.End > S.ServerNow) return new Msg().Result(1, "Profile images are blocked until " + State.Date(p.End));
                if (string.IsNullOrEmpty(S.GalleryImage)) return new Msg().Result(1, "No picture was picked");
                me.ProfileImageUrl = S.GalleryImage;
                Platform.Event(Listeners, "OnMyProfileImageChange");
                return null;
            });
        }

        public void renreliaDeleteMyProfileImage(int myProfileNum, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIADeleteProfileImageCB", "OnDelete", handle, me =>
            {
                if (me.ProfileImageUrl.Length == 0) return new Msg().Result(1, "There is no profile image");
                me.ProfileImageUrl = "";
                Platform.Event(Listeners, "OnMyProfileImageChange");
                return null;
            });
        }

        public void renreliaReportMyBirthDate(int myProfileNum, int year, int month, int day, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportBirthDateCB", "OnReport", handle, me =>
            {
                DateTime now = S.ServerNow.Date;
                if (year < 1900 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month) || new DateTime(year, month, day) > now)
                    return Invalid("Not a birth date");
                me.Age = now.Year - year;
                if (now < new DateTime(year, month, day).AddYears(me.Age)) me.Age--;
                Platform.Event(Listeners, "OnMyProfileBirthDateChange", new Msg().Int(me.Age));
                return null;
            });
        }

        public void renreliaReportMyGender(int myProfileNum, int gender, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportGenderCB", "OnReport", handle, me =>
            {
                if (gender < 0 || gender > 2) return Invalid("Unknown gender " + gender);
                me.Gender = gender;
                Platform.Event(Listeners, "OnMyProfileGenderChange", new Msg().Int(gender));
                return null;
            });
        }

        public void renreliaReportGameUserData(int myProfileNum, string gameUserData, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportGameUserDataCB", "OnReport", handle, me =>
            {
                me.GameUserData = gameUserData ?? "";
                Platform.Event(Listeners, "OnMyProfileGameUserDataChange", new Msg().Str(me.GameUserData));
                return null;
            });
        }

        /// <summary>Sends a certification number by SMS to the phone; ReportMyPhoneNo confirms it.</summary>
        public void renreliaLoadMyCertificationNo(int myProfileNum, string phoneNo, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIARequestCertificationNoCB", "OnReport", handle, me =>
            {
                if (string.IsNullOrEmpty(phoneNo) || phoneNo.Length < 9 || !IsDigits(phoneNo)) return Invalid("Not a phone number");
                S.CertifyingPhoneNo = phoneNo;
                S.CertificationNo = new System.Random().Next(100000, 1000000);
                return null;
            });
        }

        static bool IsDigits(string s)
        {
            foreach (char c in s) if (c < '0' || c > '9') return false;
            return true;
        }

        public void renreliaReportMyPhoneNo(int myProfileNum, int certificationNo, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAReportPhoneNoCB", "OnReport", handle, me =>
            {
                if (S.CertifyingPhoneNo == null || certificationNo != S.CertificationNo) return Invalid("Wrong certification number");
                me.PhoneNo = S.CertifyingPhoneNo;
                S.CertifyingPhoneNo = null;
                Platform.Event(Listeners, "OnMyProfilePhoneNoChange", new Msg().Str(me.PhoneNo));
                return null;
            });
        }

        /// <summary>Takes no profile: it is always the signed-in member's.</summary>
        public void renreliaConfirmToExposeOnline(bool confirm, int handle)
        {
            Change(S.LoggedIn == null ? null : S.Profiled(S.LoggedIn.MemberNo), "RENRELIAConfirmToExposeOnlineCB", "OnConfirm", handle, me =>
            {
                me.ExposeOnline = confirm;
                Platform.Event(Listeners, "OnMyProfileExposeOnlineChange", new Msg().Bool(confirm));
                return null;
            });
        }

        public void renreliaConfirmToExposeAge(int myProfileNum, bool confirm, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAConfirmToExposeAgeCB", "OnConfirm", handle, me =>
            {
                me.ExposeAge = confirm;
                Platform.Event(Listeners, "OnMyProfileExposeAgeChange", new Msg().Bool(confirm));
                return null;
            });
        }

        public void renreliaConfirmToExposeGender(int myProfileNum, bool confirm, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAConfirmToExposeGenderCB", "OnConfirm", handle, me =>
            {
                me.ExposeGender = confirm;
                Platform.Event(Listeners, "OnMyProfileExposeGenderChange", new Msg().Bool(confirm));
                return null;
            });
        }

        public void renreliaConfirmToUseAddressbook(int myProfileNum, bool confirm, int handle)
        {
            Change(Mine(myProfileNum), "RENRELIAConfirmToUseAddressbookCB", "OnConfirm", handle, me =>
            {
                me.UseAddressBook = confirm;
                Platform.Event(Listeners, "OnMyProfileUseAddressBookChange", new Msg().Bool(confirm));
                return null;
            });
        }

        public bool renreliaUseMyAddressBook(int myProfileNum) { return (Mine(myProfileNum) ?? new Member()).UseAddressBook; }
        public string renreliaGetMyPhoneNo(int myProfileNum) { return (Mine(myProfileNum) ?? new Member()).PhoneNo; }

        /// <summary>The Drametor account id, for a member signed in with Drametor.</summary>
        public string renreliaGetMyDrametorId(int myProfileNum)
        {
            Member me = Mine(myProfileNum);
            return me != null && me.LoginType == 12 ? me.IdpId : "";
        }
    }
}
