// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityMessage (text
// messages and notices, packets, push notifications; what reaches this device goes to the listeners).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace RenreliaPlugin
{
    public sealed class TextMessage
    {
        public long MessageNo, Sender, Receiver;
        public bool SenderAdmin, ReceiverAdmin, Read;
        /// <summary>RENRELIAMessageContentType: 0 text, 1 image.</summary>
        public int ContentType;
        public string Content = "";
        public DateTime Sent;
    }

    public sealed class PushNotification
    {
        public long Sender, Receiver;
        public string Message;
        public Dictionary<string, string> Data;
        public bool Delivered;
    }

    public partial class Member
    {
        public bool PushEnabled = true;
    }

    public partial class State
    {
        /// <summary>Messages from an admin are notices.</summary>
        public readonly List<TextMessage> Messages = SeedMessages();
        /// <summary>Every push notification the push service was given.</summary>
        public readonly List<PushNotification> Pushes = new List<PushNotification>();

        static List<TextMessage> SeedMessages()
        {
            List<TextMessage> messages = new List<TextMessage>();
            foreach (JsonElement e in Platform.Seed("Mail.json").GetProperty("messages").EnumerateArray())
                messages.Add(new TextMessage
                {
                    MessageNo = e.GetProperty("messageNo").GetInt64(),
                    Sender = e.GetProperty("sender").GetInt64(),
                    SenderAdmin = e.TryGetProperty("senderAdmin", out JsonElement a) && a.GetBoolean(),
                    Receiver = e.GetProperty("receiver").GetInt64(),
                    Content = e.GetProperty("content").GetString(),
                    Sent = Date(e.GetProperty("sent").GetString()),
                    Read = e.GetProperty("read").GetBoolean()
                });
            return messages;
        }
    }

    public class RenreliaUnityMessage
    {
        static State S { get { return Platform.S; } }

        static TextMessage M(int messageNum) { return RenreliaUnityProfile.Obj<TextMessage>(messageNum); }

        /// <summary>Why a send to that member fails, or null.</summary>
        static string Unsendable(long memberNo)
        {
            return S.LoggedIn == null ? "Not logged in" : S.FindMember(memberNo) == null ? "No such member " + memberNo : null;
        }

        /// <summary>Only the signed-in member's device is here: what is sent to them reaches its listeners.</summary>
        static bool ToThisDevice(long memberNo) { return S.LoggedIn != null && S.LoggedIn.MemberNo == memberNo; }

        public void renreliaSendTextMessage(long memberNo, string text, int handle)
        {
            string why = Unsendable(memberNo);
            if (why != null || string.IsNullOrEmpty(text))
            {
                Msg failed = new Msg().Int(-1).Result(why != null ? 1 : 4099, why ?? "A message needs text");
                Platform.Callback("RENRELIASendTextMessageCB", "OnMessageSend", handle, failed);
                return;
            }
            TextMessage m = new TextMessage { MessageNo = 1, Sender = S.LoggedIn.MemberNo, Receiver = memberNo, Content = text, Sent = S.ServerNow };
            foreach (TextMessage x in S.Messages) m.MessageNo = Math.Max(m.MessageNo, x.MessageNo + 1);
            S.Messages.Add(m);
            Platform.Callback("RENRELIASendTextMessageCB", "OnMessageSend", handle, new Msg().Int(S.Keep(m)).Result());
            if (ToThisDevice(memberNo)) Platform.Event("sReceiveMessageListenerSet", "OnMessageReceive", new Msg().Int(S.Keep(m)));
        }

        /// <summary>Packets are passed on at once and not kept.</summary>
        public void renreliaSendPacket(long memberNo, int type, byte[] data, int handle)
        {
            string why = Unsendable(memberNo);
            Platform.Callback("RENRELIASendPacketCB", "OnPacketSend", handle, why == null ? new Msg().Result() : new Msg().Result(1, why));
            if (why == null && ToThisDevice(memberNo))
                Platform.Event("sReceivePacketListenerSet", "OnPacketReceive", new Msg().Int(S.GameNo).Int(type).Int(S.LoggedIn.MemberNo).Bytes(data));
        }

        /// <summary>The push carries the data and the message; a member who turned push off gets none.</summary>
        public void renreliaSendPushNotification(long memberNo, string message, string[] keys, string[] values, int handle)
        {
            string why = Unsendable(memberNo);
            if (why != null || string.IsNullOrEmpty(message) || keys.Length != values.Length)
            {
                Msg failed = new Msg().Result(why != null ? 1 : 4099, why ?? "A push needs a message and a value for each key");
                Platform.Callback("RENRELIASendPushNotificationCB", "OnPushNotificationSend", handle, failed);
                return;
            }
            Platform.Callback("RENRELIASendPushNotificationCB", "OnPushNotificationSend", handle, new Msg().Result());
            PushNotification push = new PushNotification { Sender = S.LoggedIn.MemberNo, Receiver = memberNo, Message = message, Data = new Dictionary<string, string>() };
            for (int i = 0; i < keys.Length; i++) push.Data[keys[i]] = values[i];
            push.Data["message"] = message;
            push.Delivered = S.FindMember(memberNo).PushEnabled;
            S.Pushes.Add(push);
            if (push.Delivered && ToThisDevice(memberNo))
                Platform.Event("sReceivePushNotificationListenerSet", "OnPushNotificationReceive", new Msg().Map(push.Data, (m, k) => m.Str(k), (m, v) => m.Str(v)));
        }

        public void renreliaSetPushNotification(bool enable, int handle)
        {
            if (S.LoggedIn != null) S.LoggedIn.PushEnabled = enable;
            Msg r = S.LoggedIn == null ? new Msg().Result(1, "Not logged in") : new Msg().Result();
            Platform.Callback("RENRELIASetPushNotificationCB", "OnPushNotificationSet", handle, r);
        }

        public bool renreliaIsEnablePushNotification() { return S.LoggedIn != null && S.LoggedIn.PushEnabled; }

        /// <summary>Up to count of the member's messages, sent or received, from that message no on; received ones are read.</summary>
        public void renreliaLoadMessagesFromMessageNo(long messageNo, int count, int handle)
        {
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Int(0).Result(1, "Not logged in");
            else if (count < 1) r = new Msg().Int(0).Result(4099, "Count must be at least 1");
            else
            {
                List<int> found = new List<int>();
                foreach (TextMessage m in S.Messages)
                    if (found.Count < count && m.MessageNo >= messageNo && (m.Sender == S.LoggedIn.MemberNo || m.Receiver == S.LoggedIn.MemberNo))
                    {
                        if (m.Receiver == S.LoggedIn.MemberNo) m.Read = true;
                        found.Add(S.Keep(m));
                    }
                r = new Msg().List(found, (msg, h) => msg.Int(h)).Result();
            }
            Platform.Callback("RENRELIALoadMessagesCB", "OnMessagesLoad", handle, r);
        }

        public void renreliaLoadNewMessageCount(int handle)
        {
            Platform.Callback("RENRELIAQueryNewMessageCountCB", "OnNewMessageCountReceive", handle, Unread(false));
        }

        public void renreliaLoadNewNoticeCount(int handle)
        {
            Platform.Callback("RENRELIAQueryNewNoticeCountCB", "OnNewNoticeCountReceive", handle, Unread(true));
        }

        static Msg Unread(bool notices)
        {
            if (S.LoggedIn == null) return new Msg().Int(0).Result(1, "Not logged in");
            int count = 0;
            foreach (TextMessage m in S.Messages)
                if (m.Receiver == S.LoggedIn.MemberNo && !m.Read && m.SenderAdmin == notices) count++;
            return new Msg().Int(count).Result();
        }

        public long renreliaGetMessageNo(int messageNum) { return M(messageNum).MessageNo; }
        public long renreliaGetMessageSenderMemberNo(int messageNum) { return M(messageNum).Sender; }
        public long renreliaGetMessageReceiverMemberNo(int messageNum) { return M(messageNum).Receiver; }
        public int renreliaGetMessageContentType(int messageNum) { return M(messageNum).ContentType; }
        public string renreliaGetMessageContent(int messageNum) { return M(messageNum).Content; }
        public string renreliaGetMessageSendedDate(int messageNum) { return State.Date(M(messageNum).Sent); }
        public bool renreliaIsMessageSenderAdmin(int messageNum) { return M(messageNum).SenderAdmin; }
        public bool renreliaIsMessageReceiverAdmin(int messageNum) { return M(messageNum).ReceiverAdmin; }
    }
}
