/*
 * Carries the result of one delivery call as bytes: a transaction ID, the member, a code and a
 * message. Save and Load mirror each other field by field. GetLength gives the byte count Save
 * will produce for the same flag and field values.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The outcome of one item delivery call. The item answers embed it after their header.
    /// </summary>
    public sealed class ItemDeliveryResult : IMessage
    {
		public const int nMsgID = 46031722;

		/// <summary>
		/// While this is false, the object's bytes open with nMsgID. Setting it true makes the
		/// object write and expect only its four fields.
		/// </summary>
		private bool bSubMessageFlag;

		public long deliveryTxId;
		public long memberNo;
		public int code;
		public string message;

        public ItemDeliveryResult()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ItemDeliveryResult";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // deliveryTxId comes before memberNo. Both are longs, so a mismatch in their order
            // would load without error and give the two values swapped.
            DataLength += Serializer.GetLongLength(deliveryTxId);
            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetIntLength(code);
            DataLength += Serializer.GetStringLength(message, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, deliveryTxId);
            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveInt(stream, code);
            Serializer.SaveString(stream, message, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// Only the ID is checked. The code and message that follow are taken as read, with
				// no range check on code.
				if( msgID != nMsgID )
				{
					throw new XDRException( "ItemDeliveryResult.Load() - Invalid message identifier" );
				}
			}

			deliveryTxId = Serializer.LoadLong( stream );
			memberNo = Serializer.LoadLong( stream );
			code = Serializer.LoadInt( stream );
			message = Serializer.LoadString( stream, "utf-8" );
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
