/*
 * Represents the profile object delivered by LoadMyProfile and sends edits to it, such as
 * nickname, today words, birth date, gender and profile image, to the Java class
 * "RenreliaUnityMyProfile". The profile number goes to the base RENRELIAProfile and is also kept
 * here; each instance creates one RENRELIAAndroidManager in its constructor that its instance
 * wrappers reuse, while the static LoadMyProfile builds and disposes its own. Requests register a
 * callback with RENRELIACallbackHandler and pass the returned handle to the plugin, so replies
 * come back through the callback interfaces declared here. LoadMyProfileImage instead downloads
 * the image with Unity's WWW inside a coroutine and calls an Action.
 */
using UnityEngine;
using System.Collections;
using EVDANO.Renrelia;
using System;

public class RENRELIAMyProfile : RENRELIAProfile
{
    public interface RENRELIALoadMyProfileCB
    {
        void OnMyProfileLoad(RENRELIAMyProfile myProfile, RENRELIAResult result);
    }

    /// <summary>
    /// Implementations must provide all fourteen methods, since the interface has no default
    /// bodies.
    /// </summary>
    public interface RENRELIAChangeMyProfileListener
    {
        void OnMyProfileAllPropertiesChange();
        void OnMyProfileNicknameChange(string nickname);
        void OnMyProfileTodayWordsChange(string todayWords);
        void OnMyProfileImageChange();
        void OnMyProfilePhoneNoChange(string phoneNo);
        void OnMyProfileBirthDateChange(int age);
        void OnMyProfileGenderChange(RENRELIADetailedProfile.RENRELIAGender gender);
        void OnMyProfileIdpIDChange();
        void OnMyProfileGameUserDataChange(string gameUserData);
        void OnMyProfileExposeOnlineChange(bool expose);
        void OnMyProfileExposeAgeChange(bool expose);
        void OnMyProfileExposeGenderChange(bool expose);
        void OnMyProfileExposeIdpIDChange();
        void OnMyProfileUseAddressBookChange(bool use);
    }

    public interface RENRELIAReportNicknameCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAReportTodayWordsCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAUploadProfileImageCB
    {
        void OnUpload(RENRELIAResult result);
    }

    public interface RENRELIARequestCertificationNoCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIADeleteProfileImageCB
    {
        void OnDelete(RENRELIAResult result);
    }

    public interface RENRELIAReportPhoneNoCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAReportBirthDateCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAReportGenderCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAReportIdpIDCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAReportGameUserDataCB
    {
        void OnReport(RENRELIAResult result);
    }

    public interface RENRELIAConfirmToExposeOnlineCB
    {
        void OnConfirm(RENRELIAResult result);
    }

    public interface RENRELIAConfirmToExposeAgeCB
    {
        void OnConfirm(RENRELIAResult result);
    }

    public interface RENRELIAConfirmToExposeGenderCB
    {
        void OnConfirm(RENRELIAResult result);
    }

    public interface RENRELIAConfirmToExposeIdpIDCB
    {
        void OnConfirm(RENRELIAResult result);
    }

    public interface RENRELIAConfirmToUseAddressbookCB
    {
        void OnConfirm(RENRELIAResult result);
    }

    /// <summary>
    /// The same number is passed to the base constructor; it is kept here for the plugin calls this
    /// class makes.
    /// </summary>
    int myProfileNum;
    /// <summary>
    /// Shared by all instance wrappers for the life of the object; the static LoadMyProfile cannot
    /// use it and makes its own.
    /// </summary>
    RENRELIAAndroidManager androidClass;

    public RENRELIAMyProfile(int myProfileNum) : base(myProfileNum)
    {
        this.myProfileNum = myProfileNum;
        androidClass = new RENRELIAAndroidManager("RenreliaUnityMyProfile");
    }

    /// <summary>
    /// Static because no profile object exists before loading; the new RENRELIAMyProfile arrives in
    /// OnMyProfileLoad together with the result.
    /// </summary>
    public static void LoadMyProfile(RENRELIALoadMyProfileCB callback)
    {
        RENRELIALog.Debug("Load my profile");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaLoadMyProfile(handle);
    }

    public void ReportNickname(string nickname, RENRELIAReportNicknameCB callback)
    {
        RENRELIALog.Debug("Report nickname");

        // The callback is registered before the plugin call because only its integer handle
        // crosses to the Java side.
        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaReportNickname(myProfileNum, nickname, handle);
    }

    public void ReportTodayWords(string todayWords, RENRELIAReportTodayWordsCB callback)
    {
        RENRELIALog.Debug("Report today words");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaReportTodayWords(myProfileNum, todayWords, handle);
    }

    /// <summary>
    /// year, month and day are not checked here; a month of 13, for example, is still forwarded.
    /// </summary>
    public void ReportBirthDate(int year, int month, int day, RENRELIAReportBirthDateCB callback)
    {
        RENRELIALog.Debug("Report birth date");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaReportMyBirthDate(myProfileNum, year, month, day, handle);
    }

