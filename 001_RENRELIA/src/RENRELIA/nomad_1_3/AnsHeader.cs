/*
 * Defines a reply header made of a 64-bit transaction ID, a 32-bit status and a UTF-8 reserved
 * string, all big-endian. The AnsSetOnline messages embed it through Serializer, which sets the
 * sub-message flag so the header writes and expects no ID of its own. On its own it begins with
 * its ID, and Load throws XDRException if a different ID is read. The field order in GetLength,
 * Save and Load must stay identical.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsHeader : IMessage
    {
		public const int nMsgID = 238343722;

		private bool bSubMessageFlag;

		public long transactionId;
		public int status;
		public string reserved;

        public AnsHeader()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsHeader";
        }

        public override int GetLength()
        {
            // Example with reserved null: 4 + 8 + 4 + 4 = 20 bytes on its own, 16 when nested.
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(transactionId);
            DataLength += Serializer.GetIntLength(status);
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
            Serializer.SaveInt(stream, status);
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// With the flag set this block is skipped, so a nested header starts directly at
				// transactionId.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "AnsHeader.Load() - Invalid message identifier" );
				}
			}

			transactionId = Serializer.LoadLong( stream );
			status = Serializer.LoadInt( stream );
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
