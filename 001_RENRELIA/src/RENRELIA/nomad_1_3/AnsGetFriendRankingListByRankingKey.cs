/*
 * Holds one answer carrying a header, a game number, the member's own RankingItem and a list of
 * RankingItems, and converts it to and from a binary stream. GetLength, Save and Load walk the
 * same fixed order: optional message ID, header, gameNo, memberRanking, a 4-byte list count, then
 * each item. A field added to one of them must go into all three at the same place. The
 * sub-message flag decides whether the leading ID is counted, written and expected.
 */
namespace RENRELIA.nomad_1_3
{
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

    public sealed class AnsGetFriendRankingListByRankingKey : IMessage
    {
        /// <summary>
        /// Written first, in network byte order, while the flag is false, and compared with the
        /// first int that Load reads.
        /// </summary>
        public const int nMsgID = 234794202;				// MessageID

        public AnsHeader header = new AnsHeader();
        public int gameNo;
        /// <summary>
        /// Load hands this existing instance to the serializer rather than replacing it.
        /// </summary>
        public RankingItem memberRanking = new RankingItem();
        public List<RankingItem> rankingList = new List<RankingItem>();

        /**
         * Constructor.
         */
        public AnsGetFriendRankingListByRankingKey()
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
            return ("AnsGetFriendRankingListByRankingKey");
        }

        /**
         * Returns current message length
         *
         * @return message length
         */
        public override int GetLength()
        {
            int length = 0;

            // When this message is nested inside another one, the ID is left out here, just as
            // Save and Load leave it out.
            if (!bSubMessageFlag)
            {
                length += Serializer.GetIntLength(nMsgID);
            }

            length += Serializer.GetMessageLength(header);
            length += Serializer.GetIntLength(gameNo);
            length += Serializer.GetMessageLength(memberRanking);
            // The count prefix is a raw 4-byte int. With an empty list, the total is the ID,
            // header, gameNo and memberRanking lengths plus 4.
            length += sizeof(int);			// rankingList length
            foreach(IMessage o in rankingList)
            {
                length += Serializer.GetMessageLength(o);
            }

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
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));			// MessageID
            }

            Serializer.SaveMessage(stream, header);
            Serializer.SaveInt(stream, gameNo);
            Serializer.SaveMessage(stream, memberRanking);
            // The count goes out before the items so that Load knows how many RankingItems to read
            // back. HostToNetworkOrder puts it in big-endian order, as it does the ID.
            stream.Write(IPAddress.HostToNetworkOrder(rankingList.Count));			// save rankingList.Count
            foreach (IMessage o in rankingList)
            {
                Serializer.SaveMessage(stream, o);
            }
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
            int i_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());	// read MessageID
            // A mismatch throws before any field is read, so header, gameNo and the lists keep
            // their previous values.
            if (i_nMsgID != nMsgID)
                throw new XDRException("AnsGetFriendRankingListByRankingKey.Load() - Invalid message identifier");
            }

            Serializer.LoadMessage(stream, header);
            gameNo = Serializer.LoadInt(stream);
            Serializer.LoadMessage(stream, memberRanking);
            // The list is cleared first so that a second Load replaces it instead of appending to
            // it. A count of zero or below skips the loop and leaves the list empty.
            rankingList.Clear();
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());			// load rankingList.Count

            for (int i = 0; i < n; i++)
            {
                RankingItem o = new RankingItem();
                Serializer.LoadMessage(stream, o);
                rankingList.Add(o);
            }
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

        private bool bSubMessageFlag;
    }
}