    public void ReportGender(RENRELIADetailedProfile.RENRELIAGender gender, RENRELIAReportGenderCB callback)
    {
        RENRELIALog.Debug("Report gender");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        // The enum is sent as its underlying integer, so the plugin has to use the same numbering
        // as RENRELIADetailedProfile.RENRELIAGender.
        renreliaReportMyGender(myProfileNum, (int)gender, handle);
    }

    /// <summary>
    /// Takes no image argument: the plugin call receives only the profile number and the handle.
    /// </summary>
    public void UploadProfileImage(RENRELIAUploadProfileImageCB callback)
    {
        RENRELIALog.Debug("Upload profile image");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaUploadMyProfileImage(myProfileNum, handle);
    }

    public void DeleteProfileImage(RENRELIADeleteProfileImageCB callback)
    {
        RENRELIALog.Debug("Delete profile image");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaDeleteMyProfileImage(myProfileNum, handle);
    }
    
	/// <summary>
	/// Returns at once; the callback runs later from a coroutine on Unity's main thread, after the
	/// download has ended.
	/// </summary>
	public void LoadMyProfileImage(Action<RENRELIAResult, Texture2D> callback)
	{
		RENRELIALog.Debug("Load my profile image");

		// The coroutine belongs to RENRELIAUnityPluginController.Instance, so that object must
		// exist; if its GameObject is deactivated or destroyed first, the coroutine stops and the
		// callback never runs.
		Coroutine cor = RENRELIAUnityPluginController.Instance.StartCoroutine(RequestProfileImage(callback));
	}

    IEnumerator RequestProfileImage(Action<RENRELIAResult, Texture2D> callback)
    {
        // The URL comes from the base class's GetProfileImageURL, called with false.
        WWW www = new WWW(GetProfileImageURL(false));

        // Yielding the WWW resumes this coroutine only once the request has finished, successfully
        // or not.
        yield return www;

        RENRELIAResult result = null;

        // Success needs both isDone and an empty error; the success result then carries an empty
        // string, codes 0 and 0, and a null description.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            result = new RENRELIAResult(string.Empty, 0, 0, null);
        }
        else
        {
            // On failure the WWW error text becomes the first argument and both codes are -1.
            result = new RENRELIAResult(www.error, -1, -1, "Failed to response profile image");
        }

