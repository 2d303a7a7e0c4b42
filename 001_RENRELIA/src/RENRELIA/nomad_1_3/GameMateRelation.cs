/*
 * Serializes one relation as a group ID, two member numbers, an int code, a social point total,
 * extra data and a registration date. GetLength, Save and Load share one field order, starting
 * with groupId. Whether a four-byte ID comes before the fields depends on the sub-message flag,
 * which must be set the same way for writing and reading.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One game mate relation between two members. The game follower answers embed it in lists.
    /// </summary>
    public sealed class GameMateRelation : IMessage
    {
		public const int nMsgID = 33199994;

		private bool bSubMessageFlag;

		public string groupId;
		public long memberNo;
		/// <summary>
		/// memberNo and opponentMemberNo are both longs and sit next to each other. Swapping their
		/// order in Save alone would still load without error, but with the two members swapped.
		/// </summary>
		public long opponentMemberNo;
		public int code;
		public long socialPoint;
		public string extraData;
		public string regDate;

        public GameMateRelation()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "GameMateRelation";
        }

        /// <summary>
        /// The total is the optional ID plus seven field sizes: three longs, one int and three
        /// utf-8 strings. Each is sized by Serializer in the order Save writes them.
        /// </summary>
        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetStringLength(groupId, "utf-8");
            DataLength += Serializer.GetLongLength(memberNo);
            DataLength += Serializer.GetLongLength(opponentMemberNo);
            DataLength += Serializer.GetIntLength(code);
            DataLength += Serializer.GetLongLength(socialPoint);
            DataLength += Serializer.GetStringLength(extraData, "utf-8");
            DataLength += Serializer.GetStringLength(regDate, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                // The ID is written only for a standalone object; a flagged one starts straight
                // with groupId.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveString(stream, groupId, "utf-8");
            Serializer.SaveLong(stream, memberNo);
            Serializer.SaveLong(stream, opponentMemberNo);
            Serializer.SaveInt(stream, code);
            Serializer.SaveLong(stream, socialPoint);
            Serializer.SaveString(stream, extraData, "utf-8");
            Serializer.SaveString(stream, regDate, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				// Reads four bytes and converts them from network order. A different ID throws
				// XDRException before groupId is read, so no field changes.
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "GameMateRelation.Load() - Invalid message identifier" );
				}
			}

			groupId = Serializer.LoadString( stream, "utf-8" );
			memberNo = Serializer.LoadLong( stream );
			opponentMemberNo = Serializer.LoadLong( stream );
			code = Serializer.LoadInt( stream );
			socialPoint = Serializer.LoadLong( stream );
			extraData = Serializer.LoadString( stream, "utf-8" );
			regDate = Serializer.LoadString( stream, "utf-8" );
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
