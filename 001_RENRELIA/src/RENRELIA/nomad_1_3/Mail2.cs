/*
 * Converts one mail with a title and an expiry date to bytes and back. After the three longs it
 * goes straight to contentType and then six utf-8 strings, so it has no admin flags and a longer
 * run of strings than Mail. GetLength, Save and Load keep this order. The sub-message flag decides
 * whether nMsgID is written and checked in front.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One game mail with a title and an expiry date. Only the sixth received-mails answer embeds it.
    /// </summary>
    public sealed class Mail2 : IMessage
    {
		public const int nMsgID = 69722234;

		/// <summary>
		/// This starts false. Set it before any of GetLength, Save or Load so all three agree on
		/// whether the ID is present.
		/// </summary>
		private bool bSubMessageFlag;

		public long mailNo;
		public long senderMemberNo;
		public long receiverMemberNo;
		public int contentType;
		public string title;
		public string content;
		public string sentDate;
		public string receivedDate;
		public string expireDate;
		public string reserved;

        public Mail2()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "Mail2";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetLongLength(mailNo);
            DataLength += Serializer.GetLongLength(senderMemberNo);
            DataLength += Serializer.GetLongLength(receiverMemberNo);
            DataLength += Serializer.GetIntLength(contentType);
            // title comes right after contentType and before content. With six strings in a row,
            // one string added or moved in only one method would shift every later one without
            // raising an error.
            DataLength += Serializer.GetStringLength(title, "utf-8");
            DataLength += Serializer.GetStringLength(content, "utf-8");
            DataLength += Serializer.GetStringLength(sentDate, "utf-8");
            DataLength += Serializer.GetStringLength(receivedDate, "utf-8");
            DataLength += Serializer.GetStringLength(expireDate, "utf-8");
            DataLength += Serializer.GetStringLength(reserved, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, mailNo);
            Serializer.SaveLong(stream, senderMemberNo);
            Serializer.SaveLong(stream, receiverMemberNo);
            Serializer.SaveInt(stream, contentType);
            Serializer.SaveString(stream, title, "utf-8");
            Serializer.SaveString(stream, content, "utf-8");
            Serializer.SaveString(stream, sentDate, "utf-8");
            Serializer.SaveString(stream, receivedDate, "utf-8");
            // expireDate is written after receivedDate and before reserved, and Load reads it at
            // that same spot.
            Serializer.SaveString(stream, expireDate, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// A Mail written standalone fails this check because its ID differs, so the two
				// mail types cannot be silently mixed up while the ID is present.
				if( msgID != nMsgID )
				{
					throw new XDRException( "Mail2.Load() - Invalid message identifier" );
				}
			}

			mailNo = Serializer.LoadLong( stream );
			senderMemberNo = Serializer.LoadLong( stream );
			receiverMemberNo = Serializer.LoadLong( stream );
			contentType = Serializer.LoadInt( stream );
			title = Serializer.LoadString( stream, "utf-8" );
			content = Serializer.LoadString( stream, "utf-8" );
			sentDate = Serializer.LoadString( stream, "utf-8" );
			receivedDate = Serializer.LoadString( stream, "utf-8" );
			// Like the other dates, expireDate is kept as the raw string that was read; no parsing
			// or range check happens here.
			expireDate = Serializer.LoadString( stream, "utf-8" );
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
