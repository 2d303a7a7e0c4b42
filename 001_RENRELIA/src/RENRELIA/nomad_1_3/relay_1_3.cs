/*
 * Defines request messages for ranking lookup and deletion and for member relation queries and
 * edits. Each one converts its public fields to and from a binary stream through the XDR IMessage
 * contract. Every class follows one pattern: GetLength sums the byte size, Save writes the fields
 * in a fixed order, and Load reads them back in that same order, so the three methods must stay in
 * step field for field. Unless the sub-message flag is set, a four-byte identifier in network byte
 * order comes first, and Load rejects any other identifier with an XDRException. Lists travel as a
 * four-byte element count followed by the elements, and ReqDeleteRankingMultiList nests whole
 * DeleteRankingInfo messages that way.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// Carries a requester, a list of member numbers, a game number, a ranking key and a past flag.
    /// On the wire the order is identifier, header, requester, counted member list, game number,
    /// ranking key, flag.
    /// </summary>
    public sealed class ReqGetRankingListByMemberNoList2 : RENRELIA.XDR.IMessage
    {
        /// <summary>
        /// Written ahead of the body and compared on Load, so a reader built with a different value
        /// throws instead of parsing the body.
        /// </summary>
        public const int nMsgID = 94181274;

        /// <summary>
        /// When true, the message is treated as embedded in another: GetLength, Save and Load all
        /// skip the identifier. The constructor sets it false, so a standalone message always
        /// carries its identifier.
        /// </summary>
        private bool bSubMessageFlag;

        /// <summary>
        /// Created here so that Load can fill the existing object in place through LoadMessage
        /// instead of assigning a new one.
        /// </summary>
        public ReqHeader header = new ReqHeader();
        public long requesterMemberNo;
        /// <summary>
        /// Elements go out in list order and duplicates are sent as they are; nothing here sorts or
        /// removes them.
        /// </summary>
        public List<long> memberNoList = new List<long>();
        public int gameNo;
        public RankingKey rankingKey = new RankingKey();
        public bool past;

        public ReqGetRankingListByMemberNoList2()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetRankingListByMemberNoList2.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetRankingListByMemberNoList2";
        }

        /// <summary>
        /// Must equal the number of bytes Save writes. Example: with the flag clear and two
        /// members, the total is identifier length + header length + requester long length + 4 for
        /// the count + two long lengths + int length + ranking key length + boolean length.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetRankingListByMemberNoList2.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(requesterMemberNo);
            // Four bytes for the count that Save writes with stream.Write(int). It is added even
            // when the list is empty, so an empty list still costs four bytes.
            nLength += sizeof(int);
            foreach (long value in memberNoList)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(value);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(gameNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(rankingKey);
            nLength += RENRELIA.XDR.Translator.Serializer.GetBooleanLength(past);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                // BinaryWriter writes integers little-endian, so HostToNetworkOrder swaps them
                // first on little-endian hosts and the bytes land most significant first.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetRankingListByMemberNoList2.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, requesterMemberNo);
            // The count goes out as a raw big-endian int rather than through Serializer.SaveInt.
            // Load reads it back the same way with ReadInt32 and NetworkToHostOrder, so both sides
            // must change together.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(memberNoList.Count));
            foreach (long value in memberNoList)
            {
                RENRELIA.XDR.Translator.Serializer.SaveLong(stream, value);
            }
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, rankingKey);
            RENRELIA.XDR.Translator.Serializer.SaveBoolean(stream, past);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                // The check runs before any field is touched, so a wrong identifier leaves every
                // field, including the list, with its previous value.
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetRankingListByMemberNoList2.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetRankingListByMemberNoList2.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            requesterMemberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            // Clearing first makes Load replace the list rather than append to what a caller or an
            // earlier Load left in it.
            memberNoList.Clear();
            // Each loop pass reads one long, so a count of N consumes N long values. A count of
            // zero or below leaves the list empty because the loop never runs.
            int nCount1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i1 = 0; i1 < nCount1; i1++)
            {
                long tmp2;
                tmp2 = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
                memberNoList.Add(tmp2);
            }
            gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
            // The ranking key is loaded after the game number, matching Save. Any reordering here
            // would shift every following field.
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, rankingKey);
            past = RENRELIA.XDR.Translator.Serializer.LoadBoolean(stream);
        }

        /// <summary>
        /// The writer and the reader must set this the same way. If only the writer sets it, the
        /// reader takes the first four body bytes as an identifier, and the mismatch usually
        /// throws.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Describes one deletion by game number, ranking factor, period string and member number.
    /// Unlike the request classes it has no header, and ReqDeleteRankingMultiList carries it as a
    /// list element.
    /// </summary>
    public sealed class DeleteRankingInfo : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 168923242;

        private bool bSubMessageFlag;

        public int gameNo;
        public int rankingFactor;
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it or Load
        /// reads it.
        /// </summary>
        public String rankingPeriod;
        public long memberNo;

        public DeleteRankingInfo()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return DeleteRankingInfo.nMsgID;
        }

        public override String GetName()
        {
            return "DeleteRankingInfo";
        }

        /// <summary>
        /// The only variable-size part is the period string, so two instances with different
        /// periods report different lengths.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(DeleteRankingInfo.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(gameNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(rankingFactor);
            // A string's byte length depends on its encoding. The same "utf-8" name therefore
            // appears here, in Save and in Load, keeping the computed size equal to the bytes
            // written.
            nLength += RENRELIA.XDR.Translator.Serializer.GetStringLength(rankingPeriod, "utf-8");
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(DeleteRankingInfo.nMsgID));
            }
            // The wire layout is gameNo, rankingFactor, rankingPeriod, memberNo. The first two are
            // both ints, so swapping them in only one of Save or Load would not fail; it would
            // silently exchange the values.
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, gameNo);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, rankingFactor);
            RENRELIA.XDR.Translator.Serializer.SaveString(stream, rankingPeriod, "utf-8");
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != DeleteRankingInfo.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("DeleteRankingInfo.Load() - Invalid message identifier");
                }
            }
            gameNo = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
            rankingFactor = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
            // Assigns a new string reference, unlike the nested message fields in the request
            // classes, which are filled in place.
            rankingPeriod = RENRELIA.XDR.Translator.Serializer.LoadString(stream, "utf-8");
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Batches any number of DeleteRankingInfo entries behind one header and one identifier. The
    /// wire form is identifier, header, count, then each entry as a nested message.
    /// </summary>
    public sealed class ReqDeleteRankingMultiList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 241096010;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        /// <summary>
        /// Each element is written as a full nested message through SaveMessage, so its size
        /// depends on its own period string.
        /// </summary>
        public List<DeleteRankingInfo> deleteRankingInfoList = new List<DeleteRankingInfo>();

        public ReqDeleteRankingMultiList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqDeleteRankingMultiList.nMsgID;
        }

        public override String GetName()
        {
            return "ReqDeleteRankingMultiList";
        }

        /// <summary>
        /// Example: with the flag clear and two entries, the total is identifier length + header
        /// length + 4 + the two entries' GetMessageLength values.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqDeleteRankingMultiList.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += sizeof(int);
            // The loop uses the IMessage interface, so each entry reports its own length and is
            // not taken as a fixed size.
            foreach (RENRELIA.XDR.IMessage value in deleteRankingInfoList)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(value);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqDeleteRankingMultiList.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            // The count comes from deleteRankingInfoList.Count and precedes the entries, so Load
            // knows how many nested messages follow.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(deleteRankingInfoList.Count));
            foreach (RENRELIA.XDR.IMessage value in deleteRankingInfoList)
            {
                RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, value);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqDeleteRankingMultiList.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqDeleteRankingMultiList.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            // Clearing before the count is read means a reload replaces the batch rather than
            // growing it.
            deleteRankingInfoList.Clear();
            int nCount1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i1 = 0; i1 < nCount1; i1++)
            {
                // A fresh instance for each entry keeps the list's objects distinct. Reusing one
                // instance would leave every entry holding the last loaded values.
                DeleteRankingInfo tmp2 = new DeleteRankingInfo();
                // Filled through the same LoadMessage call used for the header. Whatever that call
                // does with the entry's sub-message flag must match what SaveMessage did when
                // writing.
                RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, tmp2);
                deleteRankingInfoList.Add(tmp2);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Carries a header and two member numbers. It is a fixed-shape body with no list, so its
    /// length changes only with the header.
    /// </summary>
    public sealed class ReqGetBothRelation : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 194789738;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        /// <summary>
        /// memberNo is written before targetMemberNo. Both are longs of equal size, so swapping
        /// them in only Save or only Load would exchange them without any error.
        /// </summary>
        public long memberNo;
        public long targetMemberNo;

        public ReqGetBothRelation()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetBothRelation.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetBothRelation";
        }

        /// <summary>
        /// Example: with the flag clear, the total is identifier length + header length + two long
        /// lengths; with the flag set, the identifier term drops out.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetBothRelation.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(targetMemberNo);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetBothRelation.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, targetMemberNo);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetBothRelation.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetBothRelation.Load() - Invalid message identifier");
                }
            }
            // The header is read first, mirroring Save; the two member numbers follow in the same
            // order they were written.
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            targetMemberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Pairs one member number with a list of target member numbers, for a check against several
    /// targets in one message.
    /// </summary>
    public sealed class ReqGetBothRelationList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 137518730;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        /// <summary>
        /// Targets are sent in list order. An empty list still produces a four-byte zero count, and
        /// Load turns that back into an empty list.
        /// </summary>
        public List<long> targetMemberNoList = new List<long>();

        public ReqGetBothRelationList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetBothRelationList.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetBothRelationList";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetBothRelationList.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            // Four bytes for the list count, matching the raw int that Save writes before the
            // targets.
            nLength += sizeof(int);
            foreach (long value in targetMemberNoList)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(value);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetBothRelationList.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            // The count is written after memberNo and before the targets, the same position Load
            // reads it from.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(targetMemberNoList.Count));
            foreach (long value in targetMemberNoList)
            {
                RENRELIA.XDR.Translator.Serializer.SaveLong(stream, value);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetBothRelationList.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetBothRelationList.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            // Clearing first means a reused instance does not keep targets from an earlier Load.
            targetMemberNoList.Clear();
            // A count of N makes the loop read N longs; a non-positive count reads none.
            int nCount1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i1 = 0; i1 < nCount1; i1++)
            {
                long tmp2;
                tmp2 = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
                targetMemberNoList.Add(tmp2);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// A paging request carrying a member number, a relation type held as a signed byte, an offset
    /// and a count.
    /// </summary>
    public sealed class ReqGetRelationList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 46343322;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        /// <summary>
        /// Holds -128 to 127. The serializer's sbyte calls are used in all three methods, so
        /// widening this type means changing GetLength, Save and Load together.
        /// </summary>
        public sbyte relationType;
        /// <summary>
        /// offset and count are copied to and from the stream as given; nothing in this class
        /// checks their range or sign.
        /// </summary>
        public int offset;
        public int count;

        public ReqGetRelationList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetRelationList.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetRelationList";
        }

        /// <summary>
        /// Fixed-shape body: identifier length when the flag is clear, then header, one long, one
        /// sbyte and two ints.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetRelationList.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetSByteLength(relationType);
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(offset);
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(count);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetRelationList.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            // The relation type sits between memberNo and offset. A peer that omits it would read
            // offset starting one sbyte-length early.
            RENRELIA.XDR.Translator.Serializer.SaveSByte(stream, relationType);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, offset);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, count);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetRelationList.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetRelationList.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            relationType = RENRELIA.XDR.Translator.Serializer.LoadSByte(stream);
            // offset is read before count, matching Save. Both are ints, so a swap in only one
            // method would silently exchange them.
            offset = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
            count = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// The same shape as ReqGetRelationList without the relation type: header, member number,
    /// offset and count.
    /// </summary>
    public sealed class ReqGetMutualFollowers : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 264035818;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        public int offset;
        public int count;

        public ReqGetMutualFollowers()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetMutualFollowers.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetMutualFollowers";
        }

        /// <summary>
        /// Example: with the flag clear, the total is identifier length + header length + long
        /// length + two int lengths; no term depends on field values beyond the header.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetMutualFollowers.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(offset);
            nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(count);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetMutualFollowers.nMsgID));
            }
            // The write order is header, memberNo, offset, count, and Load below follows the same
            // sequence.
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, offset);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, count);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetMutualFollowers.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetMutualFollowers.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            offset = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
            count = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Carries a header, a member number and a relation type, with no paging fields and no list.
    /// </summary>
    public sealed class ReqGetRelationCount : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 42659514;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        public sbyte relationType;

        public ReqGetRelationCount()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqGetRelationCount.nMsgID;
        }

        public override String GetName()
        {
            return "ReqGetRelationCount";
        }

        /// <summary>
        /// Fixed shape: the identifier, when present, plus header, one long and one sbyte length.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqGetRelationCount.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetSByteLength(relationType);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqGetRelationCount.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            // The relation type is the last field, so Load finishes once it has read it and leaves
            // any following bytes unread.
            RENRELIA.XDR.Translator.Serializer.SaveSByte(stream, relationType);
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqGetRelationCount.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqGetRelationCount.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            relationType = RENRELIA.XDR.Translator.Serializer.LoadSByte(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Carries a member number, a relation type and a list of member numbers. Its layout matches
    /// ReqDeleteInRelationList field for field, so only the identifier tells the two apart on the
    /// wire.
    /// </summary>
    public sealed class ReqAddInRelationList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 155525562;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        public sbyte relationType;
        /// <summary>
        /// Sent in list order, duplicates included. An empty list is still valid and costs only its
        /// four-byte count.
        /// </summary>
        public List<long> memberNoList = new List<long>();

        public ReqAddInRelationList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqAddInRelationList.nMsgID;
        }

        public override String GetName()
        {
            return "ReqAddInRelationList";
        }

        /// <summary>
        /// Example: with the flag clear and three listed members, the total is identifier length +
        /// header length + long length + sbyte length + 4 + three long lengths.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqAddInRelationList.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetSByteLength(relationType);
            // Four bytes for the count written by stream.Write(int), added whatever the list size.
            nLength += sizeof(int);
            foreach (long value in memberNoList)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(value);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqAddInRelationList.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            RENRELIA.XDR.Translator.Serializer.SaveSByte(stream, relationType);
            // The count follows the relation type and precedes the member numbers, the same
            // position Load reads it from.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(memberNoList.Count));
            foreach (long value in memberNoList)
            {
                RENRELIA.XDR.Translator.Serializer.SaveLong(stream, value);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqAddInRelationList.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqAddInRelationList.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            relationType = RENRELIA.XDR.Translator.Serializer.LoadSByte(stream);
            // Clearing first makes a reload replace the list instead of appending to it.
            memberNoList.Clear();
            // The count decides how many longs are read next; a non-positive value leaves the list
            // empty.
            int nCount1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i1 = 0; i1 < nCount1; i1++)
            {
                long tmp2;
                tmp2 = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
                memberNoList.Add(tmp2);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// Has the same field layout as ReqAddInRelationList. Loading one's bytes with the other class
    /// throws XDRException only while the identifier is checked; with the sub-message flag set,
    /// nothing distinguishes them.
    /// </summary>
    public sealed class ReqDeleteInRelationList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 260575418;

        private bool bSubMessageFlag;

        public ReqHeader header = new ReqHeader();
        public long memberNo;
        public sbyte relationType;
        /// <summary>
        /// Elements keep their order and duplicates on the wire; the list is rebuilt from scratch
        /// on every Load.
        /// </summary>
        public List<long> memberNoList = new List<long>();

        public ReqDeleteInRelationList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return ReqDeleteInRelationList.nMsgID;
        }

        public override String GetName()
        {
            return "ReqDeleteInRelationList";
        }

        /// <summary>
        /// This length formula is identical to the one in ReqAddInRelationList, so a change to one
        /// layout should be mirrored in its counterpart's three methods as well.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetIntLength(ReqDeleteInRelationList.nMsgID);
            }
            nLength += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
            nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(memberNo);
            nLength += RENRELIA.XDR.Translator.Serializer.GetSByteLength(relationType);
            nLength += sizeof(int);
            foreach (long value in memberNoList)
            {
                nLength += RENRELIA.XDR.Translator.Serializer.GetLongLength(value);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(ReqDeleteInRelationList.nMsgID));
            }
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
            RENRELIA.XDR.Translator.Serializer.SaveLong(stream, memberNo);
            RENRELIA.XDR.Translator.Serializer.SaveSByte(stream, relationType);
            // Raw big-endian count, read back with ReadInt32 and NetworkToHostOrder rather than
            // through Serializer.LoadInt.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(memberNoList.Count));
            foreach (long value in memberNoList)
            {
                RENRELIA.XDR.Translator.Serializer.SaveLong(stream, value);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (false == bSubMessageFlag)
            {
                int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMsgID != ReqDeleteInRelationList.nMsgID)
                {
                    throw new RENRELIA.XDR.XDRException("ReqDeleteInRelationList.Load() - Invalid message identifier");
                }
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
            relationType = RENRELIA.XDR.Translator.Serializer.LoadSByte(stream);
            memberNoList.Clear();
            // Each loop pass reads one long, so the stream must hold at least as many member
            // numbers as this count says.
            int nCount1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i1 = 0; i1 < nCount1; i1++)
            {
                long tmp2;
                tmp2 = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
                memberNoList.Add(tmp2);
            }
        }

        /// <summary>
        /// Only affects whether the identifier is counted, written and checked. The body layout
        /// stays the same either way.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
