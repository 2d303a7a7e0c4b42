namespace A
{
	/// <summary>
	/// Friends' guardians (the ones a friend lends for a battle or an expedition).
	/// </summary>
	public sealed class FriendGuardians
	{
		/// <summary>
		/// A friend's guardian: the friend (account id and type) and the guardian, a friend's Guardian.
		/// </summary>
		public sealed class FriendGuardian
		{
			public string account_id;
			public string account_type;
			readonly Guardian guardian = new Guardian();

			public FriendGuardian()
			{
				this.guardian.isFriend = true;
			}

			public FriendGuardian(string account_id, string account_type, TelteLor.MiniJSON.JsonDic guardian)
				: this()
			{
				this.account_id = account_id;
				this.account_type = account_type;
				this.guardian.Parse(guardian);
			}

			public FriendGuardian(FriendGuardian other)
				: this()
			{
				this.account_id = other.account_id;
				this.account_type = other.account_type;
				this.guardian.guardian_uid = other.guardian.guardian_uid;
				this.guardian.SetRefLevelEnchant(other.guardian.ref_id, other.guardian.level, other.guardian.enchant);
			}

			public string GetAccountId()
			{
				return this.account_id;
			}

			public string GetAccountType()
			{
				return this.account_type;
			}

			/// <summary>
			/// The friend's account id and type, as the server keys the friend.
			/// </summary>
			public string GetSvrRefID()
			{
				return this.account_id;
			}

			public string GetSvrTableID()
			{
				return this.account_type;
			}

			/// <summary>
			/// The friend's key, "id:type", as the friends' characters are kept (IngameFriendStore).
			/// </summary>
			public string indigenous_character_id
			{
				get { return string.Format("{0}:{1}", this.account_id, this.account_type); }
			}

			public void SetRefLevelEnchant(int ref_id, int level, int enchant)
			{
				this.guardian.SetRefLevelEnchant(ref_id, level, enchant);
			}

			public long GetGuardianUid()
			{
				return this.guardian.GetGuardianUid();
			}

			public int GetClass()
			{
				return this.guardian.GetClass();
			}

			public int GetRecordGrade()
			{
				return this.guardian.GetRecordGrade();
			}

			public int GetTableId()
			{
				return this.guardian.GetTableId();
			}

			public int GetCurrentLevel()
			{
				return this.guardian.GetCurrentLevel();
			}

			public static implicit operator Guardian(FriendGuardian g)
			{
				return g.guardian;
			}
		}
	}
}
