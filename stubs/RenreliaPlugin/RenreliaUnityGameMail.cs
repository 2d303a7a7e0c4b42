// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityGameMail (the
// game mailbox: send, load by page, modify, remove, new mail count; mails by handle).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace RenreliaPlugin
{
    public sealed class GameMail
    {
        public long MailNo, Sender, Receiver;
        public bool SenderAdmin, ReceiverAdmin, RemovedBySender, RemovedByReceiver;
        public int ContentType;
        public string Content = "", Reserved = "";
        public DateTime Sent;
    }

    public partial class Member
    {
        /// <summary>By content type: when the member last read the incoming box; newer mail is new.</summary>
        public readonly Dictionary<int, DateTime> MailReadTimes = new Dictionary<int, DateTime>();
    }

    public partial class State
    {
        public readonly List<GameMail> GameMails = SeedGameMails();

        static List<GameMail> SeedGameMails()
        {
            List<GameMail> mails = new List<GameMail>();
            foreach (JsonElement e in Platform.Seed("Mail.json").GetProperty("gameMails").EnumerateArray())
                mails.Add(new GameMail
                {
                    MailNo = e.GetProperty("mailNo").GetInt64(),
                    Sender = e.GetProperty("sender").GetInt64(),
                    SenderAdmin = e.TryGetProperty("senderAdmin", out JsonElement a) && a.GetBoolean(),
                    Receiver = e.GetProperty("receiver").GetInt64(),
                    ContentType = e.GetProperty("contentType").GetInt32(),
                    Content = e.GetProperty("content").GetString(),
                    Sent = Date(e.GetProperty("sent").GetString())
                });
            return mails;
        }
    }

    public class RenreliaUnityGameMail
    {
        const int OUTGOING = 0, INCOMING = 1;
        static State S { get { return Platform.S; } }

        static GameMail M(int gameMailNum) { return RenreliaUnityProfile.Obj<GameMail>(gameMailNum); }

        static bool InBox(GameMail m, long memberNo, int box)
        {
            return box == OUTGOING ? m.Sender == memberNo && !m.RemovedBySender : m.Receiver == memberNo && !m.RemovedByReceiver;
        }

        public void renreliaSendGameMail(long receiverMemberNo, int contentType, string content, int handle)
        {
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Int(-1).Result(1, "Not logged in");
            else if (string.IsNullOrEmpty(content)) r = new Msg().Int(-1).Result(4099, "A mail needs content");
            else if (S.FindMember(receiverMemberNo) == null) r = new Msg().Int(-1).Result(1, "No such member " + receiverMemberNo);
            else
            {
                GameMail mail = new GameMail { MailNo = 1, Sender = S.LoggedIn.MemberNo, Receiver = receiverMemberNo, ContentType = contentType, Content = content, Sent = S.ServerNow };
                foreach (GameMail m in S.GameMails) mail.MailNo = Math.Max(mail.MailNo, m.MailNo + 1);
                S.GameMails.Add(mail);
                r = new Msg().Int(S.Keep(mail)).Result();
            }
            Platform.Callback("RENRELIASendGameMailCB", "OnGameMailSend", handle, r);
        }

        /// <summary>
        /// A page of the box's mails of that content type sent up to the base date (to the second),
        /// the newest first; pages count from 1. The total counts every such mail.
        /// </summary>
        public void renreliaLoadGameMails(int contentType, int targetMailBox, string baseDate, int pageNo, int pageSize, bool updateReadTime, int handle)
        {
            Msg r;
            DateTime until;
            if (S.LoggedIn == null) r = new Msg().Int(0).Int(0).Result(1, "Not logged in");
            else if (targetMailBox != OUTGOING && targetMailBox != INCOMING || pageNo < 1 || pageSize < 1
                || !DateTime.TryParseExact(baseDate, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out until))
                r = new Msg().Int(0).Int(0).Result(4099, "Invalid mailbox, page or base date");
            else
            {
                List<GameMail> found = new List<GameMail>();
                foreach (GameMail m in S.GameMails)
                    if (InBox(m, S.LoggedIn.MemberNo, targetMailBox) && m.ContentType == contentType && m.Sent < until.AddSeconds(1)) found.Add(m);
                found.Sort((a, b) => a.Sent != b.Sent ? b.Sent.CompareTo(a.Sent) : b.MailNo.CompareTo(a.MailNo));
                int skip = (int)Math.Min(found.Count, (long)(pageNo - 1) * pageSize);
                List<GameMail> page = found.GetRange(skip, Math.Min(pageSize, found.Count - skip));
                if (updateReadTime && targetMailBox == INCOMING) S.LoggedIn.MailReadTimes[contentType] = S.ServerNow;
                r = new Msg().List(page, (msg, m) => msg.Int(S.Keep(m))).Int(found.Count).Result();
            }
            Platform.Callback("RENRELIALoadGameMailsForPageCB", "OnGameMailsLoad", handle, r);
        }

        /// <summary>Incoming mails of that content type sent since the box was last read.</summary>
        public void renreliaLoadNewGameMailCount(int contentType, int handle)
        {
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Int(0).Result(1, "Not logged in");
            else
            {
                S.LoggedIn.MailReadTimes.TryGetValue(contentType, out DateTime read);
                int count = 0;
                foreach (GameMail m in S.GameMails)
                    if (InBox(m, S.LoggedIn.MemberNo, INCOMING) && m.ContentType == contentType && m.Sent > read) count++;
                r = new Msg().Int(count).Result();
            }
            Platform.Callback("RENRELIAQueryNewGameMailCountCB", "OnGameMailCountReceive", handle, r);
        }

        /// <summary>Only the sender changes a mail, while the receiver still has it.</summary>
        public void renreliaModifyGameMail(int gameMailNum, int contentType, string content, int handle)
        {
            GameMail mail = S.Get<GameMail>(gameMailNum);
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Result(1, "Not logged in");
            else if (mail == null || string.IsNullOrEmpty(content)) r = new Msg().Result(4099, "Unknown mail or no content");
            else if (mail.Sender != S.LoggedIn.MemberNo || mail.RemovedByReceiver) r = new Msg().Result(1, "Only the sender can change a mail the receiver holds");
            else
            {
                mail.ContentType = contentType;
                mail.Content = content;
                r = new Msg().Result();
            }
            Platform.Callback("RENRELIAModifyGameMailCB", "OnGameMailModify", handle, r);
        }

        /// <summary>Removes the mail from the signed-in member's box; the other side keeps its copy.</summary>
        public void renreliaRemoveGameMail(int gameMailNum, int targetMailBox, int handle)
        {
            GameMail mail = S.Get<GameMail>(gameMailNum);
            Msg r;
            if (S.LoggedIn == null) r = new Msg().Result(1, "Not logged in");
            else if (mail == null || targetMailBox != OUTGOING && targetMailBox != INCOMING) r = new Msg().Result(4099, "Unknown mail or mailbox");
            else if (!InBox(mail, S.LoggedIn.MemberNo, targetMailBox)) r = new Msg().Result(1, "The mail is not in that mailbox");
            else
            {
                if (targetMailBox == OUTGOING) mail.RemovedBySender = true; else mail.RemovedByReceiver = true;
                r = new Msg().Result();
            }
            Platform.Callback("RENRELIARemoveGameMailCB", "OnGameMailRemove", handle, r);
        }

        public long renreliaGetGameMailNo(int gameMailNum) { return M(gameMailNum).MailNo; }
        public long renreliaGetGameMailSenderMemberNo(int gameMailNum) { return M(gameMailNum).Sender; }
        public long renreliaGetGameMailReceiverMemberNo(int gameMailNum) { return M(gameMailNum).Receiver; }
        public bool renreliaIsGameMailSenderAdmin(int gameMailNum) { return M(gameMailNum).SenderAdmin; }
        public bool renreliaIsGameMailReceiverAdmin(int gameMailNum) { return M(gameMailNum).ReceiverAdmin; }
        public int renreliaGetGameMailContentType(int gameMailNum) { return M(gameMailNum).ContentType; }
        public string renreliaGetGameMailContent(int gameMailNum) { return M(gameMailNum).Content; }
        public string renreliaGetGameMailSentDate(int gameMailNum) { return State.Date(M(gameMailNum).Sent); }
        /// <summary>Mail is delivered as it is sent.</summary>
        public string renreliaGetGameMailReceivedDate(int gameMailNum) { return State.Date(M(gameMailNum).Sent); }
        public string renreliaGetGameMailReserved(int gameMailNum) { return M(gameMailNum).Reserved; }
    }
}
