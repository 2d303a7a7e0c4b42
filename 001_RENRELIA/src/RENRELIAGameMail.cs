using System;
using System.Collections.Generic;
using System.Globalization;

using EVDANO.Renrelia;

/// <summary>
/// 게임 메일 클래스입니다.
/// </summary>
public class RENRELIAGameMail : System.IDisposable
{
    /// <summary>
    /// 게임 메일박스의 타입 입니다.<br/>
    /// 내게 보낸 메일함 / 내가 보낸 메일함
    /// </summary>
    public enum RENRELIAGameMailBoxType
    {
        /// <summary>
        /// 보낸 메일함
        /// </summary>
        RENRELIA_GAMEMAIL_BOX_OUTGOING = 0,
        /// <summary>
        /// 받은 메일함
        /// </summary>
        RENRELIA_GAMEMAIL_BOX_INCOMING = 1
    }

    /// <summary>
    /// Handle of the native mail object; every getter passes it to the plugin, and Dispose releases
    /// it.
    /// </summary>
    private int gameMailNum;
    private EVDANO.Renrelia.RENRELIAAndroidManager androidClass;

    public RENRELIAGameMail(int gameMailNum)
    {
        this.gameMailNum = gameMailNum;
        // Each instance holds its own bridge to the plugin class, which Dispose releases.
        androidClass = new RENRELIAAndroidManager("RenreliaUnityGameMail");
    }

    //! \brief 리소스를 정리합니다.
    public void Dispose()
    {
        // The native object is released before the bridge is disposed; getters called after
        // Dispose still pass the released handle.
        NativePluginManager.ReleaseObject(gameMailNum);
        androidClass.Dispose();
    }

    /// <summary>
    /// 게임 메일 일련번호를 조회합니다.
    /// </summary>
    /// <returns>The mail no.</returns>
    public long GetMailNo()
    {
        return this.renreliaGetGameMailNo(this.gameMailNum);
    }

    /// <summary>
    /// 메일을 보낸 사람의 멤버번호를 조회합니다.
    /// </summary>
    /// <returns>The sender member no.</returns>
    public long GetSenderMemberNo()
    {
        return this.renreliaGetGameMailSenderMemberNo(this.gameMailNum);
    }

    /// <summary>
    /// 메일을 받는 사람의 멤버번호를 조회합니다.
    /// </summary>
    /// <returns>The receiver member no.</returns>
    public long GetReceiverMemberNo()
    {
        return this.renreliaGetGameMailReceiverMemberNo(this.gameMailNum);
    }

    /// <summary>
    /// 메일을 보낸 주체가 운영자 인지 조회합니다.
    /// </summary>
    /// <returns><c>true</c> 메일 발송자가 운영자임, <c>false</c> 메일 발송자 운영자 아님.</returns>
    public bool IsSenderAdmin()
    {
        return this.renreliaIsGameMailSenderAdmin(this.gameMailNum);
    }

    /// <summary>
    /// 메일을 받는 주체가 운영자 인지 조회합니다.
    /// </summary>
    /// <returns><c>true</c> 메일 수신자가 운영자임, <c>false</c> 메일 수신자가 운영자 아님</returns>
    public bool IsReceiverAdmin()
    {
        return this.renreliaIsGameMailReceiverAdmin(this.gameMailNum);
    }

    /// <summary>
    /// 메일 내용 타입을 조회합니다.
    /// </summary>
    /// <returns>The content type.</returns>
    public int GetContentType()
    {
        return this.renreliaGetGameMailContentType(this.gameMailNum);
    }

    /// <summary>
    /// 메일 내용을 조회합니다.
    /// </summary>
    /// <returns>The content.</returns>
    public string GetContent()
    {
        // The plugin string goes through Util.GetSystemString before it is returned.
        return Util.GetSystemString(this.renreliaGetGameMailContent(this.gameMailNum));
    }

