namespace EVDANO.Renrelia {
	/// <summary>
	/// 다중 플랫폼 로그 레벨
	/// </summary>
	public enum RENRELIALogLevelType
	{
		NONE, LOW, MIDDLE, HIGH
	};

	/// <summary>
	/// 다중 플랫폼 Launching Zone
	/// </summary>
	public enum RENRELIALaunchingZoneType
	{
		ALPHA_KR, ALPHA_JP, ALPHA_US,
		KAKAOGAME, REAL_KR, REAL_JP, REAL_US
	};

	/// <summary>
	/// All settings live on the Android side. Every member here forwards to a static bridge helper,
	/// so the class keeps no state of its own. A value set through a property can be read back
	/// through the matching deprecated method, and the other way round.
	/// </summary>
	public class RENRELIAConfiguration {
		/// <summary>
		/// These strings are what the Android side stores for the log level. The LogLevel getter
		/// matches them exactly and case-sensitively, so a stored "high" would read back as NONE.
		/// </summary>
		private const string LOG_LEVEL_NONE = "NONE";
		private const string LOG_LEVEL_LOW = "LOW";
		private const string LOG_LEVEL_MIDDLE = "MIDDLE";
		private const string LOG_LEVEL_HIGH = "HIGH";

		/// <summary>
		/// Each zone string uses hyphens where the enum member uses underscores. The enum names
		/// cannot stand in for these strings through ToString, so every mapping must go through
		/// these constants.
		/// </summary>
		private const string LAUNCHINGZONE_PLATFORMQA_KR = "PLATFORMQA-KR";
		private const string LAUNCHINGZONE_ALPHA_KR = "ALPHA-KR";
		private const string LAUNCHINGZONE_ALPHA_JP = "ALPHA-JP";
		private const string LAUNCHINGZONE_ALPHA_US = "ALPHA-US";
		private const string LAUNCHINGZONE_KAKAOGAME = "KAKAOGAME";
		private const string LAUNCHINGZONE_REAL_KR = "REAL-KR";
		private const string LAUNCHINGZONE_REAL_JP = "REAL-JP";
		private const string LAUNCHINGZONE_REAL_US = "REAL-US";

		/// <summary>
		/// This is only filled by GetInstance. The instance members below never read any field, so
		/// any instance, including one made with the public constructor, behaves the same.
		/// </summary>
		private static RENRELIAConfiguration instance;

		public RENRELIAConfiguration() {

		}

		/// <summary>
		/// 인스턴스를 얻어옵니다. deprecated.
		/// </summary>
		/// <returns>인스턴스</returns>
		[System.Obsolete("GetInstance() is deprecated, please use static function and property instead.")]
		public static RENRELIAConfiguration GetInstance() {
			// The instance is created lazily on first call. There is no lock, so the check and the
			// assignment are not atomic.
			if (instance == null) {
				instance = new RENRELIAConfiguration ();
			}
			return instance;
		}
		
		// ----------------- Main functions
		
		
		/// <summary>
		/// Gets or sets the launching address.
		/// </summary>
		/// <value>The launching address.</value>
		public static string LaunchingAddress {
			get {
				return Util.GetSystemString(renreliaGetAddressLaunching());
			}
			set {
				renreliaSetAddressLaunching(value);
			}
		}

		/// <summary>
		/// Gets or sets the market code.
		/// </summary>
		/// <value>The market code.</value>
		public static string MarketCode {
			get {
				return Util.GetSystemString(renreliaGetMarketCode());
			}
			set {
				renreliaSetMarketCode(value);
			}
		}

