using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// RENRELIA core.
/// </summary>
public class RENRELIACore {
    /// <summary>
    /// The single shared instance. Either CreateInstance overload sets it before any check runs, so
    /// it is non-null even when native init then fails.
    /// </summary>
    private static RENRELIACore instance;

    /// <summary>
    /// Whether native init has succeeded.
    /// </summary>
    private static bool initialized;

    #region : static member variables

    /// <summary>
    /// One object shared by every caller. GetServiceProperties returns this same reference rather
    /// than a new one.
    /// </summary>
    private static RENRELIAServiceProperties serviceProperties = new RENRELIAServiceProperties ();

    #endregion

    /// <summary>
    /// Gets a value indicating whether this instance is logged in.
    /// </summary>
    /// <value><c>true</c> if this instance is logged in; otherwise, <c>false</c>.</value>
    public static bool IsLoggedIn {
        get {
            // Login state is read from CoreImpl, not from the native plugin.
            return CoreImpl.Instance.IsLoggedIn;
        }
    }

    /// <summary>
    /// Creates the instance of RENRELIACore.
    /// </summary>
    /// <returns><c>true</c>, if instance is created, <c>false</c> otherwise.</returns>
    /// <param name="gameNo">Game no.</param>
    /// <param name="gameId">Game identifier.</param>
    /// <param name="gameVersion">Game version.</param>
    public static bool CreateInstance(int gameNo, string gameId, string gameVersion) {
        // After native init has succeeded, every later call to either overload logs a warning and
        // returns true without initializing again.
        if (instance == null) {
            instance = new RENRELIACore();
        } else if (initialized) {
            RENRELIALog.Warn ("Already initialized");
            return true;
        }

        RENRELIALog.ComponentName = "RENRELIAUnitySDK";

        // Maps the three-level configuration onto the logger: HIGH gives DEBUG, MIDDLE gives INFO,
        // and anything else gives ERROR.
        if (RENRELIAConfiguration.LogLevel == RENRELIALogLevelType.HIGH) {
            RENRELIALog.LogLevel = LogLevelType.DEBUG;
        } else if (RENRELIAConfiguration.LogLevel == RENRELIALogLevelType.MIDDLE) {
            RENRELIALog.LogLevel = LogLevelType.INFO;
        } else {
            RENRELIALog.LogLevel = LogLevelType.ERROR;
        }

        RENRELIALog.Info("Initialize");

        // Native init needs the plugin object name. If it is missing, no init is attempted and
        // false is returned, but the instance stays set.
        if (string.IsNullOrEmpty (RENRELIAUnityPlugin.ObjectName)) {
            RENRELIALog.Error ("RENRELIAUnityPlugin.ObjectName is empty!");
            return false;
        }

        // These are stored before init, so GetGameNo, GetGameID and GetGameVersion return them
        // even if init fails.
        RENRELIAUnityPlugin.GameNo = gameNo;
        RENRELIAUnityPlugin.GameId = gameId;
        RENRELIAUnityPlugin.GameVersion = gameVersion;

        bool result = renreliaInit (RENRELIAUnityPlugin.GameNo, RENRELIAUnityPlugin.GameId, RENRELIAUnityPlugin.GameVersion, RENRELIAUnityPlugin.ObjectName);
        initialized = result;

        if (result) {
            RENRELIALog.Info ("Initialize success");
        } else {
            RENRELIALog.Info ("Failed to Initialize");
        }

        // The banner is logged whether init succeeded or failed.
        string sdkInfoLog = "****************************************\n";
        sdkInfoLog += string.Format ("Game No : {0}\nGame ID : {1}\nGame Version : {2}\n", RENRELIAUnityPlugin.GameNo, RENRELIAUnityPlugin.GameId, RENRELIAUnityPlugin.GameVersion);
        sdkInfoLog += string.Format ("RENRELIA Native SDK Version : {0}\n", RENRELIAUtil.RENRELIANativeSdkVersion);
        sdkInfoLog += string.Format ("RENRELIA Unity SDK Version : {0}\n", RENRELIAUtil.RENRELIAUnitySdkVersion);
        sdkInfoLog += "****************************************";
        RENRELIALog.Info (sdkInfoLog);

        return result;
    }

