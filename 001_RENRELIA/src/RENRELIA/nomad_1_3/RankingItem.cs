/*
 * Represents one ranking entry: a nested Profile, an int grade, a double score, an int change
 * value and two UTF-8 strings, serialized in that fixed order. The answer messages use it both for
 * their list elements and for a single member field, filling it through Serializer.LoadMessage.
 * GetLength, Save and Load must name the same fields in the same order. The ID prefix appears only
 * while the sub-message flag is false.
 */
namespace RENRELIA.nomad_1_3
{
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

    public sealed class RankingItem : IMessage
    {
        public const int nMsgID = 233165482;				// MessageID

        public Profile profile = new Profile();
        public int rankingGrade;
        /// <summary>
        /// Stored as a double, so it goes through the double helpers and GetDoubleLength rather
        /// than the int ones.
        /// </summary>
        public double rankingScore;
        public int rankChanged;
        public string rankingExtra;
        public string reserved;

        /**
         * Constructor.
         */
        public RankingItem()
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
            return ("RankingItem");
        }

        /**
         * Returns current message length
         *
         * @return message length
         */
        public override int GetLength()
        {
            int length = 0;

            if (!bSubMessageFlag)
            {
                length += Serializer.GetIntLength(nMsgID);
            }

            length += Serializer.GetMessageLength(profile);
            length += Serializer.GetIntLength(rankingGrade);
            length += Serializer.GetDoubleLength(rankingScore);
            length += Serializer.GetIntLength(rankChanged);
            // The "utf-8" name passed here must match the one used in Save and Load, since the
            // counted size depends on the encoding.
            length += Serializer.GetStringLength(rankingExtra, "utf-8");
            length += Serializer.GetStringLength(reserved, "utf-8");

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

            // Profile is written first and read first, so moving it would shift the offset of
            // every later field.
            Serializer.SaveMessage(stream, profile);
            Serializer.SaveInt(stream, rankingGrade);
            Serializer.SaveDouble(stream, rankingScore);
            Serializer.SaveInt(stream, rankChanged);
            Serializer.SaveString(stream, rankingExtra, "utf-8");
            Serializer.SaveString(stream, reserved, "utf-8");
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
            // When this item is read as a top-level message, the stream must begin with this ID,
            // or XDRException stops the read.
            int i_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());	// read MessageID
            if (i_nMsgID != nMsgID)
                throw new XDRException("RankingItem.Load() - Invalid message identifier");
            }

            Serializer.LoadMessage(stream, profile);
            rankingGrade = Serializer.LoadInt(stream);
            rankingScore = Serializer.LoadDouble(stream);
            rankChanged = Serializer.LoadInt(stream);
            // Both strings are read last, in the order Save wrote them.
            rankingExtra = Serializer.LoadString(stream, "utf-8");
            reserved = Serializer.LoadString(stream, "utf-8");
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