		/// <summary>
		/// Gets or sets the launching zone.
		/// </summary>
		/// <value>The launching zone.</value>
		public static RENRELIALaunchingZoneType LaunchingZone {
			get {
				// The matching below is exact and ordinal. A null, empty, unknown or differently
				// cased string falls through every test and reads back as ALPHA_KR. Because of
				// this, the getter cannot tell a real ALPHA_KR apart from an unrecognised stored
				// zone. Use the deprecated GetLaunchingZone when the raw string is needed.
				string launchingZone = Util.GetSystemString(renreliaGetLaunchingZone());
				if (launchingZone != null) {
					// The constant is the receiver of each Equals, so a null launchingZone never
					// throws here. The outer null check only skips the tests.
					if (LAUNCHINGZONE_ALPHA_KR.Equals(launchingZone))
						return RENRELIALaunchingZoneType.ALPHA_KR;
					if (LAUNCHINGZONE_ALPHA_JP.Equals(launchingZone))
						return RENRELIALaunchingZoneType.ALPHA_JP;
					if (LAUNCHINGZONE_ALPHA_US.Equals(launchingZone))
						return RENRELIALaunchingZoneType.ALPHA_US;
					if (LAUNCHINGZONE_KAKAOGAME.Equals(launchingZone))
						return RENRELIALaunchingZoneType.KAKAOGAME;
					if (LAUNCHINGZONE_REAL_KR.Equals(launchingZone))
						return RENRELIALaunchingZoneType.REAL_KR;
					if (LAUNCHINGZONE_REAL_JP.Equals(launchingZone))
						return RENRELIALaunchingZoneType.REAL_JP;
					if (LAUNCHINGZONE_REAL_US.Equals(launchingZone))
						return RENRELIALaunchingZoneType.REAL_US;
				}

				// default value
				return RENRELIALaunchingZoneType.ALPHA_KR;
			}
			set {
				// This is the inverse of the getter's table. Any zone added to the enum needs a
				// case here and a test there, or it will be written and read as ALPHA_KR.
				string launchingZone = null;

				switch (value) {
				case RENRELIALaunchingZoneType.ALPHA_KR:
					launchingZone = LAUNCHINGZONE_ALPHA_KR;
					break;
				case RENRELIALaunchingZoneType.ALPHA_JP:
					launchingZone = LAUNCHINGZONE_ALPHA_JP;
					break;
				case RENRELIALaunchingZoneType.ALPHA_US:
					launchingZone = LAUNCHINGZONE_ALPHA_US;
					break;
				case RENRELIALaunchingZoneType.KAKAOGAME:
					launchingZone = LAUNCHINGZONE_KAKAOGAME;
					break;
				case RENRELIALaunchingZoneType.REAL_KR:
					launchingZone = LAUNCHINGZONE_REAL_KR;
					break;
				case RENRELIALaunchingZoneType.REAL_JP:
					launchingZone = LAUNCHINGZONE_REAL_JP;
					break;
				case RENRELIALaunchingZoneType.REAL_US:
					launchingZone = LAUNCHINGZONE_REAL_US;
					break;
				// This branch catches integers cast to RENRELIALaunchingZoneType that match no member,
				// and writes them as ALPHA_KR. That keeps the setter and the getter's fallback in
				// agreement.
				default:
					launchingZone = LAUNCHINGZONE_ALPHA_KR;
					break;
				}

				renreliaSetLaunchingZone(launchingZone);
			}
		}

		/// <summary>
		/// Gets or sets the log level.
		/// </summary>
		/// <value>The log level.</value>
		public static RENRELIALogLevelType LogLevel {
			get {
				// A null or unknown string gives NONE, because each constant's Equals returns
				// false for null. The same table is repeated in GetLogLevel, so both must change
				// together.
				string debugLevel = Util.GetSystemString(renreliaGetDebugLevel());
				if (LOG_LEVEL_HIGH.Equals(debugLevel)) {
					return RENRELIALogLevelType.HIGH;
				} else if (LOG_LEVEL_MIDDLE.Equals(debugLevel)) {
					return RENRELIALogLevelType.MIDDLE;
				} else if (LOG_LEVEL_LOW.Equals(debugLevel)) {
					return RENRELIALogLevelType.LOW;
				} else {
					return RENRELIALogLevelType.NONE;
				}
			}
			set {
				// This maps the enum back to the stored string. Any out-of-range value, as well as
				// NONE, is written as "NONE". For example, (RENRELIALogLevelType)7 stores "NONE" and
				// reads back as NONE.
				string debugLevel = null;
				switch (value) {
				case RENRELIALogLevelType.LOW:
					debugLevel = LOG_LEVEL_LOW;
					break;
				case RENRELIALogLevelType.MIDDLE:
					debugLevel = LOG_LEVEL_MIDDLE;
					break;
				case RENRELIALogLevelType.HIGH:
					debugLevel = LOG_LEVEL_HIGH;
					break;
				default:
					debugLevel = LOG_LEVEL_NONE;
					break;
				}

				renreliaSetDebugLevel(debugLevel);
			}
		}

