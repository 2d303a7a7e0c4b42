/*
 * Writes and reads the service domain, game number, machine ID and udid as one block of bytes.
 * Save and Load use the order string, int, string, string. GetLength sums the same fields, so the
 * caller can know the size before writing. The leading message ID is included only when the
 * sub-message flag is false.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The device and game fields every login request carries after its header.
    /// </summary>
    public sealed class LoginReqCommonData : IMessage
    {
		public const int nMsgID = 214787098;

		/// <summary>
		/// The constructor leaves this false. A caller that sets it true must call
		/// SetSubMessageFlag before GetLength, Save or Load, because all three read it.
		/// </summary>
		private bool bSubMessageFlag;

		public string serviceDomain;
		public int gameNo;
		public string machineID;
		public string udid;

        public LoginReqCommonData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "LoginReqCommonData";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetStringLength(serviceDomain, "utf-8");
            // gameNo sits between two strings, so a missing or extra field before it shifts every
            // later read.
            DataLength += Serializer.GetIntLength(gameNo);
            DataLength += Serializer.GetStringLength(machineID, "utf-8");
            DataLength += Serializer.GetStringLength(udid, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveString(stream, serviceDomain, "utf-8");
            Serializer.SaveInt(stream, gameNo);
            Serializer.SaveString(stream, machineID, "utf-8");
            Serializer.SaveString(stream, udid, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					// The message names this class, so this failure can be told apart from other
					// objects that throw XDRException.
					throw new XDRException( "LoginReqCommonData.Load() - Invalid message identifier" );
				}
			}

			serviceDomain = Serializer.LoadString( stream, "utf-8" );
			gameNo = Serializer.LoadInt( stream );
			machineID = Serializer.LoadString( stream, "utf-8" );
			udid = Serializer.LoadString( stream, "utf-8" );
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
