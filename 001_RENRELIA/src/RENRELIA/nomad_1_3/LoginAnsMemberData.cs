/*
 * Converts a member number, an idpId string and a nickname to bytes and back. The three methods
 * share one field order: the long, then two utf-8 strings. An optional four-byte ID prefix is
 * included depending on the sub-message flag.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The signed-in member as a login answer returns it.
    /// </summary>
    public sealed class LoginAnsMemberData : IMessage
    {
		public const int nMsgID = 230239162;

		/// <summary>
		/// False makes the bytes start with the object's own ID. True drops the ID, so Load assumes
		/// the stream is already positioned at memberNo.
		/// </summary>
		private bool bSubMessageFlag;

		public long memberNo;
		public string idpId;
		public string nickname;

        public LoginAnsMemberData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "LoginAnsMemberData";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(memberNo);
            // idpId and nickname are two utf-8 strings in a row. Their order in Save and Load must
            // match, or each one loads into the other's field.
            DataLength += Serializer.GetStringLength(idpId, "utf-8");
            DataLength += Serializer.GetStringLength(nickname, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveString(stream, idpId, "utf-8");
            Serializer.SaveString(stream, nickname, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// The four bytes are swapped back from network order before the comparison, so an
				// ID written by Save on any host reads back equal.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "LoginAnsMemberData.Load() - Invalid message identifier" );
				}
			}

			memberNo = Serializer.LoadLong( stream );
			idpId = Serializer.LoadString( stream, "utf-8" );
			nickname = Serializer.LoadString( stream, "utf-8" );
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
