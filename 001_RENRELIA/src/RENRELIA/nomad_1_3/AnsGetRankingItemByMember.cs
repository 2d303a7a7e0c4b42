namespace RENRELIA.nomad_1_3
{
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

    /// <summary>
    /// The server's answer for a single member's entry: a header, a game number, the entry, and a
    /// total count.
    /// </summary>
    public sealed class AnsGetRankingItemByMember : IMessage
    {
        /// <summary>
        /// Leading four bytes of a top-level message. Load rejects any other value.
        /// </summary>
        public const int nMsgID = 228560026;				// MessageID

        public AnsHeader header = new AnsHeader();
        public int gameNo;
        public RankingItem rankingItem = new RankingItem();
        public int totalCount;

        /**
         * Constructor.
         */
        public AnsGetRankingItemByMember()
        {
            // which class is top-level message?
            bSubMessageFlag = false;
        }

        /**
         * Returns the message ID
         *
         * @return message ID
         */
        public override int GetID()
        {
            return	(nMsgID);
        }

        /**
         * Returns the message name
         *
         * @return	message name
         */
        public override string GetName()
        {
            return ("AnsGetRankingItemByMember");
        }

        /**
         * Returns current message length
         *
         * @return message length
         */
        public override int GetLength()
        {
            int length = 0;

            // The identifier is counted only when top-level, matching the same test in Save and
            // Load.
            if (!bSubMessageFlag)
            {
                length += Serializer.GetIntLength(nMsgID);
            }

            // Fields are summed in Save's order. Change GetLength, Save and Load together.
            length += Serializer.GetMessageLength(header);
            length += Serializer.GetIntLength(gameNo);
            length += Serializer.GetMessageLength(rankingItem);
            length += Serializer.GetIntLength(totalCount);

            return (length);
        }

        /**
         * Write self to stream
         *
         * @param	stream			the stream to be saved to
         */
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            // The identifier is written big-endian, and Load reverses this with
            // NetworkToHostOrder.
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));			// MessageID
            }

            Serializer.SaveMessage(stream, header);
            Serializer.SaveInt(stream, gameNo);
            // The entry sits between gameNo and totalCount, and Load must read it at the same
            // position.
            Serializer.SaveMessage(stream, rankingItem);
            Serializer.SaveInt(stream, totalCount);
        }

        /**
         * Read self from stream.
         *
         * @param	stream			the stream to be loaded from
         *
         * @exception	XDRException
         */
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
            // The identifier is checked before any field is read, and a mismatch throws
            // XDRException.
            int i_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());	// read MessageID
            if (i_nMsgID != nMsgID)
                throw new XDRException("AnsGetRankingItemByMember.Load() - Invalid message identifier");
            }

            Serializer.LoadMessage(stream, header);
            gameNo = Serializer.LoadInt(stream);
            // The entry is loaded into the existing instance rather than a new one, so its
            // sub-message flag stays as it already was.
            Serializer.LoadMessage(stream, rankingItem);
            totalCount = Serializer.LoadInt(stream);
        }

        /**
         * Set message flag.
         */
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        /**
         * Return message flag.
         */
        public override bool GetSubMessageFlag()
        {
            return (bSubMessageFlag);
        }

        /// <summary>
        /// False means top-level, which is when the identifier is written, counted and checked.
        /// </summary>
        private bool bSubMessageFlag;
    }
}