		/// <summary>
		/// Gets or sets the TCP timeout.
		/// </summary>
		/// <value>The TCP timeout.</value>
		public static long TimeoutTCP {
			get {
				// The value is passed through as a long with no range check or unit conversion in
				// this layer. Whatever the Android side stores is returned unchanged.
				return renreliaGetTimeoutTcp();
			}
			set {
				// Zero and negative values reach the Android side as given. This layer applies no
				// clamping.
				renreliaSetTimeoutTcp (value);
			}
		}

		/// <summary>
		/// Gets or sets the HTTP timeout.
		/// </summary>
		/// <value>The HTTP timeout.</value>
		public static long TimeoutHTTP {
			get {
				return renreliaGetTimeoutHttp();
			}
			set {
				renreliaSetTimeoutHttp (value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use push service.
		/// </summary>
		/// <value><c>true</c> if use push service; otherwise, <c>false</c>.</value>
		public static bool UsePush {
			get {
				return renreliaIsUsePush();
			}
			set {
				renreliaSetUsePush (value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use default ui for version check.
		/// </summary>
		/// <value><c>true</c> if use default ui for version check; otherwise, <c>false</c>.</value>
		public static bool UseUiForVersionCheck {
			get {
				return renreliaIsShowUiVersionCheck();
			}
			set {
				renreliaSetShowUiVersionCheck (value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use default ui for maintenance.
		/// </summary>
		/// <value><c>true</c> if use default ui for maintenance; otherwise, <c>false</c>.</value>
		public static bool UseUiForMaintenance {
			get {
				return renreliaIsShowUiMaintenance();
			}
			set {
				renreliaSetShowUiMaintenance (value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use default ui for welcome message.
		/// </summary>
		/// <value><c>true</c> if use default ui for welcome message; otherwise, <c>false</c>.</value>
		public static bool UseUiForWelcomeMessage {
			get {
				return renreliaIsShowUiWelcomeMessage();
			}
			set {
				// The bridge method name here is renreliaSetUiWelcomeMessage, not
				// renreliaSetShowUiWelcomeMessage. It has to match the Java method name exactly.
				renreliaSetUiWelcomeMessage (value);
			}
		}

		// ----------------- Sub functions
		/*
		 * RENRELIA System Configuration을 활용하기 위해 추가된 API.
		 */

		public static string GetConfigurationInfo(string key) {
			// The key goes to the Android side as given, with no null check or validation here. An
			// unknown key returns whatever that side returns for it, run through
			// Util.GetSystemString.
			return Util.GetSystemString(renreliaGetConfigurationItem(key));
		}

		public static void SetConfigurationInfo(string key, string val) {
			// Both key and value are forwarded as given. The deprecated IsEnforcedDeviceLogin
			// points callers to this method with the key "RENRELIA_ENFORCED_DEVICE_LOGIN".
			renreliaSetConfigurationItem(key, val);
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether use webview hardware acceleration.
		/// </summary>
		/// <value><c>true</c> if use webview hardware acceleration; otherwise, <c>false</c>.</value>
		public static bool UseWebviewHardwareAcceleration {
			get {
				return renreliaIsWebviewHardwareAccelerate();
			}
			set {
				renreliaSetWebviewHardwareAccelerate (value);
			}
		}

		/* -------------------------------------------------------------------------
		 * RENRELIA Android Manager에 접근
		 * -------------------------------------------------------------------------*/

		private static bool renreliaIsEnforcedDeviceLogin() {
			// Each bridge call builds and disposes its own RENRELIAAndroidManager, so nothing is cached
			// between calls. "RenreliaUnityConfiguration" and every method name string are bound only
			// at run time. A typo or rename on either side shows up as a failure during the call,
			// not at compile time.
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				// The generic argument must match the Java return type. For example, asking for
				// long where the Java method returns int breaks at run time.
				return m.CallStatic<bool>("renreliaIsEnforcedDeviceLogin");
			}
		}

		private static bool renreliaIsRealLaunchingZone() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsRealLaunchingZone");
			}
		}

		/// <summary>
		/// This helper is reached only through the deprecated interval methods. It has no property
		/// counterpart.
		/// </summary>
		private static long renreliaGetHeartBeatTimeInterval() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<long>("renreliaGetHeartBeatTimeInterval");
			}
		}

		private static string renreliaGetConfigurationItem(string key) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetConfigurationItem", key);
			}
		}

		private static string renreliaGetLaunchingZone() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetLaunchingZone");
			}
		}

		private static string renreliaGetAddressLaunching() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetAddressLaunching");
			}
		}
		
		
		/// <summary>
		/// This helper is reached only through the deprecated Get/SetLncRefreshTimeInterval
		/// methods.
		/// </summary>
		private static long renreliaGetLncRefreshTimeInterval() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<long>("renreliaGetLncRefreshTimeInterval");
			}
		}