    /// <summary>
    /// This function will be deprecated.
    /// Call this function after RENRELIAUnityPlugin initialized by Editor. 
    /// </summary>
    /// <returns><c>true</c>, if instance is created, <c>false</c> otherwise.</returns>
    public static bool CreateInstance() {
        // The instance rule is the same as in the other overload: once native init has succeeded,
        // later calls return true at once.
        if (instance == null) {
            instance = new RENRELIACore();
        } else if (initialized) {
            RENRELIALog.Warn ("Already initialized");
            return true;
        }

        RENRELIALog.ComponentName = "RENRELIAUnitySDK";
        // The level runs the other way here, from the plugin into RENRELIAConfiguration. DEBUG becomes
        // HIGH and anything else becomes LOW, so MIDDLE is never set by this overload.
        RENRELIALog.LogLevel = RENRELIAUnityPlugin.LogLevel;
        if (RENRELIAUnityPlugin.LogLevel == LogLevelType.DEBUG) {
            RENRELIAConfiguration.LogLevel = RENRELIALogLevelType.HIGH;
        } else {
            RENRELIAConfiguration.LogLevel = RENRELIALogLevelType.LOW;
        }
        // The plugin's settings are copied into RENRELIAConfiguration before renreliaInit runs.
        RENRELIAConfiguration.LaunchingZone = RENRELIAUnityPlugin.LaunchingZone;
        RENRELIAConfiguration.UseUiForMaintenance = RENRELIAUnityPlugin.UseUiForMaintenance;
        RENRELIAConfiguration.UseUiForVersionCheck = RENRELIAUnityPlugin.UseUiForVersionCheck;
        RENRELIAConfiguration.UseUiForWelcomeMessage = RENRELIAUnityPlugin.UseUiForWelcomeMessage;

        RENRELIALog.Info ("Initialize");

        if (string.IsNullOrEmpty (RENRELIAUnityPlugin.ObjectName)) {
            RENRELIALog.Error ("RENRELIAUnityPlugin.ObjectName is empty!");
            return false;
        }

        // This overload sets no game values, so GameNo, GameId and GameVersion must already be on
        // RENRELIAUnityPlugin.
        bool result = renreliaInit (RENRELIAUnityPlugin.GameNo, RENRELIAUnityPlugin.GameId, RENRELIAUnityPlugin.GameVersion, RENRELIAUnityPlugin.ObjectName);
        initialized = result;


        if (result) {
            RENRELIALog.Info ("Initialize success");
        } else {
            RENRELIALog.Info ("Failed to Initialize");
        }

        string sdkInfoLog = "\n****************************************\n";
        sdkInfoLog += string.Format ("Game No : {0}\nGame ID : {1}\nGame Version : {2}\n", RENRELIAUnityPlugin.GameNo, RENRELIAUnityPlugin.GameId, RENRELIAUnityPlugin.GameVersion);
        sdkInfoLog += string.Format ("RENRELIA Native SDK Version : {0}\n", RENRELIAUtil.RENRELIANativeSdkVersion);
        sdkInfoLog += string.Format ("RENRELIA Unity SDK Version : {0}\n", RENRELIAUtil.RENRELIAUnitySdkVersion);
        sdkInfoLog += "****************************************";
        RENRELIALog.Info (sdkInfoLog);

        return result;
    }

    /// <summary>
    /// Gets the instance of RENRELIACore
    /// </summary>
    /// <returns>The instance.</returns>
    public static RENRELIACore GetInstance() {
        return instance;
    }

