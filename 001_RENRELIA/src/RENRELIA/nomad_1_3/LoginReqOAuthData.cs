/*
 * Serializes an idpId and an access token, both utf-8 strings, with an optional four-byte message
 * ID in front. Save and Load must keep idpId first. Because both fields are strings, a swap would
 * not fail but would put the token where the idpId belongs.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The third-party account credentials of an OAuth login or mapping request.
    /// </summary>
    public sealed class LoginReqOAuthData : IMessage
    {
		public const int nMsgID = 213826170;

		/// <summary>
		/// This must be set before GetLength as well as before Save. Otherwise the counted size
		/// differs from the written one by the ID's bytes.
		/// </summary>
		private bool bSubMessageFlag;

		public string idpId;
		public string accessToken;

        public LoginReqOAuthData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "LoginReqOAuthData";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetStringLength(idpId, "utf-8");
            DataLength += Serializer.GetStringLength(accessToken, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                // Network byte order keeps the ID the same on the wire, whatever the host's byte
                // order.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveString(stream, idpId, "utf-8");
            Serializer.SaveString(stream, accessToken, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					// Load checks only the ID; the two strings after it are taken as read.
					throw new XDRException( "LoginReqOAuthData.Load() - Invalid message identifier" );
				}
			}

			idpId = Serializer.LoadString( stream, "utf-8" );
			accessToken = Serializer.LoadString( stream, "utf-8" );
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
