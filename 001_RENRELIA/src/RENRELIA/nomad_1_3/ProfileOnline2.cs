/*
 * Sizes, writes and reads a profile record with twelve fields: a member number, five UTF-8
 * strings, two ints and four flags. GetLength, Save and Load list the fields in exactly the same
 * sequence. No field names are written here, so a field's position is its only identity. Adding,
 * removing or reordering a field means changing all three methods and every reader of the record.
 */
using System.IO;
using System.Net;
using ByteBuffer = System.IO.MemoryStream;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ProfileOnline2 : IMessage
	{
		public const int nMsgID = 94750634;

		/// <summary>
		/// When true, the leading ID is left out of GetLength, Save and Load alike.
		/// </summary>
		private bool bSubMessageFlag;

		public long memberNo;  //회원번호
		public string nickname;  //닉네임
		/// <summary>
		/// Each expose flag travels next to the value it governs. The class stores and sends both,
		/// and hides nothing itself: age is written even when exposeAge is false.
		/// </summary>
		public string validCode;  //본전 전용
		public int recentlyPlayedGameNo;  //최근 한 게임번호
		public bool exposeOnline;  //접속상태공개여부
		public bool online;  //접속상태 true=접속중 false=대기중
		public bool exposeGender;  //성별공개여부
		public string gender;  //성별
		public bool exposeAge;  //나이공개여부
		public int age;  //나이
		public string todayWord;  //소감
		public string reserved;  //예비

		public ProfileOnline2()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ProfileOnline2";
		}
		public override int GetLength()
		{
			int nLen = 0;
			// Worked case for a standalone record: GetIntLength(id) + GetLongLength + five
			// GetStringLength calls + two GetIntLength + four GetBooleanLength. String sizes
			// depend on their content, so the total varies from profile to profile.
			if (!bSubMessageFlag) {nLen += Translator.Serializer.GetIntLength(nMsgID);}  // nMsgID
			nLen += Translator.Serializer.GetLongLength(this.memberNo);
			nLen += Translator.Serializer.GetStringLength(this.nickname, "utf-8");
			nLen += Translator.Serializer.GetStringLength(this.validCode, "utf-8");
			nLen += Translator.Serializer.GetIntLength(this.recentlyPlayedGameNo);
			nLen += Translator.Serializer.GetBooleanLength(this.exposeOnline);
			nLen += Translator.Serializer.GetBooleanLength(this.online);
			nLen += Translator.Serializer.GetBooleanLength(this.exposeGender);
			nLen += Translator.Serializer.GetStringLength(this.gender, "utf-8");
			nLen += Translator.Serializer.GetBooleanLength(this.exposeAge);
			nLen += Translator.Serializer.GetIntLength(this.age);
			nLen += Translator.Serializer.GetStringLength(this.todayWord, "utf-8");
			nLen += Translator.Serializer.GetStringLength(this.reserved, "utf-8");
			return nLen;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Translator.Serializer.SaveLong(stream, this.memberNo);
			Translator.Serializer.SaveString(stream, this.nickname, "utf-8");
			Translator.Serializer.SaveString(stream, this.validCode, "utf-8");
			Translator.Serializer.SaveInt(stream, this.recentlyPlayedGameNo);
			Translator.Serializer.SaveBoolean(stream, this.exposeOnline);
			Translator.Serializer.SaveBoolean(stream, this.online);
			Translator.Serializer.SaveBoolean(stream, this.exposeGender);
			// gender is written between the exposeGender and exposeAge flags rather than beside
			// age, and Load reads it back from the same slot.
			Translator.Serializer.SaveString(stream, this.gender, "utf-8");
			Translator.Serializer.SaveBoolean(stream, this.exposeAge);
			Translator.Serializer.SaveInt(stream, this.age);
			Translator.Serializer.SaveString(stream, this.todayWord, "utf-8");
			Translator.Serializer.SaveString(stream, this.reserved, "utf-8");
		}
		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != ProfileOnline2.nMsgID) { throw new XDRException("ProfileOnline2.Load() - Invalid message identifier"); }
			}
			// Fields are assigned straight from the stream in Save's order. A short stream throws
			// partway through, and a misaligned one yields shifted values from the point where it
			// diverges.
			this.memberNo = Translator.Serializer.LoadLong(stream);
			this.nickname = Translator.Serializer.LoadString(stream, "utf-8");
			this.validCode = Translator.Serializer.LoadString(stream, "utf-8");
			this.recentlyPlayedGameNo = Translator.Serializer.LoadInt(stream);
			this.exposeOnline = Translator.Serializer.LoadBoolean(stream);
			this.online = Translator.Serializer.LoadBoolean(stream);
			this.exposeGender = Translator.Serializer.LoadBoolean(stream);
			this.gender = Translator.Serializer.LoadString(stream, "utf-8");
			this.exposeAge = Translator.Serializer.LoadBoolean(stream);
			this.age = Translator.Serializer.LoadInt(stream);
			this.todayWord = Translator.Serializer.LoadString(stream, "utf-8");
			this.reserved = Translator.Serializer.LoadString(stream, "utf-8");
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
