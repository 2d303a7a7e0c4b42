/*
 * Serializes one member's profile with online state to and from a binary stream: an ID unless
 * embedded, then member number, nickname, recently played game number, the two online flags, today
 * word and reserved text. GetLength sums the sizes Serializer reports for each field, Save writes
 * them and Load reads them back, each in the same order. Moving or adding a field in one method
 * without the others shifts every later field on the reading side.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One member's profile with online status. The followee and profile-map answers embed it.
    /// </summary>
    public sealed class ProfileOnline : IMessage
    {
		public const int nMsgID = 13121146;

		/// <summary>
		/// Set by the enclosing message before Save or Load; writer and reader must agree on it,
		/// since it alone decides whether the record opens with a four-byte ID.
		/// </summary>
		private bool bSubMessageFlag;

		public long memberNo;
		public string nickname;
		public int recentlyPlayedGameNo;
		public bool exposeOnline;
		public bool online;
		public string todayWord;
		public string reserved;

        public ProfileOnline()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ProfileOnline";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetStringLength(nickname, "utf-8");
            DataLength += Serializer.GetIntLength(recentlyPlayedGameNo);
            DataLength += Serializer.GetBooleanLength(exposeOnline);
            DataLength += Serializer.GetBooleanLength(online);
            DataLength += Serializer.GetStringLength(todayWord, "utf-8");
            DataLength += Serializer.GetStringLength(reserved, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                // The ID goes out in network byte order; Load converts it back before comparing it
                // with nMsgID.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveString(stream, nickname, "utf-8");
            Serializer.SaveInt(stream, recentlyPlayedGameNo);
            Serializer.SaveBoolean(stream, exposeOnline);
            Serializer.SaveBoolean(stream, online);
            Serializer.SaveString(stream, todayWord, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "ProfileOnline.Load() - Invalid message identifier" );
				}
			}

			memberNo = Serializer.LoadLong( stream );
			nickname = Serializer.LoadString( stream, "utf-8" );
			recentlyPlayedGameNo = Serializer.LoadInt( stream );
			// exposeOnline comes before online; both have the same type and size, so swapping
			// these lines in Save or Load alone would exchange the two flags without any error.
			exposeOnline = Serializer.LoadBoolean( stream );
			online = Serializer.LoadBoolean( stream );
			todayWord = Serializer.LoadString( stream, "utf-8" );
			reserved = Serializer.LoadString( stream, "utf-8" );
		}

		public override void SetSubMessageFlag ( bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
		{
            return bSubMessageFlag;
		}
    }
}
