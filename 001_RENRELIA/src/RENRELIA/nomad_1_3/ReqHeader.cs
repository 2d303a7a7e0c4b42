/*
 * Serializes the header shared by requests: a transaction ID as a long and a reserved string, with
 * the message ID in front only when the header is sent on its own. Length, write and read all
 * follow that order. The sub-message flag, which an embedding request sets, removes the ID from
 * all three at once.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// This is the common request prefix. Requests embed it without its ID, right after their own ID.
    /// </summary>
    public sealed class ReqHeader : IMessage
    {
		public const int nMsgID = 173032618;

		private bool bSubMessageFlag;

		/// <summary>
		/// transactionId is the first payload field, so it directly follows the ID, or opens the
		/// record when the header is embedded.
		/// </summary>
		public long transactionId;
		public string reserved;

        public ReqHeader()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqHeader";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(transactionId);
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
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// An ID other than nMsgID means the stream is not at a ReqHeader, and the read
				// stops here with an XDRException.
				if( msgID != nMsgID )
				{
					throw new XDRException( "ReqHeader.Load() - Invalid message identifier" );
				}
			}

			transactionId = Serializer.LoadLong( stream );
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
