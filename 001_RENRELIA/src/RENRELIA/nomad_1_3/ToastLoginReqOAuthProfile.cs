/*
 * Serializes the third-party account's idpId and nickname as two UTF-8 strings in a binary record,
 * led by the message ID only when the record is not embedded. GetLength sums the sizes of the
 * fields that Save writes and that Load reads back, all in the same order. The sub-message flag,
 * set by the enclosing request, drops the ID from all three.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The third-party account profile of a Toast device mapping request.
    /// </summary>
    public sealed class ToastLoginReqOAuthProfile : IMessage
    {
		public const int nMsgID = 96532618;

		/// <summary>
		/// The constructor sets it false, so a newly made record includes its ID until its
		/// container sets the flag.
		/// </summary>
		private bool bSubMessageFlag;

		public string idpId;
		public string nickname;

        public ToastLoginReqOAuthProfile()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ToastLoginReqOAuthProfile";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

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

            Serializer.SaveString(stream, idpId, "utf-8");
            Serializer.SaveString(stream, nickname, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// The ID check runs only for a standalone record; an embedded one starts straight
				// at idpId.
				if( msgID != nMsgID )
				{
					throw new XDRException( "ToastLoginReqOAuthProfile.Load() - Invalid message identifier" );
				}
			}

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
