/*
 * Carries the result code for one member and opponent pair as a binary record: an optional message
 * ID, the member number, the opponent's member number, then the int result. Save and Load handle
 * these in one fixed order, and GetLength adds up the same fields, so a caller can size a buffer
 * before saving. When the record is embedded, the enclosing message sets the sub-message flag, and
 * then the ID is neither counted, written nor expected.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The outcome of one mate request for one opponent. The amigo answers embed it in lists.
    /// </summary>
    public sealed class RelationResult : IMessage
    {
		public const int nMsgID = 38297594;

		private bool bSubMessageFlag;

		public long memberNo;
		public long opponentMemberNo;
		public int result;

        public RelationResult()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RelationResult";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // Both member numbers are longs, so memberNo must come before opponentMemberNo in Save
            // and Load alike; a swap would go unnoticed on reading.
            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetLongLength(opponentMemberNo);
            DataLength += Serializer.GetIntLength(result);

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveLong(stream, opponentMemberNo);
            Serializer.SaveInt(stream, result);
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "RelationResult.Load() - Invalid message identifier" );
				}
			}

			memberNo = Serializer.LoadLong( stream );
			opponentMemberNo = Serializer.LoadLong( stream );
			result = Serializer.LoadInt( stream );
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