    /// <summary>
    /// 메일이 전송된 시간을 조회합니다. (yyyyMMddHHmmss)
    /// </summary>
    /// <returns>The sent date.</returns>
    public DateTime GetSentDate()
    {
        // The plugin returns a 14-digit timestamp, for example "20240131235959". ParseExact throws
        // FormatException on any other shape and ArgumentNullException on null.
        string tempDate = Util.GetSystemString(this.renreliaGetGameMailSentDate(this.gameMailNum));
        // The invariant culture keeps the Gregorian calendar.
        DateTime date = DateTime.ParseExact(tempDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        return date;
    }

    /// <summary>
    /// 메일을 받은 시간을 조회합니다. (yyyyMMddHHmmss)
    /// </summary>
    /// <returns>The received date.</returns>
    public DateTime GetReceivedDate()
    {
        // Same 14-digit format as the sent date; any other shape throws.
        string tempDate = Util.GetSystemString(this.renreliaGetGameMailReceivedDate(this.gameMailNum));
        DateTime date = DateTime.ParseExact(tempDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        return date;
    }

    /// <summary>
    /// 예약 필드를 조회합니다.
    /// </summary>
    /// <returns>The reserved.</returns>
    public string GetReserved()
    {
        return Util.GetSystemString(this.renreliaGetGameMailReserved(this.gameMailNum));
    }

    /// <summary>
    /// 해당 인스턴스의 메일을 삭제합니다.
    /// </summary>
    /// <param name="targetMailBox">Target mail box.</param>
    /// <param name="callback">Callback.</param>
    public void RemoveGameMail(RENRELIAGameMailBoxType targetMailBox, RENRELIARemoveGameMailCB callback)
    {
        RENRELIALog.Debug(String.Format("Remove game mail. Mailbox type : {0}", targetMailBox));

        // Registers the callback and passes only its integer handle, because the plugin cannot
        // hold a managed object. The result arrives later through that handle.
        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        this.renreliaRemoveGameMail(this.gameMailNum, (int)targetMailBox, callbackHandle);

    }

    /// <summary>
    /// 해당 인스턴스의 메일을 수정합니다.
    /// </summary>
    /// <param name="contentType">Content type.</param>
    /// <param name="content">Content.</param>
    /// <param name="callback">Callback.</param>
    public void ModifyGameMail(int contentType, string content, RENRELIAModifyGameMailCB callback)
    {
        // The mail content is written to the debug log as is.
        RENRELIALog.Debug(String.Format("Modify game mail. Content type : {0}, Content : {1}", contentType, content));

        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        this.renreliaModifyGameMail(this.gameMailNum, contentType, content, callbackHandle);
    }

    /// <summary>
    /// 특정 서비스 도메인에 대해, 지정한 타입이 포함된 페이지 기준의 게임 메일 리스트를 조회합니다.
    /// </summary>
    /// <param name="contentType">Content type.</param>
    /// <param name="targetMailBox">Target mail box.</param>
    /// <param name="baseDate">Base date.</param>
    /// <param name="pageNo">Page no.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="updateReadTime">If set to <c>true</c> 접속당 한 번만 발생하는 카운터 갱신.</param>
    /// <param name="callback">Callback.</param>
    public static void LoadGameMails(int contentType, RENRELIAGameMailBoxType targetMailBox, DateTime baseDate, int pageNo, int pageSize, bool updateReadTime, RENRELIALoadGameMailsForPageCB callback)
    {
        RENRELIALog.Debug(String.Format("Load gamemails. Content type : {0}, Mailbox type : {1}, Base date : {2}, Page no : {3}, Page size: {4}",
            contentType, targetMailBox, baseDate, pageNo, pageSize));

        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        // baseDate goes out in the same 14-digit format the getters parse, and the mailbox enum as
        // its integer value (0 for outgoing, 1 for incoming).
        renreliaLoadGameMails(contentType, (int)targetMailBox, baseDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), pageNo, pageSize, updateReadTime, callbackHandle);
    }

    /// <summary>
    /// 수신할 게임 메일의 개수를 조회합니다.
    /// </summary>
    /// <param name="contentType">Content type.</param>
    /// <param name="callback">Callback.</param>
    public static void QueryNewGameMailCount(int contentType, RENRELIAQueryNewGameMailCountCB callback)
    {
        RENRELIALog.Debug(String.Format("Query new gamemail count. Content type : {0}", contentType));

        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The count comes back through OnGameMailCountReceive on the registered callback, not as a
        // return value.
        renreliaLoadNewGameMailCount(contentType, callbackHandle);
    }

    /// <summary>
    /// 게임 메일 发送.
    /// </summary>
    /// <param name="receiverMemberNo">Receiver member no.</param>
    /// <param name="contentType">Content type.</param>
    /// <param name="content">Content.</param>
    /// <param name="callback">Callback.</param>
    public static void SendGameMail(long receiverMemberNo, int contentType, string content, RENRELIASendGameMailCB callback)
    {
        RENRELIALog.Debug(String.Format("Send game mail. Member no : {0}, Content type : {1}, Content : {2}", receiverMemberNo,  contentType, content));

        int callbackHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The sent mail is handed back through OnGameMailSend on the registered callback.
        renreliaSendGameMail(receiverMemberNo, contentType, content, callbackHandle);
    }

    #region Native plugin

    private long renreliaGetGameMailNo(int gameMailNum)
    {
        return this.androidClass.CallStatic<long>("renreliaGetGameMailNo", gameMailNum);
    }

    private long renreliaGetGameMailSenderMemberNo(int gameMailNum)
    {
        return this.androidClass.CallStatic<long>("renreliaGetGameMailSenderMemberNo", gameMailNum);
    }

    private long renreliaGetGameMailReceiverMemberNo(int gameMailNum)
    {
        return this.androidClass.CallStatic<long>("renreliaGetGameMailReceiverMemberNo", gameMailNum);
    }

    private bool renreliaIsGameMailSenderAdmin(int gameMailNum)
    {
        return this.androidClass.CallStatic<bool>("renreliaIsGameMailSenderAdmin", gameMailNum);
    }

    private bool renreliaIsGameMailReceiverAdmin(int gameMailNum)
    {
        return this.androidClass.CallStatic<bool>("renreliaIsGameMailReceiverAdmin", gameMailNum);
    }

    private int renreliaGetGameMailContentType(int gameMailNum)
    {
        return this.androidClass.CallStatic<int>("renreliaGetGameMailContentType", gameMailNum);
    }

    private string renreliaGetGameMailContent(int gameMailNum)
    {
        return this.androidClass.CallStatic<string>("renreliaGetGameMailContent", gameMailNum);
    }

    private string renreliaGetGameMailSentDate(int gameMailNum)
    {
        return this.androidClass.CallStatic<string>("renreliaGetGameMailSentDate", gameMailNum);
    }

    private string renreliaGetGameMailReceivedDate(int gameMailNum)
    {
        return this.androidClass.CallStatic<string>("renreliaGetGameMailReceivedDate", gameMailNum);
    }

    private string renreliaGetGameMailReserved(int gameMailNum)
    {
        return this.androidClass.CallStatic<string>("renreliaGetGameMailReserved", gameMailNum);
    }

    private void renreliaRemoveGameMail(int gameMailNum, int targetMailBox, int handle)
    {
        this.androidClass.CallStatic("renreliaRemoveGameMail", gameMailNum, targetMailBox, handle);
    }

    private void renreliaModifyGameMail(int gameMailNum, int contentType, string content, int handle)
    {
        this.androidClass.CallStatic("renreliaModifyGameMail", gameMailNum, contentType, content, handle);
    }

    private static void renreliaLoadGameMails(int contentType, int targetMailBox, string baseDate, int pageNo, int pageSize, bool updateReadenTime, int handle)
    {
        // The bridge is disposed as soon as the call returns; the answer comes later through the
        // callback handle.
        using(var renreliaAndroidManager = new RENRELIAAndroidManager("RenreliaUnityGameMail"))
        {
            renreliaAndroidManager.CallStatic("renreliaLoadGameMails", contentType, targetMailBox, baseDate, pageNo, pageSize, updateReadenTime, handle);
        }
    }

    private static void renreliaLoadNewGameMailCount(int contentType, int handle)
    {
        // The try/finally here has the same effect as the using block above: the bridge is
        // disposed even when the call throws.
        var renreliaAndroidManager = new RENRELIAAndroidManager("RenreliaUnityGameMail");
        try
        {
            renreliaAndroidManager.CallStatic("renreliaLoadNewGameMailCount", contentType, handle);
        }
        finally
        {
            if(renreliaAndroidManager != null)
            {
                renreliaAndroidManager.Dispose();
            }
        }
    }

    private static void renreliaSendGameMail(long receiverMemberNo, int contentType, string content, int handle)
    {
        var renreliaAndroidManager = new RENRELIAAndroidManager("RenreliaUnityGameMail");
        try
        {
            renreliaAndroidManager.CallStatic("renreliaSendGameMail", receiverMemberNo, contentType, content, handle);
        }
        finally
        {
            if(renreliaAndroidManager != null)
            {
                renreliaAndroidManager.Dispose();
            }
        }
    }

    #endregion

    //! Modify callback.
    public interface RENRELIAModifyGameMailCB
    {
        /// <summary>
        /// Hs the p game mail modify.
        /// </summary>
        /// <param name="result">Result.</param>
        void OnGameMailModify(RENRELIAResult result);
    }
    //! Queryne w gamemail count CB.
    public interface RENRELIAQueryNewGameMailCountCB
    {
        //! gamemail count receive.
        void OnGameMailCountReceive(int count, RENRELIAResult result);
    }

    //! Remove callback.
    public interface RENRELIARemoveGameMailCB
    {
        //! Call when the gamemail is removed.
        void OnGameMailRemove(RENRELIAResult result);
    }
    //! Send gamemail CB.
    public interface RENRELIASendGameMailCB
    {
        //! Call when the gamemail is sent.
        void OnGameMailSend(RENRELIAGameMail sentMail, RENRELIAResult result);
    }

    //! Load gamemail by page CB.
    public interface RENRELIALoadGameMailsForPageCB
    {
        //! Call when the gamemail is loaded by page.
        void OnGameMailsLoad(List<RENRELIAGameMail> mails, int totalCount, RENRELIAResult result);
    }
}
