/*
 * Defines a wire message with a 64-bit transaction ID and two UTF-8 strings, written field by
 * field through Serializer. On its own, its bytes start with its 4-byte big-endian ID; when the
 * sub-message flag is set, as Serializer does for nested messages, the ID is neither written nor
 * checked. GetLength, Save and Load list the fields in the same order, so a change to one must be
 * made to all three.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.lighthouse
{
    public sealed class AnsGetLaunchingInfo : IMessage
    {
		public const int nMsgID = 38484538;

		private bool bSubMessageFlag;

		public long transactionId;
		public string ansInfo;
		public string reserved;

        public AnsGetLaunchingInfo()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsGetLaunchingInfo";
        }

        public override int GetLength()
        {
            // Example: on its own with both strings null, 4 + 8 + 4 + 4 = 20; an ansInfo of "ok"
            // adds 2.
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(transactionId);
            DataLength += Serializer.GetStringLength(ansInfo, "utf-8");
            DataLength += Serializer.GetStringLength(reserved, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, transactionId);
            Serializer.SaveString(stream, ansInfo, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// The ID is consumed before the check, so the stream has already advanced four
				// bytes when XDRException is thrown.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "AnsGetLaunchingInfo.Load() - Invalid message identifier" );
				}
			}

			transactionId = Serializer.LoadLong( stream );
			// An empty string that Save wrote comes back as null.
			ansInfo = Serializer.LoadString( stream, "utf-8" );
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