    /// <summary>
    /// Gets the service properties. You must login successfully before calling this function.
    /// </summary>
    /// <returns>The service properties.</returns>
    public RENRELIAServiceProperties GetServiceProperties() {
        // Only the sign of the returned length is used. A negative value yields null; otherwise
        // the shared static object is returned.
        int jsonLength = renreliaGetServiceProperties ();

        if (jsonLength < 0) {
            return null;
        }

        return serviceProperties;
    }

    /// <summary>
    /// Gets the game number.
    /// </summary>
    /// <returns>The game no.</returns>
    public int GetGameNo() {
        return RENRELIAUnityPlugin.GameNo;
    }

    /// <summary>
    /// Gets the game identifier.
    /// </summary>
    /// <returns>The game ID.</returns>
    public string GetGameID() {
        return RENRELIAUnityPlugin.GameId;
    }

    /// <summary>
    /// Gets the game version.
    /// </summary>
    /// <returns>The game version.</returns>
    public string GetGameVersion() {
        return RENRELIAUnityPlugin.GameVersion;
    }

    /// <summary>
    /// Gets the ticket.
    /// </summary>
    /// <returns>The ticket.</returns>
    public string GetTicket() {
        return CoreImpl.Instance.Ticket;
    }

    /// <summary>
    /// Gets the state.
    /// </summary>
    /// <returns>The state.</returns>
    public RENRELIAState GetState() {
        // The native int is cast with no range check. A value outside 0 to 3 gives an enum value
        // with no named member.
        return (RENRELIAState)renreliaGetState ();
    }

    /// <summary>
    /// Gets the member no.
    /// </summary>
    /// <returns>The member no.</returns>
    public long GetMemberNo() {
        return CoreImpl.Instance.MemberNo;
    }

    /// <summary>
    /// Gets the type of the login.
    /// </summary>
    /// <returns>The login type.</returns>
    public RENRELIALoginType GetLoginType() {
        return CoreImpl.Instance.LoginType;
    }

    /// <summary>
    /// You can set the listeners that are called by SDK right before login.
    /// </summary>
    public interface RENRELIABeforeLoginListener {
        void OnBeforeLogin ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK after a user is successfully logged in.
    /// </summary>
    public interface RENRELIAAfterLoginListener {
        void OnAfterLogin ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK right before logout.
    /// </summary>
    public interface RENRELIABeforeLogoutListener {
        void OnBeforeLogout ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK after a user is successfully logged out.
    /// </summary>
    public interface RENRELIAAfterLogoutListener {
        void OnAfterLogout ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK right before account reset.
    /// </summary>
    public interface RENRELIABeforeResetAccountListener {
        void OnBeforeResetAccount ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK after account reset is finished.
    /// </summary>
    public interface RENRELIAAfterResetAccountListener {
        void OnAfterResetAccount ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK right before mapping by selection.
    /// </summary>
    public interface RENRELIABeforeMappingToAccountListener {
        void OnBeforeMappingToAccount ();
    }

    /// <summary>
    /// You can set the listeners that are called by SDK after mapping by selection is finished.
    /// </summary>
    public interface RENRELIAAfterMappingToAccountListener {
        void OnAfterMappingToAccount ();
    }

    /// <summary>
    /// Add after login listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddAfterLoginListener(RENRELIAAfterLoginListener listener) {
        // Add methods do not check for an existing entry, unlike the Remove methods below.
        RENRELIAEventListener.afterLoginListenerList.Add (listener);
    }

    /// <summary>
    /// Add after logout listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddAfterLogoutListener(RENRELIAAfterLogoutListener listener) {
        RENRELIAEventListener.afterLogoutListenerList.Add (listener);
    }

    /// <summary>
    /// Add after reset account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddAfterResetAccountListener(RENRELIAAfterResetAccountListener listener) {
        RENRELIAEventListener.afterResetAccountListenerList.Add (listener);
    }

