using System.Collections;
using UnityEngine;

namespace GarriNex.SNS
{
	/// <summary>
	/// The signed-in platform member's own profile, loaded after the platform login; not valid
	/// before it.
	/// </summary>
	public static class SNSLocalUser
	{
		static RENRELIAMyProfile my_profile;
		static SNSFriend local_user;

		/// <summary>
		/// Loads the member's profile from the platform and waits for its answer.
		/// </summary>
		public static IEnumerator Load()
		{
			MyProfileLoader loader = new MyProfileLoader();
			RENRELIAMyProfile.LoadMyProfile(loader);
			while (!loader.answered)
			{
				yield return null;
			}
		}

		sealed class MyProfileLoader : RENRELIAMyProfile.RENRELIALoadMyProfileCB
		{
			public bool answered;

			public void OnMyProfileLoad(RENRELIAMyProfile myProfile, RENRELIAResult result)
			{
				answered = true;
				if (!result.IsSuccess())
				{
					Debug.LogError("my profile : " + result);
					return;
				}
				my_profile = myProfile;
				local_user = new SNSFriend(myProfile);
			}
		}

		public static bool IsValid()
		{
			return my_profile != null && my_profile.IsValid();
		}

		public static string GetNickname()
		{
			return local_user.GetNickname();
		}

		public static string GetProfileImageUrl()
		{
			return local_user.GetProfileImageUrl();
		}

		public static string GetProfileImageFilePath()
		{
			return local_user.GetProfileImageFilePath();
		}
	}
}
