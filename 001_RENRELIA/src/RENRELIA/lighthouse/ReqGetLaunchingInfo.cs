/*
 * Defines the request message with the same layout as AnsGetLaunchingInfo: a 64-bit transaction
 * ID, then reqInfo and reserved as length-prefixed UTF-8 strings. An ID prefix comes first unless
 * the sub-message flag is set. Save, GetLength and Load walk the fields in one shared order, and
 * Load rejects any other ID with XDRException. Because both messages share the layout, only the ID
 * prefix tells the two apart on the wire.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.lighthouse
{
    public sealed class ReqGetLaunchingInfo : IMessage
    {
		public const int nMsgID = 77296762;

		private bool bSubMessageFlag;

		public long transactionId;
		public string reqInfo;
		public string reserved;

        public ReqGetLaunchingInfo()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetLaunchingInfo";
        }

        public override int GetLength()
        {
            // Example: on its own with reqInfo "abc" and reserved null, 4 + 8 + (4 + 3) + 4 = 23.
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(transactionId);
            DataLength += Serializer.GetStringLength(reqInfo, "utf-8");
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
            Serializer.SaveString(stream, reqInfo, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// Reading the ID moves the stream forward even if the check then throws.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "ReqGetLaunchingInfo.Load() - Invalid message identifier" );
				}
			}

			transactionId = Serializer.LoadLong( stream );
			// Strings written empty or null both load as null.
			reqInfo = Serializer.LoadString( stream, "utf-8" );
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