    /// <summary>
    /// Add after mapping to account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddAfterMappingToAccountListener(RENRELIAAfterMappingToAccountListener listener) {
        RENRELIAEventListener.afterMappingToAccountListenerList.Add (listener);
    }

    /// <summary>
    /// Add before login listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddBeforeLoginListener(RENRELIABeforeLoginListener listener) {
        RENRELIAEventListener.sReceiveBeforeLoginListenerSet.Add (listener);
    }

    /// <summary>
    /// Add before logout listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddBeforeLogoutListener(RENRELIABeforeLogoutListener listener) {
        RENRELIAEventListener.sReceiveBeforeLogoutListenerSet.Add (listener);
    }

    /// <summary>
    /// Add before reset account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddBeforeResetAccountListener(RENRELIABeforeResetAccountListener listener) {
        RENRELIAEventListener.sReceiveBeforeResetAccountListenerSet.Add (listener);
    }

    /// <summary>
    /// Add before mapping to account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void AddBeforeMappingToAccountListener(RENRELIABeforeMappingToAccountListener listener) {
        RENRELIAEventListener.sReceiveBeforeMappingToAccountListenerSet.Add (listener);
    }

    /// <summary>
    /// Remove after login listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveAfterLoginListener(RENRELIAAfterLoginListener listener) {
        // Removing a listener that was never added does nothing.
        if (RENRELIAEventListener.afterLoginListenerList.Contains (listener)) {
            bool result = RENRELIAEventListener.afterLoginListenerList.Remove (listener);
        }
    }

    /// <summary>
    /// Remove after logout listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveAfterLogoutListener(RENRELIAAfterLogoutListener listener) {
        if (RENRELIAEventListener.afterLogoutListenerList.Contains (listener)) {
            bool result = RENRELIAEventListener.afterLogoutListenerList.Remove (listener);
        }
    }

    /// <summary>
    /// Remove after reset account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveAfterResetAccountListener(RENRELIAAfterResetAccountListener listener) {
        if (RENRELIAEventListener.afterResetAccountListenerList.Contains (listener)) {
            bool result = RENRELIAEventListener.afterResetAccountListenerList.Remove (listener);
        }
    }

    /// <summary>
    /// Remove after mapping to account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveAfterMappingToAccountListener(RENRELIAAfterMappingToAccountListener listener) {
        if (RENRELIAEventListener.afterMappingToAccountListenerList.Contains (listener)) {
            bool result = RENRELIAEventListener.afterMappingToAccountListenerList.Remove (listener);
        }
    }

    /// <summary>
    /// Remove before login listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveBeforeLoginListener(RENRELIABeforeLoginListener listener) {
        if (RENRELIAEventListener.sReceiveBeforeLoginListenerSet.Contains (listener)) {
            bool result = RENRELIAEventListener.sReceiveBeforeLoginListenerSet.Remove (listener);
        }
    }

    /// <summary>
    /// Remove before logout listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveBeforeLogoutListener(RENRELIABeforeLogoutListener listener) {
        if (RENRELIAEventListener.sReceiveBeforeLogoutListenerSet.Contains (listener)) {
            bool result = RENRELIAEventListener.sReceiveBeforeLogoutListenerSet.Remove (listener);
        }
    }

    /// <summary>
    /// Remove before reset account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveBeforeResetAccountListener(RENRELIABeforeResetAccountListener listener) {
        if (RENRELIAEventListener.sReceiveBeforeResetAccountListenerSet.Contains (listener)) {
            RENRELIAEventListener.sReceiveBeforeResetAccountListenerSet.Remove (listener);
        }
    }

    /// <summary>
    /// Remove before mapping to account listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void RemoveBeforeMappingToAccountListener(RENRELIABeforeMappingToAccountListener listener) {
        if (RENRELIAEventListener.sReceiveBeforeMappingToAccountListenerSet.Contains (listener)) {
            bool result = RENRELIAEventListener.sReceiveBeforeMappingToAccountListenerSet.Remove (listener);
        }
    }

    /// <summary>
    /// Login the specified useManualLogin and callback.
    /// </summary>
    /// <param name="useManualLogin">If set to <c>true</c> use manual login.</param>
    /// <param name="callback">Callback.</param>
    public void Login(bool useManualLogin, RENRELIALoginCB callback, string testUserKey=null) {
        RENRELIALog.Info (string.Format ("Login automatically. Use manual login? {0}", useManualLogin));

        // The callback is registered to get an int handle. The native side reports back with that
        // handle, which is how the response finds this callback. Every asynchronous method below
        // uses the same pattern.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaAutoLogin (useManualLogin, handle);
    }

    /// <summary>
    /// RENRELIALoginCB contains two parameters.
    /// 
    /// First is result value.
    /// </summary>
    public interface RENRELIALoginCB {
        void OnLogin(RENRELIAResult result, bool isPlayable);
    }

    /// <summary>
    /// Login the specified oauthProviderType and callback.
    /// This function will proceed login with the specific platform.
    /// </summary>
    /// <param name="oauthProviderType">Oauth provider type.</param>
    /// <param name="callback">Callback.</param>
    public void Login(HSPOAuthProviderType oauthProviderType, RENRELIALoginCB callback, string testUserKey=null) {
        RENRELIALog.Info (string.Format("Login with Auth provider [{0}]", oauthProviderType));
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The provider is passed as its int value, so HSPOAuthProviderType numbers must stay as
        // the native side expects them.
        renreliaOauthLogin((int)oauthProviderType, handle);
    }

    public interface RENRELIALogoutCB {
        void OnLogout (RENRELIAResult result);
    }

    /// <summary>
    /// Logout the specified callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Logout(RENRELIALogoutCB callback) {
        RENRELIALog.Info ("Logout");

        // A callback is registered and the native call made only when logged in. Otherwise the
        // callback is never called, so callers must not wait on it.
        if(IsLoggedIn) {
            int handle = RENRELIACallbackHandler.RegisterCallback(callback);
            renreliaLogout (handle);
        } else {
            RENRELIALog.Warn ("You are not logged in.");
        }
    }

    /// <summary>
    /// Request mapping the current member no to drametor account.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void RequestMappingToAccount(RENRELIARequestMappingToAccountCB callback) {
        RENRELIALog.Info ("Mapping to account");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaMappingToAccount (handle);
    }

    /// <summary>
    /// Request mapping the current member no to the specific type platform.
    /// </summary>
    /// <param name="mappingType">Mapping type.</param>
    /// <param name="callback">Callback.</param>
    public void RequestMappingToAccount(RENRELIAMappingType mappingType, RENRELIARequestMappingToAccountCB callback) {
        RENRELIALog.Info (string.Format("Mapping to account by type. Type : {0}", mappingType));
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // The mapping type is passed by its RENRELIAMappingType number, not by its RENRELIALoginType or
        // HSPOAuthProviderType number.
        renreliaMappingToAccountByType ((int)mappingType, handle);
    }

    /// <summary>
    /// Request mapping the current member no to the specific type platform.
    /// </summary>
    /// <param name="mappingType">Mapping type.</param>
    /// <param name="overwrite">If overwrite is required or not</param>
    /// <param name="callback">Callback.</param>
    public void RequestMappingToAccount(RENRELIAMappingType mappingType, bool overwrite, RENRELIAReMappingAndMemberNoCB callback) {
        RENRELIALog.Info (string.Format("Mapping to account by type. Type : {0}, Is overwrite? {1}", mappingType, overwrite));
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        // This variant takes a different callback type, which also receives a previous member
        // number.
        renreliaMappingToAccountByTypeOverwrite ((int)mappingType, overwrite, handle);
    }

    public interface RENRELIARequestMappingToAccountCB {
        void OnIdpIDMap(RENRELIAResult result);
    }

    public interface RENRELIAReMappingAndMemberNoCB {
        void OnIdpIDMap(RENRELIAResult result, long prevMemberNo);
    }

    /// <summary>
    /// State of RENRELIA
    /// </summary>
    public enum RENRELIAState {
        /// <summary>
        /// The native side sends these as ints 0 to 3 in declaration order, so the order must not
        /// change.
        /// </summary>
        RENRELIA_STATE_INIT = 0,
        RENRELIA_STATE_ONLINE,
        RENRELIA_STATE_OFFLINE,
        RENRELIA_STATE_UNAVAILABLE
    }

    public interface RENRELIARequestServerUTCCB {
        void OnServerUTCReceive(DateTime serverTime, RENRELIAResult result);
    }

    public interface RENRELIAResetAccountCB {
        void OnAccountReset(RENRELIAResult result);
    }

    public interface RENRELIAWithdrawAccountCB {
        void OnAccountWithdraw(RENRELIAResult result);
    }

    public interface RENRELIASuspendCB {
        void OnSuspend(RENRELIAResult result);
    }

    /// <summary>
    /// Loads the short-term ticket. Does nothing unless logged in.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void LoadShortTermTicket(Action<RENRELIAResult, string> callback) {
        RENRELIALog.Debug ("Load short-term ticket");
        // When not logged in, this returns before registering, so the callback is never called.
        if (!CoreImpl.Instance.IsLoggedIn) {
            RENRELIALog.Warn ("Not logged in.");
            return;
        }
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaLoadShortTermTicket(handle);
    }

    /// <summary>
    /// Request calling suspension.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Suspend(RENRELIASuspendCB callback) {
        RENRELIALog.Debug ("Suspend");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaSuspend(handle);
    }

    /// <summary>
    /// Reset Drametor account completely.
    /// </summary>
    /// <param name="callback">Callback.</param>
    [Obsolete("ResetAccount() is deprecated.")]
    public void ResetAccount(RENRELIAResetAccountCB callback) {
        RENRELIALog.Debug ("Reset account");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaResetAccount(handle);
    }

    /// <summary>
    /// Withdraw the current account.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void WithdrawAccount(RENRELIAWithdrawAccountCB callback) {
        RENRELIALog.Info ("Withdraw account");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaWithdrawAccount(handle);
    }

    /// <summary>
    /// Request server UTC time.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void RequestServerUTC(RENRELIARequestServerUTCCB callback) {
        RENRELIALog.Debug ("Request server UTC");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaServerUtc (handle);
    }

    /// <summary>
    /// Request change guest member no.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void ChangeGuestMemberNo(RENRELIARequestChangeGuestMemberNoCB callback) {
        RENRELIALog.Info ("Change guest member number");
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaChangeGuestMemberNo (handle);
    }

    /// <summary>
    /// Gets the OA uth access token.
    /// </summary>
    /// <returns>The OA uth access token.</returns>
    public string GetOAuthAccessToken() {
        // The token is read synchronously; no callback is involved.
        string accessToken = Util.GetSystemString(renreliaGetOAuthAccessToken ());
        return accessToken;
    }

    public interface RENRELIARequestChangeGuestMemberNoCB {
        void OnChangeGuestMemberNo(RENRELIAResult result);
    }

    /// <summary>
    /// Passing true to Obsolete makes any call a compile error, so this empty body is never
    /// reached.
    /// </summary>
    [Obsolete("RequestChangeGuestMemberNo() is deprecated. use ChangeGuestMemberNo().", true)]
    public void RequestChangeGuestMemberNo(RENRELIARequestChangeGuestMemberNoCB callback) { }

    /// <summary>
    /// State types of login
    /// </summary>
    public enum RENRELIALoginType {
        /// <summary>
        /// The values are explicit, out of order and have gaps. Renumbering any member changes what
        /// GetLoginType reports for it.
        /// </summary>
        UNKNOWN			= 0,
        GUEST				= 1,
        GSQUARE			= 2,
        FACEBOOK			= 3,
        KAKAO				= 4,
        TOAST				= 6,
        LINE				= 11,
        DRAMETOR			= 12,
        GOOGLE				= 8,
        NAVER				= 9,
        PAYCO				= 13,
    }

    /// <summary>
    /// This numbering is separate from the other two enums. For example, FACEBOOK is 2 here, 3 in
    /// RENRELIALoginType and 2 in HSPOAuthProviderType, so never cast between them.
    /// </summary>
    public enum RENRELIAMappingType {
        DRAMETOR			= 0,
        TOAST				= 1,
        FACEBOOK			= 2,
        TWITTER			= 3,
        GOOGLE				= 4,
        NAVER				= 5,
        PAYCO				= 7,
    }

    /// <summary>
    /// These numbers go straight to renreliaOauthLogin and must not be renumbered.
    /// </summary>
    public enum HSPOAuthProviderType {
        FACEBOOK		= 2,
        GOOGLE			= 4,
        DRAMETOR			= 5,
        NAVER			= 6,
        DRAMETOR_EX  	= 10,
        POKETROKET      = 12,
        TOAST			= 13,
        GUEST			= 14,
        DRAMETOR_JP		= 16,
        DRAMETOR_JP_EMAIL = 17,
        LINE			= 20,
        PAYCO         	= 21,
    }

    #region : static member functions

    // Java native interface
    private static bool renreliaInit (int gameNo, string gameId, string gameVersion, string gameObjectName) {
        // Each native call creates and disposes its own RENRELIAAndroidManager for "RenreliaUnityCore"; no
        // wrapper is kept between calls.
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            // The method name, argument order and argument types must match the native static
            // method exactly.
            return cls.CallStatic<bool>("renreliaInit"
                , gameNo
                , gameId
                , gameVersion
                , gameObjectName);
        }
    }

    private static int renreliaGetServiceProperties() {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            return cls.CallStatic<int>("renreliaGetServiceProperties");
        }
    }

    private static int renreliaGetState() {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            return cls.CallStatic<int>("renreliaGetState");
        }
    }

    private static void renreliaAutoLogin (bool manualLogin, int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaAutoLogin"
                , manualLogin
                , handle);
        }
    }

    private static void renreliaOauthLogin (int oauthProviderType, int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaOauthLogin"
                , oauthProviderType
                , handle);
        }
    }

    private static void renreliaLogout (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaLogout", handle);
        }
    }

    private static void renreliaSuspend (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaSuspend", handle);
        }
    }

    private static void renreliaResetAccount (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaResetAccount", handle);
        }
    }

    private static void renreliaWithdrawAccount (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaWithdrawAccount", handle);
        }
    }

    private static void renreliaMappingToAccount (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaMappingToAccount", handle);
        }
    }

    private static void renreliaMappingToAccountByType (int mappingType, int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaMappingToAccountByType"
                , mappingType
                , handle);
        }
    }

    private static void renreliaMappingToAccountByTypeOverwrite (int mappingType, bool overwrite, int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaMappingToAccountByTypeOverwrite"
                , mappingType
                , overwrite
                , handle);
        }
    }

    private static void renreliaServerUtc (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaServerUtc", handle);
        }
    }

    private static void renreliaChangeGuestMemberNo (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaChangeGuestMemberNo", handle);
        }
    }

    private static string renreliaGetOAuthAccessToken () {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            return cls.CallStatic<string>("renreliaGetOAuthAccessToken");
        }
    }

    private static void renreliaLoadShortTermTicket (int handle) {
        using(RENRELIAAndroidManager cls = new RENRELIAAndroidManager("RenreliaUnityCore")) {
            cls.CallStatic("renreliaLoadShortTermTicket", handle);
        }
    }

    #endregion
}
