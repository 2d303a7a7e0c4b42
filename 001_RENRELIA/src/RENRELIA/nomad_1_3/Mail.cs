/*
 * Serializes one mail as three member-related longs, two admin flags, a content type, the content,
 * two date strings and a reserved string. GetLength, Save and Load step through these ten fields
 * in the same order, and the sub-message flag controls the optional leading ID. Mail2 shares the
 * first three longs but nothing after them, so neither type can read the other's bytes. Their
 * different IDs make a standalone Load of the wrong type throw.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One game mail. Dates are yyyyMMddHHmmss strings. The mail answers embed it alone or in lists.
    /// </summary>
    public sealed class Mail : IMessage
    {
		public const int nMsgID = 20985706;

		/// <summary>
		/// Setting this true drops the four-byte ID in front of mailNo, and the reader has to be
		/// flagged the same way.
		/// </summary>
		private bool bSubMessageFlag;

		public long mailNo;
		public long senderMemberNo;
		public long receiverMemberNo;
		public bool isSenderAdmin;
		public bool isReceiverAdmin;
		public int contentType;
		public string content;
		public string sentDate;
		public string receivedDate;
		public string reserved;

        public Mail()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "Mail";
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
            // The two booleans are sized by Serializer like any other field. Their place after
            // receiverMemberNo must match Save and Load exactly.
            DataLength += Serializer.GetBooleanLength(isSenderAdmin);
            DataLength += Serializer.GetBooleanLength(isReceiverAdmin);
            DataLength += Serializer.GetIntLength(contentType);
            DataLength += Serializer.GetStringLength(content, "utf-8");
            DataLength += Serializer.GetStringLength(sentDate, "utf-8");
            DataLength += Serializer.GetStringLength(receivedDate, "utf-8");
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
            // isSenderAdmin is written before isReceiverAdmin. Swapping them in only one method
            // would load without error but flip which side is marked as admin.
            Serializer.SaveBoolean(stream, isSenderAdmin);
            Serializer.SaveBoolean(stream, isReceiverAdmin);
            Serializer.SaveInt(stream, contentType);
            Serializer.SaveString(stream, content, "utf-8");
            Serializer.SaveString(stream, sentDate, "utf-8");
            Serializer.SaveString(stream, receivedDate, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "Mail.Load() - Invalid message identifier" );
				}
			}

			mailNo = Serializer.LoadLong( stream );
			senderMemberNo = Serializer.LoadLong( stream );
			receiverMemberNo = Serializer.LoadLong( stream );
			isSenderAdmin = Serializer.LoadBoolean( stream );
			isReceiverAdmin = Serializer.LoadBoolean( stream );
			// contentType is taken as any int; nothing here checks it against the content that
			// follows.
			contentType = Serializer.LoadInt( stream );
			content = Serializer.LoadString( stream, "utf-8" );
			// The dates come back as plain strings; nothing here parses them or checks their
			// format.
			sentDate = Serializer.LoadString( stream, "utf-8" );
			receivedDate = Serializer.LoadString( stream, "utf-8" );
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
