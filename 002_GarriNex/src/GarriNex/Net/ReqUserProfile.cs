namespace GarriNex.Net
{
	/// <summary>
	/// The user's profile as the session holds it.
	/// </summary>
	public class ReqUserProfile
	{
		public SetUserInfoPayload Create_SetUserInfoPayload()
		{
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			SetUserInfoPayload payload = new SetUserInfoPayload();
			payload.nickname = user.nickname;
			payload.class_type = user.GetCurrentCharacter().class_type;
			payload.level = user.GetCurrentCharacter().GetLevel();
			return payload;
		}
	}
}
