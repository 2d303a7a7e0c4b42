/*
 * Turns a member number, a game number and a requester name into bytes and back, as one field
 * group of a larger message. GetLength, Save and Load walk the same three fields in the same
 * order. The sub-message flag decides whether a four-byte message ID goes first.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// This names who asks for an item delivery. The delivery requests embed it after the request header.
    /// </summary>
    public sealed class DeliveryHeader : IMessage
    {
		public const int nMsgID = 144568858;

		/// <summary>
		/// The constructor leaves this false, so a new object writes and expects its own ID. Once
		/// it is set, the bytes hold only the fields.
		/// </summary>
		private bool bSubMessageFlag;

		public long memberNo;
		public int gameNo;
		public string requester;

        public DeliveryHeader()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "DeliveryHeader";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // This count must follow Save field by field. A buffer sized from the total would be
            // wrong if a field were added to Save only.
            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetIntLength(gameNo);
            DataLength += Serializer.GetStringLength(requester, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                // HostToNetworkOrder makes the ID big-endian, so on a little-endian host the value
                // 1 would go out as bytes 00 00 00 01.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveInt(stream, gameNo);
            Serializer.SaveString(stream, requester, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// A mismatch throws before any field is read, which leaves memberNo, gameNo and
				// requester as they were.
				if( msgID != nMsgID )
				{
					throw new XDRException( "DeliveryHeader.Load() - Invalid message identifier" );
				}
			}

			memberNo = Serializer.LoadLong( stream );
			gameNo = Serializer.LoadInt( stream );
			requester = Serializer.LoadString( stream, "utf-8" );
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
