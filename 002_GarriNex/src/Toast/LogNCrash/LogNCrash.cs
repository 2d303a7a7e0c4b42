using System;
using UnityEngine;
using Toast.LogNCrash.Implementation;

namespace Toast.LogNCrash
{
	/// <summary>
	/// The crash reporter's facade. Each log goes to the SDK's Android side as one JSON object: its
	/// body and level, the exception's type and place, then the system fields and the user's custom
	/// fields. Initialize also reports every uncaught exception, once per message and stack trace.
	/// </summary>
	public static class LogNCrash
	{
		private const string JAVA_CLASS = "com.toast.android.logncrash.LogNCrash";

		public static void Initialize()
		{
			LogNCrashSystemField	system = LogNCrashSystemField.Instance;
			system._addField("projectVersion", Application.version);
			system._addField("Platform", Application.platform.ToString());
			system._addField("DeviceModel", SystemInfo.deviceModel);
			system._addField("SessionID", Guid.NewGuid().ToString("N"));

			Application.logMessageReceived -= HandleLog;
			Application.logMessageReceived += HandleLog;
		}

		private static void HandleLog(string condition, string stackTrace, LogType type)
		{
			if( type != LogType.Exception )
				return;
			// IsDuplication is true the first time this message and trace come, false after.
			if( LogNCrashExceptionHandler.Instance.IsDuplication(condition, stackTrace) )
			{
				Send("FATAL", condition, condition.Split(':')[0], stackTrace);
			}
		}

		public static void SendInfo(string message)							{ Send("INFO", message, null, null); }
		public static void SendInfo(string message, Exception e)			{ Send("INFO", message, e); }
		public static void SendWarn(string message, Exception e)			{ Send("WARN", message, e); }
		public static void SendError(string message, Exception e)			{ Send("ERROR", message, e); }
		public static void SendFatal(string message, Exception e)			{ Send("FATAL", message, e); }
		public static void SendDebug(string message, Exception e)			{ Send("DEBUG", message, e); }

		public static void AddCustomField(string key, string value)
		{
			LogNCrashCustomField.Instance._addField(key, value);
		}

		public static void RemoveCustomField(string key)
		{
			LogNCrashCustomField.Instance._removeField(key);
		}

		private static void Send(string level, string message, Exception e)
		{
			Send(level, message + " : " + e.Message, e.GetType().FullName, e.StackTrace);
		}

		private static void Send(string level, string body, string exceptionType, string location)
		{
			string	log = "{\"body\":\"" + Escape(body) + "\",\"logLevel\":\"" + level + "\"";
			if( exceptionType != null )
			{
				log += ",\"ExceptionType\":\"" + Escape(exceptionType) + "\",\"Location\":\"" + Escape(location) + "\"";
			}
			log += LogNCrashSystemField.Instance._getCustomFieldResult() + LogNCrashCustomField.Instance._getCustomFieldResult() + "}";

			using( AndroidJavaClass sdk = new AndroidJavaClass(JAVA_CLASS) )
			{
				sdk.CallStatic("sendLog", log);
			}
		}

		private static string Escape(string text)
		{
			if( text == null )
				return string.Empty;
			return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
		}
	}
}