		private static string renreliaGetDebugLevel() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetDebugLevel");
			}
		}
		
		/// <summary>
		/// The locale is exposed only through the deprecated GetLocale and SetLocale.
		/// </summary>
		private static string renreliaGetLocale() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetLocale");
			}
		}
		
		private static string renreliaGetMarketCode() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<string>("renreliaGetMarketCode");
			}
		}
		
		private static long renreliaGetTimeoutTcp() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<long>("renreliaGetTimeoutTcp");
			}
		}
		
		private static long renreliaGetTimeoutHttp() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<long>("renreliaGetTimeoutHttp");
			}
		}
		
		private static bool renreliaIsShowUiWelcomeMessage() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsShowUiWelcomeMessage");
			}
		}
		
		private static bool renreliaIsShowUiVersionCheck() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsShowUiVersionCheck");
			}
		}
		
		private static bool renreliaIsShowUiMaintenance() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsShowUiMaintenance");
			}
		}
		
		private static bool renreliaIsUsePush() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsUsePush");
			}
		}
		
		private static bool renreliaIsResendFailedData() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsResendFailedData");
			}
		}
		
		private static void renreliaSetEnforcedDeviceLogin(bool enforcedDeviceLogin) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetEnforcedDeviceLogin", enforcedDeviceLogin);
			}
		}
		
		/// <summary>
		/// The interval is forwarded as a long with no check here.
		/// </summary>
		private static void renreliaSetHeartBeatTimeInterval(long time) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetHeartBeatTimeInterval", time);
			}
		}
		
		private static void renreliaSetConfigurationItem(string key, string val) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetConfigurationItem", key, val);
			}
		}
		
		private static void renreliaSetLaunchingZone(string launchingZone) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetLaunchingZone", launchingZone);
			}
		}
		
		private static void renreliaSetAddressLaunching(string addressLaunching) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetAddressLaunching", addressLaunching);
			}
		}
		
		private static void renreliaSetLncRefreshTimeInterval(long lncRefreshTimeInterval) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetLncRefreshTimeInterval", lncRefreshTimeInterval);
			}
		}
		
		private static void renreliaSetDebugLevel(string debugLevel) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetDebugLevel", debugLevel);
			}
		}
		
		private static void renreliaSetLocale(string locale) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetLocale", locale);
			}
		}
		
		private static void renreliaSetMarketCode(string marketCode) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetMarketCode", marketCode);
			}
		}
		
		/// <summary>
		/// renreliaSetStoreId has no caller in this class. MarketCode goes through renreliaSetMarketCode
		/// instead.
		/// </summary>
		private static void renreliaSetStoreId(string storeId) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetStoreId", storeId);
			}
		}
		
		private static void renreliaSetTimeoutTcp(long timeout) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetTimeoutTcp", timeout);
			}
		}
		
		private static void renreliaSetTimeoutHttp(long timeout) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetTimeoutHttp", timeout);
			}
		}
		
		private static void renreliaSetUiWelcomeMessage(bool isShowUiWelcomeMessage) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetUiWelcomeMessage", isShowUiWelcomeMessage);
			}
		}
		
		private static void renreliaSetShowUiVersionCheck(bool isShowUiVersionCheck) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetShowUiVersionCheck", isShowUiVersionCheck);
			}
		}
		
		private static void renreliaSetShowUiMaintenance(bool isShowUiMaintenance) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetShowUiMaintenance", isShowUiMaintenance);
			}
		}
		
		private static void renreliaSetUsePush(bool isUsePush) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetUsePush", isUsePush);
			}
		}
		
		private static void renreliaSetResendFailedData(bool isResendFailedData) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetResendFailedData", isResendFailedData);
			}
		}
		
		private static bool renreliaIsWebviewHardwareAccelerate() {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				return m.CallStatic<bool>("renreliaIsWebviewHardwareAccelerate");
			}
		}
		
		private static void renreliaSetWebviewHardwareAccelerate(bool webviewHardwareAccelerate) {
			using (EVDANO.Renrelia.RENRELIAAndroidManager m = new EVDANO.Renrelia.RENRELIAAndroidManager("RenreliaUnityConfiguration")) {
				m.CallStatic("renreliaSetWebviewHardwareAccelerate", webviewHardwareAccelerate);
			}
		}
		/* -------------------------------------------------------------------------
		 * End of RENRELIA Android Manager
		 * -------------------------------------------------------------------------*/
	
		/// <summary>
		/// SDK 환경설정 값 읽기. deprecated.
		/// </summary>
		/// <returns>값</returns>
		/// <param name="key">키</param>
		[System.Obsolete("GetConfigurationItem() is deprecated, please use GetConfigurationInfo instead.")]
		public string GetConfigurationItem(string key) {
			// This keeps the same behaviour as the static GetConfigurationInfo and shares its
			// bridge helper.
			return Util.GetSystemString(renreliaGetConfigurationItem(key));
		}

		/// <summary>
		/// SDK 환경설정 저장. deprecated.
		/// </summary>
		/// <param name="key">키</param>
		/// <param name="val">값</param>
		[System.Obsolete("SetConfigurationItem() is deprecated, please use SetConfigurationInfo instead.")]
		public void SetConfigurationItem(string key, string val) {
			renreliaSetConfigurationItem(key, val);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The locale.</returns>
		[System.Obsolete("GetLocale() is deprecated.")]
		public string GetLocale() {
			return Util.GetSystemString(renreliaGetLocale());
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="locale">Locale.</param>
		[System.Obsolete("SetLocale() is deprecated.")]
		public void SetLocale(string locale) {
			renreliaSetLocale(locale);
		}

		/// <summary>
		/// Gets the market code. deprecated
		/// </summary>
		/// <returns>The market code.</returns>
		[System.Obsolete("GetMarketCode() is deprecated, please use MarketCode property instead.")]
		public string GetMarketCode() {
			return Util.GetSystemString(renreliaGetMarketCode());
		}

		/// <summary>
		/// Sets the market code. deprecated.
		/// </summary>
		/// <param name="marketCode">Market code.</param>
		[System.Obsolete("SetMarketCode() is deprecated, please use MarketCode property instead.")]
		public void SetMarketCode(string marketCode) {
			renreliaSetMarketCode(marketCode);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The address launching.</returns>
		[System.Obsolete("GetAddressLaunching() is deprecated, please use LaunchingAddress property instead.")]
		public string GetAddressLaunching() {
			return Util.GetSystemString(renreliaGetAddressLaunching());
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="addressLaunching">Address launching.</param>
		[System.Obsolete("SetAddressLaunching() is deprecated, please use LaunchingAddress property instead.")]
		public void SetAddressLaunching(string addressLaunching) {
			renreliaSetAddressLaunching(addressLaunching);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The heart beat time interval.</returns>
		[System.Obsolete("GetHeartBeatTimeInterval() is deprecated.")]
		public long GetHeartBeatTimeInterval() {
			return renreliaGetHeartBeatTimeInterval();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="time">Time.</param>
		[System.Obsolete("SetHeartBeatTimeInterval() is deprecated.")]
		public void SetHeartBeatTimeInterval(long time) {
			renreliaSetHeartBeatTimeInterval(time);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The lnc refresh time interval.</returns>
		[System.Obsolete("GetLncRefreshTimeInterval() is deprecated.")]
		public long GetLncRefreshTimeInterval() {
			return renreliaGetLncRefreshTimeInterval();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="lncRefreshTimeInterval">Lnc refresh time interval.</param>
		[System.Obsolete("SetLncRefreshTimeInterval() is deprecated.")]
		public void SetLncRefreshTimeInterval(long lncRefreshTimeInterval) {
			renreliaSetLncRefreshTimeInterval(lncRefreshTimeInterval);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c>, if enforced device login was ised, <c>false</c> otherwise.</returns>
		[System.Obsolete("IsEnforcedDeviceLogin() is deprecated, please use GetConfigurationInfo(\"RENRELIA_ENFORCED_DEVICE_LOGIN\") instead.")]
		public bool IsEnforcedDeviceLogin() {
			return renreliaIsEnforcedDeviceLogin();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="enforcedDeviceLogin">If set to <c>true</c> enforced device login.</param>
		[System.Obsolete("SetEnforcedDeviceLogin() is deprecated, please use SetConfigurationInfo(\"RENRELIA_ENFORCED_DEVICE_LOGIN\", value) instead.")]
		public void SetEnforcedDeviceLogin(bool enforcedDeviceLogin) {
			renreliaSetEnforcedDeviceLogin(enforcedDeviceLogin);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if this instance is real launching zone; otherwise, <c>false</c>.</returns>
		[System.Obsolete("IsRealLaunchingZone() is deprecated.")]
		public bool IsRealLaunchingZone() {
			// The result comes from the Android side. It is not derived from the LaunchingZone
			// mapping in this class.
			return renreliaIsRealLaunchingZone();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The launching zone.</returns>
		[System.Obsolete("GetLaunchingZone() is deprecated, please use LaunchingZone property instead.")]
		public string GetLaunchingZone() {
			// This returns the stored string unmapped. Unlike the LaunchingZone getter, it shows
			// unknown zones as they are rather than folding them into ALPHA_KR.
			return Util.GetSystemString(renreliaGetLaunchingZone());
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="launchingZone">Launching zone.</param>
		[System.Obsolete("SetLaunchingZone() is deprecated, please use LaunchingZone property instead.")]
		public void SetLaunchingZone(string launchingZone) {
			// Any string is forwarded without validation. A value outside the zone constants is
			// stored, but the LaunchingZone getter will report it as ALPHA_KR.
			renreliaSetLaunchingZone(launchingZone);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The log level.</returns>
		[System.Obsolete("GetLogLevel() is deprecated, please use LogLevel property instead.")]
		public RENRELIALogLevelType GetLogLevel() {
			// This duplicates the LogLevel getter. The two mapping tables must be kept identical.
			string debugLevel = Util.GetSystemString(renreliaGetDebugLevel());
			if (LOG_LEVEL_HIGH.Equals(debugLevel)) {
				return RENRELIALogLevelType.HIGH;
			} else if (LOG_LEVEL_MIDDLE.Equals(debugLevel)) {
				return RENRELIALogLevelType.MIDDLE;
			} else if (LOG_LEVEL_LOW.Equals(debugLevel)) {
				return RENRELIALogLevelType.LOW;
			} else {
				return RENRELIALogLevelType.NONE;
			}
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="type">Type.</param>
		[System.Obsolete("SetLogLevel() is deprecated, please use LogLevel property instead.")]
		public void SetLogLevel(RENRELIALogLevelType type) {
			// This duplicates the LogLevel setter, including the fallback to "NONE" for values
			// outside the enum.
			string debugLevel = null;
			switch (type) {
			case RENRELIALogLevelType.LOW:
				debugLevel = LOG_LEVEL_LOW;
				break;
			case RENRELIALogLevelType.MIDDLE:
				debugLevel = LOG_LEVEL_MIDDLE;
				break;
			case RENRELIALogLevelType.HIGH:
				debugLevel = LOG_LEVEL_HIGH;
				break;
			default:
				debugLevel = LOG_LEVEL_NONE;
				break;
			}

			renreliaSetDebugLevel(debugLevel);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The debug level.</returns>
		[System.Obsolete("GetDebugLevel() is deprecated, please use LogLevel property instead.")]
		public string GetDebugLevel() {
			// This returns the raw stored string, so values that LogLevel reports as NONE remain
			// visible here.
			return Util.GetSystemString(renreliaGetDebugLevel());
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="debugLevel">Debug level.</param>
		[System.Obsolete("SetDebugLevel() is deprecated, please use LogLevel property instead.")]
		public void SetDebugLevel(string debugLevel) {
			// The raw string is stored without a check. Anything other than the exact constants,
			// including "Low", reads back as NONE through LogLevel.
			renreliaSetDebugLevel(debugLevel);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The timeout TC.</returns>
		[System.Obsolete("GetTimeoutTCP() is deprecated, please use TimeoutTCP property instead.")]
		public long GetTimeoutTCP() {
			return renreliaGetTimeoutTcp();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="timeoutTCP">Timeout TC.</param>
		[System.Obsolete("SetTimeoutTCP() is deprecated, please use TimeoutTCP property instead.")]
		public void SetTimeoutTCP(long timeoutTCP) {
			renreliaSetTimeoutTcp(timeoutTCP);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns>The timeout H.</returns>
		[System.Obsolete("GetTimeoutHTTP() is deprecated, please use TimeoutHTTP property instead.")]
		public long GetTimeoutHTTP() {
			return renreliaGetTimeoutHttp();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="timeoutHTTP">Timeout H.</param>
		[System.Obsolete("SetTimeoutHTTP() is deprecated, please use TimeoutHTTP property instead.")]
		public void SetTimeoutHTTP(long timeoutHTTP) {
			renreliaSetTimeoutHttp(timeoutHTTP);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c>, if resend failed data was ised, <c>false</c> otherwise.</returns>
		[System.Obsolete("IsResendFailedData() is deprecated.")]
		public bool IsResendFailedData() {
			// Failed-data resend is reachable only through these deprecated methods. No property
			// wraps it.
			return renreliaIsResendFailedData();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="isResendFailedData">If set to <c>true</c> is resend failed data.</param>
		[System.Obsolete("SetResendFailedData() is deprecated.")]
		public void SetResendFailedData(bool isResendFailedData) {
			renreliaSetResendFailedData(isResendFailedData);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if is use push; otherwise, <c>false</c>.</returns>
		[System.Obsolete("IsUsePush() is deprecated, please use UsePush property instead.")]
		public bool IsUsePush() {
			return renreliaIsUsePush();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="isUsePush">If set to <c>true</c> is use push.</param>
		[System.Obsolete("SetUsePush() is deprecated, please use UsePush property instead.")]
		public void SetUsePush(bool isUsePush) {
			renreliaSetUsePush(isUsePush);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if is show UI version check; otherwise, <c>false</c>.</returns>
		[System.Obsolete("IsShowUiVersionCheck() is deprecated, please use UseUiForVersionCheck property instead.")]
		public bool IsShowUiVersionCheck() {
			return renreliaIsShowUiVersionCheck();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="isShowUiVersionCheck">If set to <c>true</c> is show UI version check.</param>
		[System.Obsolete("SetShowUiVersionCheck() is deprecated, please use UseUiForVersionCheck property instead.")]
		public void SetShowUiVersionCheck(bool isShowUiVersionCheck) {
			renreliaSetShowUiVersionCheck(isShowUiVersionCheck);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if is show UI maintenance; otherwise, <c>false</c>.</returns>
		[System.Obsolete("IsShowUiMaintenance() is deprecated, please use UseUiForMaintenance property instead.")]
		public bool IsShowUiMaintenance() {
			return renreliaIsShowUiMaintenance();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="isShowUiMaintenance">If set to <c>true</c> is show UI maintenance.</param>
		[System.Obsolete("SetShowUiMaintenance() is deprecated, please use UseUiForMaintenance property instead.")]
		public void SetShowUiMaintenance(bool isShowUiMaintenance) {
			renreliaSetShowUiMaintenance(isShowUiMaintenance);
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if is show UI welcome message; otherwise, <c>false</c>.</returns>
		[System.Obsolete("IsShowUiWelcomeMessage() is deprecated, please use UseUiForWelcomeMessage property instead.")]
		public bool IsShowUiWelcomeMessage() {
			return renreliaIsShowUiWelcomeMessage();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="isShowUiWelcomeMessage">If set to <c>true</c> is show UI welcome message.</param>
		[System.Obsolete("SetUiWelcomeMessage() is deprecated, please use UseUiForWelcomeMessage property instead.")]
		public void SetUiWelcomeMessage(bool isShowUiWelcomeMessage) {
			renreliaSetUiWelcomeMessage(isShowUiWelcomeMessage);
		}
	
		/// <summary>
		/// deprecated.
		/// </summary>
		/// <returns><c>true</c> if use webview hardware acceleration; otherwise, <c>false</c>.</returns>
		[System.Obsolete("isWebviewHardwareAccelerate() is deprecated, please use UseWebviewHardwareAcceleration property instead.")]
		public bool isWebviewHardwareAccelerate() {
			// This name starts with a lower-case letter, unlike the other deprecated methods.
			// Callers bind to it as spelled.
			return renreliaIsWebviewHardwareAccelerate();
		}

		/// <summary>
		/// deprecated.
		/// </summary>
		/// <param name="webviewHardwareAccelerate">True to use webview hardware acceleration; otherwise, false.</param>
		[System.Obsolete("setWebviewHardwareAccelerate() is deprecated, please use UseWebviewHardwareAcceleration property instead.")]
		public void setWebviewHardwareAccelerate(bool webviewHardwareAccelerate) {
			renreliaSetWebviewHardwareAccelerate(webviewHardwareAccelerate);
		}
	}
}
