/*
 * Tests the platform wrappers for profiles, game mail, messages, packets and pushes against seeded
 * members after Sdk.Boot. The class registers itself as the message, packet and push listener,
 * recording what arrives. Each request goes through Call with a CB that records whichever callback
 * fires. Sdk.Wait pumps until a Result is set, so Result marks completion and Value and Count hold
 * the payload. One test reads the same dates under a Thai culture to show parsing does not follow
 * the device calendar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDANO.Renrelia;
using RenreliaPlugin;
using UnityEngine;
using Xunit;
using Box = RENRELIAGameMail.RENRELIAGameMailBoxType;
using Punish = RENRELIADetailedProfile.RENRELIAPunishmentType;

namespace GarriNex.Tests
{
    public class ProfileMailMessageTests : IDisposable, RENRELIAMessage.RENRELIAReceiveMessageListener,
        RENRELIAMessage.RENRELIAReceivePacketListener, RENRELIAMessage.RENRELIAReceivePushNotificationListener
    {
        /// <summary>
        /// Seeded member numbers the tests sign in as or ask about.
        /// </summary>
        const long Areum = 4100000101, Bora = 4100000102, Chan = 4100000103;
        const int Gift = 1;

        readonly List<RENRELIAMessage> messages = new List<RENRELIAMessage>();
        readonly List<string> packets = new List<string>();
        readonly List<Dictionary<string, string>> pushes = new List<Dictionary<string, string>>();

        public void OnMessageReceive(RENRELIAMessage message) { messages.Add(message); }
        /// <summary>
        /// Flattened to "gameNo/type/sender/bytes" so one equality checks every field.
        /// </summary>
        public void OnPacketReceive(int gameNo, int type, long sender, byte[] data) { packets.Add(gameNo + "/" + type + "/" + sender + "/" + string.Join(",", data)); }
        public void OnPushNotificationReceive(Dictionary<string, string> pushData) { pushes.Add(pushData); }

        public ProfileMailMessageTests()
        {
            Sdk.Boot();
            RENRELIAMessage.AddMessageReceiveListener(this);
            RENRELIAMessage.AddPacketReceiveListener(this);
            RENRELIAMessage.AddPushNotificationReceiveListener(this);
        }

        public void Dispose()
        {
            // The listener sets are static, so each instance removes itself, or it would keep
            // receiving later tests' messages.
            RENRELIAEventListener.sReceiveMessageListenerSet.Remove(this);
            RENRELIAEventListener.sReceivePacketListenerSet.Remove(this);
            RENRELIAEventListener.sReceivePushNotificationListenerSet.Remove(this);
        }

        /// <summary>Signs in as a seeded member, as a device that member used before.</summary>
        static long LoginAs(long memberNo)
        {
            // Sdk.Login then signs in as this member and returns its number.
            Platform.S.DeviceMemberNo = memberNo;
            return Sdk.Login();
        }

        /// <summary>
        /// Waits on Result only; a call whose callback never sets it leaves Sdk.Wait waiting.
        /// </summary>
        static CB Call(Action<CB> start)
        {
            CB cb = new CB();
            start(cb);
            Sdk.Wait(() => cb.Result != null);
            return cb;
        }

        /// <summary>
        /// A failed load leaves Value null, so the list comes back null.
        /// </summary>
        static List<T> Load<T>(Action<CB> start) { return (List<T>)Call(start).Value; }

        static List<RENRELIAProfile> Profiles(params long[] memberNos) { return Load<RENRELIAProfile>(c => RENRELIAProfile.LoadProfiles(memberNos.ToList(), c)); }

        [Fact]
        public void ProfilesComeBackWithTheirLastLoginDateAndNoDetailsUntilLoaded()
        {
            Sdk.Login();
            RENRELIAProfile bora = Profiles(Bora).Single();
            Assert.Equal(("Bora", new DateTime(2024, 2, 28, 22, 15, 10)), (bora.GetNickname(), bora.GetLastLoginDate()));
            // Loading profiles gives no detailed profile; LoadDetailedProfile below fills it in on
            // the profile itself.
            Assert.Null(bora.GetDetailedProfile());
        }

        [Fact]
        public void DetailedProfileParsesItsPunishmentEndDateAndPlayedGames()
        {
            Sdk.Login();
            List<RENRELIAProfile> ps = Profiles(Bora, Chan);
            RENRELIADetailedProfile bora = (RENRELIADetailedProfile)Call(c => ps[0].LoadDetailedProfile(c)).Value;
            Assert.Equal(new DateTime(2024, 6, 1, 12, 0, 0), bora.GetPunishmentEndDate(Punish.RENRELIA_PUNISHTYPE_PROFILEIMAGE));
            Assert.NotNull(ps[0].GetDetailedProfile());
            RENRELIADetailedProfile chan = (RENRELIADetailedProfile)Call(c => ps[1].LoadDetailedProfile(c)).Value;
            // Played games keep the server's order.
            Assert.Equal(new List<int> { 5101, 5337, 4820 }, chan.GetPlayedGameNoList());
        }

        [Fact]
        public void MyProfileUploadsAnImageThatLoadMyProfileImageDownloadsUntilItIsDeleted()
        {
            long me = Sdk.Login();
            RENRELIAMyProfile my = (RENRELIAMyProfile)Call(c => RENRELIAMyProfile.LoadMyProfile(c)).Value;
            Assert.Equal(me, my.GetMemberNo());

            // One file per member number, deleted at the end.
            string png = Path.Combine(Path.GetTempPath(), "garrinex-profile-" + me + ".png");
            File.WriteAllBytes(png, Png(3, 5));
            // The upload sends this file, and its URL becomes the profile image URL.
            Platform.S.GalleryImage = new Uri(png).AbsoluteUri;  // the picture the user picks
            Assert.True(Call(c => my.UploadProfileImage(c)).Result.IsSuccess());
            Assert.Equal(new Uri(png).AbsoluteUri, my.GetProfileImageURL(false));

            (RENRELIAResult result, Texture2D texture) = LoadMyProfileImage(my);
            Assert.True(result.IsSuccess());
            Assert.Equal((3, 5), (texture.width, texture.height));

            Assert.True(Call(c => my.DeleteProfileImage(c)).Result.IsSuccess());
            // Deleting empties the URL; a later image load answers code -1 and detail -1.
            Assert.Equal("", my.GetProfileImageURL(false));
            result = LoadMyProfileImage(my).result;
            Assert.Equal((-1, -1), (result.GetCode(), result.GetDetailCode()));
            File.Delete(png);
        }

        /// <summary>
        /// This load takes a delegate rather than a CB, so it waits on its own result.
        /// </summary>
        static (RENRELIAResult result, Texture2D texture) LoadMyProfileImage(RENRELIAMyProfile my)
        {
            (RENRELIAResult, Texture2D) answer = (null, null);
            my.LoadMyProfileImage((r, t) => answer = (r, t));
            Sdk.Wait(() => answer.Item1 != null);
            return answer;
        }

        /// <summary>
        /// A 24-byte header with width and height written as single bytes at 19 and 23, enough for
        /// 3 by 5.
        /// </summary>
        static byte[] Png(int width, int height)
        {
            byte[] png = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
            png[19] = (byte)width;
            png[23] = (byte)height;
            return png;
        }

        [Fact]
        public void AGameMailsSentDateIsParsed()
        {
            LoginAs(Areum);
            // Asks the incoming box before the date with 2 and 1; the answer holds one mail,
            // number 1, and a total count of 2.
            CB second = Call(c => RENRELIAGameMail.LoadGameMails(Gift, Box.RENRELIA_GAMEMAIL_BOX_INCOMING, new DateTime(2024, 3, 8), 2, 1, false, c));
            RENRELIAGameMail older = ((List<RENRELIAGameMail>)second.Value).Single();
            Assert.Equal((2, 1L, new DateTime(2024, 3, 1, 9, 0, 0)), (second.Count, older.GetMailNo(), older.GetSentDate()));
        }

        [Fact]
        public void PlatformDatesReadTheSameOnADeviceWithAnotherCalendar()
        {
            LoginAs(Areum);
            RENRELIAGameMail mail = ((List<RENRELIAGameMail>)Call(c => RENRELIAGameMail.LoadGameMails(Gift, Box.RENRELIA_GAMEMAIL_BOX_INCOMING, new DateTime(2024, 3, 8), 2, 1, false, c)).Value).Single();
            RENRELIAMessage message = Load<RENRELIAMessage>(c => RENRELIAMessage.LoadMessagesFromMessageNo(3, 10, c))[0];
            RENRELIAProfile bora = Profiles(Bora).Single();
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // A culture with another calendar; the culture is put back in finally so later tests
            // read dates normally.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");  // Buddhist years
            try { Assert.Equal((new DateTime(2024, 3, 1, 9, 0, 0), new DateTime(2024, 3, 5, 12, 11, 0), new DateTime(2024, 2, 28, 22, 15, 10)), (mail.GetSentDate(), message.GetSendedDate(), bora.GetLastLoginDate())); }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void ATextMessageToTheSignedInMemberReachesTheListenersAndALoadedOnesDateIsParsed()
        {
            long me = LoginAs(Areum);
            // A text to oneself reaches OnMessageReceive with the same message number.
            RENRELIAMessage sent = (RENRELIAMessage)Call(c => RENRELIAMessage.SendTextMessage(me, "remember the raid", c)).Value;
            Assert.Equal(("remember the raid", sent.GetMessageNo()), (messages.Single().GetContent(), messages[0].GetMessageNo()));
            List<RENRELIAMessage> loaded = Load<RENRELIAMessage>(c => RENRELIAMessage.LoadMessagesFromMessageNo(3, 10, c));
            // Loading from message 3 returns message 3 first.
            Assert.Equal((3L, new DateTime(2024, 3, 5, 12, 11, 0)), (loaded[0].GetMessageNo(), loaded[0].GetSendedDate()));
        }

        [Fact]
        public void PacketsAndPushNotificationsReachTheSignedInMember()
        {
            long me = Sdk.Login();
            Assert.True(Call(c => RENRELIAMessage.SendPacket(me, 7, new byte[] { 1, 2, 3 }, c)).Result.IsSuccess());
            // The packet arrives tagged with game 5337 and the signed-in member as sender.
            Assert.Equal(new[] { "5337/7/" + me + "/1,2,3" }, packets);
            Call(c => RENRELIAMessage.SendPushNotification(me, "Stamina is full", new Dictionary<string, string> { { "screen", "field" } }, c));
            // The push data holds the sent keys plus the text under "message".
            Assert.Equal(new Dictionary<string, string> { { "screen", "field" }, { "message", "Stamina is full" } }, pushes.Single());
        }

        [Fact]
        public void SendPushNotificationWithNoMemberOrNoMessageAnswers4099WithoutTheNativeCall()
        {
            Sdk.Login();
            // Member 0 or an empty text is answered before any frame, so no Sdk.Wait is needed,
            // and no push reaches the platform.
            foreach ((long memberNo, string message) in new[] { (0L, "hi"), (Bora, "") })
            {
                CB cb = new CB();
                RENRELIAMessage.SendPushNotification(memberNo, message, new Dictionary<string, string>(), cb);
                Assert.Equal(("HSPSERVICE", 4099), (cb.Result.GetDomain(), cb.Result.GetCode()));  // at once, no frame ran
            }
            Assert.Empty(Platform.S.Pushes);
        }

        [Fact]
        public void FailedAnswersHandTheCallbackNoObject()
        {
            // Before sign-in the profile load fails and hands no object.
            CB profile = Call(c => RENRELIAMyProfile.LoadMyProfile(c));
            Assert.False(profile.Result.IsSuccess());
            Assert.Null(profile.Value);

            Sdk.Login();
            // An unknown member gives code 1 and an empty text gives 4099; neither returns a mail
            // or message.
            CB mail = Call(c => RENRELIAGameMail.SendGameMail(4100009999L, Gift, "hello?", c));
            CB message = Call(c => RENRELIAMessage.SendTextMessage(Bora, "", c));
            Assert.Equal((1, 4099), (mail.Result.GetCode(), message.Result.GetCode()));
            Assert.Null(mail.Value);
            Assert.Null(message.Value);
        }

        /// <summary>Every callback of the group: the result, the object or list, and the count.</summary>
        sealed class CB : RENRELIAProfile.RENRELIALoadProfilesCB, RENRELIAProfile.RENRELIALoadDetailedProfileCB, RENRELIAMyProfile.RENRELIALoadMyProfileCB,
            RENRELIAMyProfile.RENRELIAUploadProfileImageCB, RENRELIAMyProfile.RENRELIADeleteProfileImageCB, RENRELIAGameMail.RENRELIASendGameMailCB,
            RENRELIAGameMail.RENRELIALoadGameMailsForPageCB, RENRELIAMessage.RENRELIASendTextMessageCB, RENRELIAMessage.RENRELIASendPacketCB,
            RENRELIAMessage.RENRELIASendPushNotificationCB, RENRELIAMessage.RENRELIALoadMessagesCB
        {
            public RENRELIAResult Result;
            public object Value;
            public int Count;

            /// <summary>
            /// Result is written last, so once the wait sees it, Value and Count are already set.
            /// </summary>
            void Set(object value, int count, RENRELIAResult result) { Value = value; Count = count; Result = result; }

            public void OnProfilesLoad(List<RENRELIAProfile> profiles, RENRELIAResult result) { Set(profiles, 0, result); }
            public void OnDetailedProfileLoad(RENRELIADetailedProfile detailedProfile, RENRELIAResult result) { Set(detailedProfile, 0, result); }
            public void OnMyProfileLoad(RENRELIAMyProfile myProfile, RENRELIAResult result) { Set(myProfile, 0, result); }
            public void OnUpload(RENRELIAResult result) { Set(null, 0, result); }
            public void OnDelete(RENRELIAResult result) { Set(null, 0, result); }
            public void OnGameMailSend(RENRELIAGameMail sentMail, RENRELIAResult result) { Set(sentMail, 0, result); }
            /// <summary>
            /// Only the mail load sets Count, to the total count.
            /// </summary>
            public void OnGameMailsLoad(List<RENRELIAGameMail> mails, int totalCount, RENRELIAResult result) { Set(mails, totalCount, result); }
            public void OnMessageSend(RENRELIAMessage message, RENRELIAResult result) { Set(message, 0, result); }
            public void OnPacketSend(RENRELIAResult result) { Set(null, 0, result); }
            public void OnPushNotificationSend(RENRELIAResult result) { Set(null, 0, result); }
            public void OnMessagesLoad(List<RENRELIAMessage> messages, RENRELIAResult result) { Set(messages, 0, result); }
        }
    }
}
