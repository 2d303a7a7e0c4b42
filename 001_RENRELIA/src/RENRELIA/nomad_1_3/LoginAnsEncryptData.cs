/*
 * Serializes an auto-login ticket number together with a key string. GetLength counts, Save writes
 * and Load reads the long first and the string second. The message ID goes in front only when the
 * sub-message flag is false.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The ticket and key a login answer returns for the next automatic login.
    /// </summary>
    public sealed class LoginAnsEncryptData : IMessage
    {
		public const int nMsgID = 173835946;

		/// <summary>
		/// This must be the same on the writing and the reading side, because the bytes carry no
		/// sign of whether an ID was written.
		/// </summary>
		private bool bSubMessageFlag;

		public long autoLoginTicketID;
		public string encryptKey;

        public LoginAnsEncryptData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "LoginAnsEncryptData";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // The long is counted before the string, matching Save. The string's size comes from
            // Serializer using utf-8.
            DataLength += Serializer.GetLongLength(autoLoginTicketID);
            DataLength += Serializer.GetStringLength(encryptKey, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, autoLoginTicketID);
            Serializer.SaveString(stream, encryptKey, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					// This is thrown before the ticket or key is read, so a failed Load leaves
					// both fields unchanged.
					throw new XDRException( "LoginAnsEncryptData.Load() - Invalid message identifier" );
				}
			}

			autoLoginTicketID = Serializer.LoadLong( stream );
			encryptKey = Serializer.LoadString( stream, "utf-8" );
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
