/*
 * Wraps one message object held by the Android plugin, which this class reaches only through an
 * integer number, and offers static calls for loading, counting and sending messages, packets and
 * push notifications. Each getter makes one synchronous static call on the Java class
 * "RenreliaUnityMessage" through a short-lived RENRELIAAndroidManager. An asynchronous request
 * first registers its callback with RENRELIACallbackHandler, then passes the returned integer
 * handle along with the request, so the later reply can be matched to that callback. Incoming
 * messages, packets and push notifications reach listeners kept in static sets on
 * RENRELIAEventListener. Dispose releases the plugin object, so read the fields before disposing.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

public class RENRELIAMessage : System.IDisposable
{
    /// <summary>
    /// The members take the default values 0 for text and 1 for image, and GetContentType casts the
    /// plugin's integer onto these values.
    /// </summary>
    public enum RENRELIAMessageContentType
    {
        RENRELIA_MESSAGECONTENTTYPE_TEXT,
        RENRELIA_MESSAGECONTENTTYPE_IMAGE
    }

    public interface RENRELIAReceiveMessageListener
    {
            void OnMessageReceive(RENRELIAMessage message);
    }

    public interface RENRELIAReceivePacketListener
    {
            void OnPacketReceive(int gameNo, int type, long senderMemberNo, byte[] data);
    }

    public interface RENRELIAReceivePushNotificationListener
    {
            void OnPushNotificationReceive(Dictionary<string, string> pushData);
    }

    public interface RENRELIAQueryNewMessageCountCB
    {
            void OnNewMessageCountReceive(int messageCount, RENRELIAResult result);
    }

    public interface RENRELIASendTextMessageCB
    {
            void OnMessageSend(RENRELIAMessage message, RENRELIAResult result);
    }

    public interface RENRELIASendPacketCB
    {
            void OnPacketSend(RENRELIAResult result);
    }

    public interface RENRELIASendPushNotificationCB
    {
            void OnPushNotificationSend(RENRELIAResult result);
    }

    public interface RENRELIASetPushNotificationCB
    {
            void OnPushNotificationSet(RENRELIAResult result);
    }

    public interface RENRELIAQueryNewNoticeCountCB
    {
            void OnNewNoticeCountReceive(int noticeCount, RENRELIAResult result);
    }

    public interface RENRELIALoadMessagesCB
    {
            void OnMessagesLoad(List<RENRELIAMessage> messages, RENRELIAResult result);
    }

    /// <summary>
    /// Number of the plugin-side object, set once in the constructor and passed to every getter; it
    /// is the only link between this wrapper and the message data.
    /// </summary>
    private int messageNum;

    /// <summary>
    /// The caller hands over the number, and Dispose later releases it through NativePluginManager.
    /// </summary>
    public RENRELIAMessage(int messageNum)
    {
        this.messageNum = messageNum;
    }

    /// <summary>
    /// After Dispose the getters would still send the released number to the plugin, so no getter
    /// should be called afterwards.
    /// </summary>
    public void Dispose()
    {
        NativePluginManager.ReleaseObject(messageNum);
    }

    public long GetMessageNo()
    {
        return renreliaGetMessageNo(messageNum);
    }

    public long GetSenderMemberNo()
    {
        return renreliaGetMessageSenderMemberNo(messageNum);
    }

    public long GetReceiverMemberNo()
    {
        return renreliaGetMessageReceiverMemberNo(messageNum);
    }

    public RENRELIAMessageContentType GetContentType()
    {
        // A plain cast: an integer other than 0 or 1 yields an enum value with no named member
        // rather than an exception, so a switch on the result needs a default branch.
        return (RENRELIAMessageContentType)renreliaGetMessageContentType(messageNum);
    }

    public string GetContent()
    {
        // The plugin's string passes through Util.GetSystemString before it is returned.
        return Util.GetSystemString(renreliaGetMessageContent(messageNum));
    }

    /// <summary>
    /// Reads the send time as a 14-digit string of year, month, day, hour, minute and second with
    /// no separators, and parses it exactly.
    /// </summary>
    public DateTime GetSendedDate()
    {
        // ParseExact below throws FormatException when this text is not exactly in that form; a
        // 12-digit string, for example, fails.
        string sendDate = Util.GetSystemString(renreliaGetMessageSendedDate(messageNum));

        // The invariant culture keeps the Gregorian calendar, so the result does not change with
        // the device culture.
        DateTime date = DateTime.ParseExact(sendDate, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

        // The parsed value has DateTimeKind.Unspecified, since the format carries no time zone.
        return date;
    }

    public bool IsSenderAdmin()
    {
        return renreliaIsMessageSenderAdmin(messageNum);
    }

    public bool IsReceiverAdmin()
    {
        return renreliaIsMessageReceiverAdmin(messageNum);
    }

    /// <summary>
    /// Listeners go into a static set on RENRELIAEventListener and are never removed here, so each one
    /// lives for the rest of the process.
    /// </summary>
    public static void AddMessageReceiveListener(RENRELIAReceiveMessageListener listener)
    {
        RENRELIAEventListener.sReceiveMessageListenerSet.Add(listener);
    }
    
    public static void AddPacketReceiveListener(RENRELIAReceivePacketListener listener)
    {
        RENRELIAEventListener.sReceivePacketListenerSet.Add(listener);   
    }

    public static void AddPushNotificationReceiveListener(RENRELIAReceivePushNotificationListener listener)
    {
        RENRELIAEventListener.sReceivePushNotificationListenerSet.Add(listener); 
    }

    /// <summary>
    /// count is forwarded unchecked, and the loaded list arrives later in OnMessagesLoad rather
    /// than as a return value.
    /// </summary>
    public static void LoadMessagesFromMessageNo(long messageNo, int count, RENRELIALoadMessagesCB callback)
    {
        RENRELIALog.Debug("Load message");

        // Registration must come before the plugin call, because the plugin receives only this
        // integer handle and not the callback object.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        renreliaLoadMessagesFromMessageNo(messageNo, count, handle);
    }

    public static void QueryNewMessageCount(RENRELIAQueryNewMessageCountCB callback)
    {
        RENRELIALog.Debug("Load new message count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        renreliaLoadNewMessageCount(handle);
    }

    public static void QueryNewNoticeCount(RENRELIAQueryNewNoticeCountCB callback)
    {
        RENRELIALog.Debug("Load new notice count");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        renreliaLoadNewNoticeCount(handle);
    }

    public static void SendTextMessage(long memberNo, string text, RENRELIASendTextMessageCB callback)
    {
        RENRELIALog.Debug("Send text message");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        // Returns as soon as the plugin call returns; OnMessageSend later receives the sent
        // message and its result.
        renreliaSendTextMessage(memberNo, text, handle);
    }

    public static void SendPacket(long memberNo, int type, byte[] data, RENRELIASendPacketCB callback)
    {
        RENRELIALog.Debug("Send packet");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        // data must not be null, since its Length is read here and passed as a separate count
        // argument.
        renreliaSendPacket(memberNo, type, data, data.Length, handle);
    }

    public static void SendPushNotification(long memberNo, string message, Dictionary<string, string> data, RENRELIASendPushNotificationCB callback)
    {
        RENRELIALog.Debug(String.Format("Send push notification. Member no : {0}, message : {1}", memberNo, message));

        // Invalid input is reported synchronously: memberNo 0 or an empty message, for example,
        // calls OnPushNotificationSend at once with a failure result, registers no handle and
        // sends nothing, so callback must not be null.
        if (memberNo < 1 || String.IsNullOrEmpty(message))
        {
            callback.OnPushNotificationSend(new RENRELIAResult("HSPSERVICE", 4099, 0, "Failed to send push notification. Invalid parameter."));
            return;
        }

        // Reached only with valid input, so a handle is registered only when the plugin is about
        // to be called.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The dictionary is flattened into two parallel arrays because the plugin call takes keys
        // and values separately; data must not be null.
        string[] keyArray = new string[data.Count];
        string[] valueArray = new string[data.Count];

        int count = 0;  
        // Index i of keyArray pairs with index i of valueArray: {"a":"1","b":"2"} could give keys
        // ["a","b"] and values ["1","2"]. The order follows dictionary enumeration and is not
        // sorted, but each pair stays aligned.
        foreach (var pair in data)
        {
            keyArray[count] = pair.Key;
            valueArray[count] = pair.Value;
            count++;
        }
        
        // An empty dictionary sends two empty arrays and a count of 0.
        renreliaSendPushNotification(memberNo, message, keyArray, valueArray, keyArray.Length, handle);
    }

    public static void SetPushNotification(bool enable, RENRELIASetPushNotificationCB callback)
    {
        RENRELIALog.Debug(String.Format("Set push notification. Is enable? {0}", enable));

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        
        renreliaSetPushNotification(enable, handle);
    }

    /// <summary>
    /// Synchronous, unlike SetPushNotification, whose change is reported only through its callback.
    /// </summary>
    public static bool IsEnablePushNotification()
    {
        return renreliaIsEnablePushNotification();
    }

        /// <summary>
        /// Each private wrapper below builds a RENRELIAAndroidManager for "RenreliaUnityMessage",
        /// makes one static call named like the wrapper itself, and disposes the manager when the
        /// using block ends, even if the call throws.
        /// </summary>
        private static long renreliaGetMessageNo(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<long> ("renreliaGetMessageNo", messageNum);
            }
        }

        private static long renreliaGetMessageSenderMemberNo(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<long> ("renreliaGetMessageSenderMemberNo", messageNum);
            }
        }

        private static long renreliaGetMessageReceiverMemberNo(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<long> ("renreliaGetMessageReceiverMemberNo", messageNum);
            }
        }

        private static int renreliaGetMessageContentType(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<int> ("renreliaGetMessageContentType", messageNum);
            }
        }

        private static string renreliaGetMessageContent(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<string> ("renreliaGetMessageContent", messageNum);
            }
        }

        private static string renreliaGetMessageSendedDate(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<string> ("renreliaGetMessageSendedDate", messageNum);
            }

        }

        private static bool renreliaIsMessageSenderAdmin(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<bool> ("renreliaIsMessageSenderAdmin", messageNum);
            }
        }

        private static bool renreliaIsMessageReceiverAdmin(int messageNum)
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<bool> ("renreliaIsMessageReceiverAdmin", messageNum);
            }
        }
        
        /// <summary>
        /// The void wrappers return as soon as the plugin call returns; the outcome arrives later
        /// through the handle.
        /// </summary>
        private static void renreliaLoadMessagesFromMessageNo(long messageNo, int count, int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaLoadMessagesFromMessageNo", messageNo, count, handle);
            }
        }

        private static void renreliaLoadNewMessageCount(int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaLoadNewMessageCount", handle);        
            }
        }

        private static void renreliaLoadNewNoticeCount(int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaLoadNewNoticeCount", handle);     
            }
        }
        
        private static void renreliaSendTextMessage(long memberNo, string text, int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaSendTextMessage", memberNo, text, handle);
            }
        }

        private static void renreliaSendPacket(long memberNo, int type, byte[] data, int count, int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaSendPacket", memberNo, type, data, handle);
            }
        }

        private static void renreliaSendPushNotification(long memberNo, string message, string[] keys, string[] values, int count, int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaSendPushNotification", memberNo, message, keys, values, handle);
            }
        }

        private static void renreliaSetPushNotification(bool enable, int handle)
        {   
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                renreliaAndroid.CallStatic("renreliaSetPushNotification", enable, handle);
            }
        }

        private static bool renreliaIsEnablePushNotification()
        {
            using (RENRELIAAndroidManager renreliaAndroid = new RENRELIAAndroidManager("RenreliaUnityMessage")) {
                return renreliaAndroid.CallStatic<bool> ("renreliaIsEnablePushNotification");
            }
        }
}