        callback(result, www.texture);
    }

	/// <summary>
	/// The methods marked Obsolete below still run the same register-then-call pattern; the
	/// attribute only marks them.
	/// </summary>
	[Obsolete("ConfirmToExposeOnline is deprecated.")]
    public void ConfirmToExposeOnline(bool confirm, RENRELIAConfirmToExposeOnlineCB callback)
    {
        RENRELIALog.Debug("Confirm to expose online");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaConfirmToExposeOnline(myProfileNum, confirm, handle);
    }

	[Obsolete("ConfirmToExposeAge is deprecated.")]
    public void ConfirmToExposeAge(bool confirm, RENRELIAConfirmToExposeAgeCB callback)
    {
        RENRELIALog.Debug("Confirm to expose age");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaConfirmToExposeAge(myProfileNum, confirm, handle);
    }

	[Obsolete("ConfirmToExposeGender is deprecated.")]
    public void ConfirmToExposeGender(bool confirm, RENRELIAConfirmToExposeGenderCB callback)
    {
        RENRELIALog.Debug("Confirm to expose gender");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaConfirmToExposeGender(myProfileNum, confirm, handle);
    }

	[Obsolete("ConfirmToUseAddressbook is deprecated.")]
    public void ConfirmToUseAddressbook(bool confirm, RENRELIAConfirmToUseAddressbookCB callback)
    {
        RENRELIALog.Debug("Confirm to use addressbook");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaConfirmToUseAddressbook(myProfileNum, confirm, handle);
    }

	[Obsolete("AddMyProfileChangeListener is deprecated.")]
    public static void AddMyProfileChangeListener(RENRELIAChangeMyProfileListener listener)
    {
        // This class has no removal method, so a listener added here stays referenced by the
        // static set.
        RENRELIAEventListener.sChangeMyProfileListenerSet.Add(listener);
    }

	[Obsolete("UseAddressBook is deprecated.")]
    public bool UseAddressBook()
    {
        // Synchronous: returns the plugin's value directly through the shared manager.
        return renreliaUseMyAddressBook(myProfileNum);
    }

	/// <summary>
	/// Takes the phone number as a string, while ReportPhoneNo takes only an int certification
	/// number and no phone number.
	/// </summary>
	[Obsolete("RequestCertificationNo is deprecated.")]
    public void RequestCertificationNo(string phoneNo, RENRELIARequestCertificationNoCB callback)
    {
        RENRELIALog.Debug("Report certification no");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaLoadMyCertificationNo(myProfileNum, phoneNo, handle);
    }

	[Obsolete("ReportPhoneNo is deprecated.")]
    public void ReportPhoneNo(int certificationNo, RENRELIAReportPhoneNoCB callback)
    {
        RENRELIALog.Debug("Report phone no");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaReportMyPhoneNo(myProfileNum, certificationNo, handle);
    }
    
	[Obsolete("GetDrametorID is deprecated.")]
    public string GetDrametorID()
    {
        // Both string getters pass the plugin's string through Util.GetSystemString.
        return Util.GetSystemString(renreliaGetMyDrametorId(myProfileNum));
    }

	[Obsolete("GetPhoneNo is deprecated.")]
    public string GetPhoneNo()
    {
        return Util.GetSystemString(renreliaGetMyPhoneNo(myProfileNum));
    }

	[Obsolete("ReportGameUserData is deprecated.")]
    public void ReportGameUserData(string gameUserData, RENRELIAReportGameUserDataCB callback)
    {
        RENRELIALog.Debug("Report game user data");

        int handle = RENRELIACallbackHandler.RegisterCallback(callback);

        renreliaReportGameUserData(myProfileNum, gameUserData, handle);
    }

    /// <summary>
    /// These three private getters call the shared androidClass synchronously and return its value.
    /// </summary>
    private string renreliaGetMyDrametorId(int myProfileNum)
    {
        return androidClass.CallStatic<string> ("renreliaGetMyDrametorId", myProfileNum);
    }

    private bool renreliaUseMyAddressBook(int myProfileNum)
    {
        return androidClass.CallStatic<bool> ("renreliaUseMyAddressBook", myProfileNum);
    }

    private string renreliaGetMyPhoneNo(int myProfileNum)
    {
        return androidClass.CallStatic<string> ("renreliaGetMyPhoneNo", myProfileNum);
    }

    /// <summary>
    /// Static, so it builds its own manager for "RenreliaUnityMyProfile" and disposes it when the
    /// using block ends.
    /// </summary>
    private static void renreliaLoadMyProfile(int handle)
    {   
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityMyProfile"))
        {
            androidClass.CallStatic ("renreliaLoadMyProfile", handle);
        }
    }

    /// <summary>
    /// The instance wrappers below send named static calls through the shared androidClass without
    /// disposing it, passing their arguments in order with the handle last.
    /// </summary>
    private void renreliaReportNickname(int myProfileNum, string nickname, int handle)
    {   
        androidClass.CallStatic ("renreliaReportNickname", myProfileNum, nickname, handle);
    }

    private void renreliaReportTodayWords(int myProfileNum, string todayWords, int handle)
    {   
        androidClass.CallStatic ("renreliaReportTodayWords", myProfileNum, todayWords, handle);
    }

    private void renreliaUploadMyProfileImage(int myProfileNum, int handle)
    {   
        androidClass.CallStatic ("renreliaUploadMyProfileImage", myProfileNum, handle);
    }

    private void renreliaDeleteMyProfileImage(int myProfileNum, int handle)
    {   
        androidClass.CallStatic ("renreliaDeleteMyProfileImage", myProfileNum, handle);
    }

    private void renreliaLoadMyCertificationNo(int myProfileNum, string phoneNo, int handle)
    {   
        androidClass.CallStatic ("renreliaLoadMyCertificationNo", myProfileNum, phoneNo, handle);
    }

    private void renreliaReportMyPhoneNo(int myProfileNum, int certificationNo, int handle)
    {   
        androidClass.CallStatic ("renreliaReportMyPhoneNo", myProfileNum, certificationNo, handle);
    }

    /// <summary>
    /// The birth date goes as three separate integers, not as a date value.
    /// </summary>
    private void renreliaReportMyBirthDate(int myProfileNum, int year, int month, int day, int handle)
    {   
        androidClass.CallStatic ("renreliaReportMyBirthDate", myProfileNum, year, month, day, handle);
    }

    private void renreliaReportMyGender(int myProfileNum, int gender, int handle)
    {   
        androidClass.CallStatic ("renreliaReportMyGender", myProfileNum, gender, handle);
    }

    private void renreliaReportGameUserData(int myProfileNum, string gameUserData, int handle)
    {   
        androidClass.CallStatic ("renreliaReportGameUserData", myProfileNum, gameUserData, handle);
    }

    private void renreliaConfirmToExposeOnline(int myProfileNum, bool confirm, int handle)
    {   
        androidClass.CallStatic ("renreliaConfirmToExposeOnline", confirm, handle);
    }

    private void renreliaConfirmToExposeAge(int myProfileNum, bool confirm, int handle)
    {   
        androidClass.CallStatic ("renreliaConfirmToExposeAge",  myProfileNum,  confirm, handle);
    }

    private void renreliaConfirmToExposeGender(int myProfileNum, bool confirm, int handle)
    {   
        androidClass.CallStatic ("renreliaConfirmToExposeGender",  myProfileNum, confirm, handle);
    }

    private void renreliaConfirmToUseAddressbook(int myProfileNum, bool confirm, int handle)
    {   
        androidClass.CallStatic ("renreliaConfirmToUseAddressbook", myProfileNum, confirm, handle);
    }
}
