/*
 * Converts one member's number and five text fields to bytes and back. Save writes them in
 * declaration order, and Load reads them back in that same order. GetLength adds up the size of
 * each field, so a caller can size a buffer before calling Save. Nothing but the order ties a run
 * of bytes back to its field, so all three methods must change together.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One member's profile with the personal fields. The extended profile answer embeds it in a map.
    /// </summary>
    public sealed class ExtendedProfile : IMessage
    {
		public const int nMsgID = 92639674;

		/// <summary>
		/// When this is set true, the leading ID is dropped, and the reader must be flagged the
		/// same way. Otherwise Load takes the first four bytes of memberNo as an ID and throws,
		/// unless those bytes happen to equal nMsgID.
		/// </summary>
		private bool bSubMessageFlag;

		public long memberNo;
		public string nickname;
		public string gender;
		public string birthDate;
		public string todayWord;
		public string reserved;

        public ExtendedProfile()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ExtendedProfile";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // Each string is counted with the same utf-8 encoding that Save uses, because the byte
            // length of non-ASCII text depends on the encoding.
            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetStringLength(nickname, "utf-8");
            DataLength += Serializer.GetStringLength(gender, "utf-8");
            DataLength += Serializer.GetStringLength(birthDate, "utf-8");
            DataLength += Serializer.GetStringLength(todayWord, "utf-8");
            DataLength += Serializer.GetStringLength(reserved, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveString(stream, nickname, "utf-8");
            Serializer.SaveString(stream, gender, "utf-8");
            Serializer.SaveString(stream, birthDate, "utf-8");
            Serializer.SaveString(stream, todayWord, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// The ID is read as big-endian and turned back to host order before it is compared
				// with nMsgID.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "ExtendedProfile.Load() - Invalid message identifier" );
				}
			}

			memberNo = Serializer.LoadLong( stream );
			nickname = Serializer.LoadString( stream, "utf-8" );
			gender = Serializer.LoadString( stream, "utf-8" );
			birthDate = Serializer.LoadString( stream, "utf-8" );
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
