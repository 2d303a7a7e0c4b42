/*
 * Twelve answer message classes that convert their fields to and from a binary stream through
 * Serializer and BinaryWriter/BinaryReader. Every class follows the same pattern. GetLength adds
 * up the byte size of the fields that Save writes. Save writes those fields in a fixed order, and
 * Load reads them back in that same order into the existing instance. Unless the sub-message flag
 * is set, each message starts with its own 32-bit big-endian message ID, and Load rejects a stream
 * whose first ID does not match. The classes differ only in their ID and in what follows the
 * header: a list of RelationResult entries, a list of strings, a long, an extra string, or nothing
 * but returnMessage.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    // MsgID: 243626650
    // Name : AnsAmigoDismissMates
    public sealed class AnsAmigoDismissMates : IMessage
    {
        /// <summary>
        /// Save writes this ID first and Load checks it first, but only when bSubMessageFlag is
        /// false. Each class in this file has a different value, so a stream holding one message
        /// fails Load on any other class here.
        /// </summary>
        public const int   nMsgID = 243626650;

        /// <summary>
        /// When true, the ID prefix is left out of GetLength, Save and Load alike. Writer and
        /// reader must agree on this flag, or the reader treats four bytes of the header as the ID,
        /// or the ID as header data.
        /// </summary>
        private bool bSubMessageFlag;

        /// <summary>
        /// Created with the object so that Load can fill it in place through Serializer.LoadMessage
        /// and Save has a header to write on a fresh instance.
        /// </summary>
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Load replaces its contents. The number of entries is sent ahead of them as a 32-bit
        /// count.
        /// </summary>
        public List<RelationResult> opponentsList = new List<RelationResult>();
        public string returnMessage;

        public AnsAmigoDismissMates()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoDismissMates";
        }

        /// <summary>
        /// Must cover exactly what Save writes. For example, with the flag off and two entries, the
        /// result is the ID length, plus the header length, plus 4 for the count, plus each entry's
        /// length, plus the string length. Changing a field here without changing Save makes the
        /// result disagree with the bytes actually written.
        /// </summary>
        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // Four bytes for the entry count that Save writes with BinaryWriter.Write(int). These
            // bytes are counted even when the list is empty, because a count of 0 is still
            // written.
            len += 4;

            foreach (IMessage Val in opponentsList)
            {
                len += Serializer.GetMessageLength(Val);
            }

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // BinaryWriter writes integers little-endian, so swapping to network order first
                // puts the ID on the wire big-endian. On a little-endian host, 0x0E85729A becomes
                // 0x9A72850E before writing, and the bytes emitted are 0E 85 72 9A.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // The count goes ahead of the entries so that Load knows how many RelationResult
            // messages to read. It is converted to big-endian the same way as the ID.
            stream.Write(IPAddress.HostToNetworkOrder(opponentsList.Count));

            foreach (IMessage Val in opponentsList)
            {
                // Each entry is written through Serializer.SaveMessage, the same call used for the
                // header. Load reads entries back with LoadMessage in the same order.
                Serializer.SaveMessage(stream, Val);
            }

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // ReadInt32 reads little-endian, and NetworkToHostOrder undoes the swap made in
                // Save, so the value matches nMsgID only when the sender wrote this message's ID.
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    // Thrown before header, list or string are read, so a mismatched stream leaves
                    // those fields as they were.
                    throw new XDRException("AnsAmigoDismissMates.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Clearing first means that loading into a reused instance replaces the earlier
            // entries instead of appending to them.
            opponentsList.Clear();
            int Count0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A count of zero or a negative count runs the loop zero times and leaves the list
            // empty. Otherwise, exactly Count0 entries are read, one after another.
            for (int Index0 = 0; Index0 < Count0; Index0++)
            {
                // A new RelationResult for each entry keeps every list item a separate object for
                // LoadMessage to fill.
                RelationResult Val = new RelationResult();
                Serializer.LoadMessage(stream, Val);
                opponentsList.Add(Val);
            }

            // Read last because Save writes it last. Moving any read in Load out of Save's order
            // shifts every later field.
            returnMessage = Serializer.LoadString(stream, "utf-8");
        }
        /// <summary>
        /// GetLength, Save and Load all read this flag, so it has to be set before any of them is
        /// called for the result to be consistent.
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

    // MsgID: 86274122
    // Name : AnsAmigoBlockMates
    public sealed class AnsAmigoBlockMates : IMessage
    {
        /// <summary>
        /// Same byte layout as AnsAmigoDismissMates and AnsAmigoCancelBlock. Only this ID tells the
        /// three apart on the wire.
        /// </summary>
        public const int   nMsgID = 86274122;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public List<RelationResult> opponentsList = new List<RelationResult>();
        public string returnMessage;

        public AnsAmigoBlockMates()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoBlockMates";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // Accounts for the 4-byte count written before the entries, whether or not there are
            // any.
            len += 4;

            foreach (IMessage Val in opponentsList)
            {
                len += Serializer.GetMessageLength(Val);
            }

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // The list count is written in network byte order, ahead of the entries it announces.
            stream.Write(IPAddress.HostToNetworkOrder(opponentsList.Count));

            foreach (IMessage Val in opponentsList)
            {
                Serializer.SaveMessage(stream, Val);
            }

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Converted back to host order before comparing, matching the conversion done in
                // Save.
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoBlockMates.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Emptied so that a second Load on the same object does not keep entries from the
            // first.
            opponentsList.Clear();
            // If the count is zero or negative, no entries are read and the list stays empty.
            int Count0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int Index0 = 0; Index0 < Count0; Index0++)
            {
                RelationResult Val = new RelationResult();
                Serializer.LoadMessage(stream, Val);
                opponentsList.Add(Val);
            }

            // Last field, in the same position as in Save and GetLength.
            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 140329338
    // Name : AnsAmigoBlockMateCount
    public sealed class AnsAmigoBlockMateCount : IMessage
    {
        public const int   nMsgID = 140329338;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// A 64-bit value placed between the header and returnMessage. Its width is whatever
        /// Serializer.GetLongLength reports, and SaveLong/LoadLong handle it the same way in Save
        /// and Load.
        /// </summary>
        public long       count;
        public string returnMessage;

        public AnsAmigoBlockMateCount()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoBlockMateCount";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // Added in the same place that Save writes the value, so the total stays in step with
            // the stream.
            len += Serializer.GetLongLength(count);

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // Written after the header and before returnMessage. Load reads it back in the same
            // position.
            Serializer.SaveLong(stream, count);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoBlockMateCount.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Overwrites any earlier value, because the field is assigned directly rather than
            // accumulated.
            count = Serializer.LoadLong(stream);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 192426826
    // Name : AnsAmigoBlockMateList
    public sealed class AnsAmigoBlockMateList : IMessage
    {
        public const int   nMsgID = 192426826;

        private bool bSubMessageFlag;

        public AnsHeader    header = new AnsHeader();
        /// <summary>
        /// Holds plain strings rather than nested messages. Each one is written as a UTF-8 string
        /// after a 32-bit count.
        /// </summary>
        public List<string> opponents = new List<string>();
        public string returnMessage;

        public AnsAmigoBlockMateList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoBlockMateList";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // The 4-byte count of strings that Save writes ahead of them. It is still counted when
            // the list is empty.
            len += 4;

            foreach (string Val in opponents)
            {
                // Each string adds its own encoded length, so the total depends on the UTF-8 byte
                // count of each value rather than on how many strings there are.
                len += Serializer.GetStringLength(Val, "utf-8");
            }

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // The count goes first so that Load can tell where the strings end and returnMessage
            // begins.
            stream.Write(IPAddress.HostToNetworkOrder(opponents.Count));

            foreach (string Val in opponents)
            {
                Serializer.SaveString(stream, Val, "utf-8");
            }

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoBlockMateList.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Cleared so that reloading does not append to earlier names.
            opponents.Clear();
            // A zero or negative count skips the loop, so no strings are read before
            // returnMessage.
            int Count0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int Index0 = 0; Index0 < Count0; Index0++)
            {
                // Read with the same UTF-8 encoding that Save used, in list order.
                string Val = Serializer.LoadString(stream, "utf-8");
                opponents.Add(Val);
            }

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 60699018
    // Name : AnsAmigoCancelBlock
    public sealed class AnsAmigoCancelBlock : IMessage
    {
        /// <summary>
        /// Same layout as AnsAmigoDismissMates and AnsAmigoBlockMates. The differing ID is what
        /// keeps them apart.
        /// </summary>
        public const int   nMsgID = 60699018;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public List<RelationResult> opponentsList = new List<RelationResult>();
        public string returnMessage;

        public AnsAmigoCancelBlock()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoCancelBlock";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // The 4-byte entry count, present even when the list is empty.
            len += 4;

            foreach (IMessage Val in opponentsList)
            {
                len += Serializer.GetMessageLength(Val);
            }

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // Big-endian count of RelationResult entries, written before the entries themselves.
            stream.Write(IPAddress.HostToNetworkOrder(opponentsList.Count));

            foreach (IMessage Val in opponentsList)
            {
                Serializer.SaveMessage(stream, Val);
            }

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoCancelBlock.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Reset before reading so that the loaded entries replace any earlier ones.
            opponentsList.Clear();
            // Zero or negative counts leave the list empty. Load then goes straight to
            // returnMessage.
            int Count0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int Index0 = 0; Index0 < Count0; Index0++)
            {
                RelationResult Val = new RelationResult();
                Serializer.LoadMessage(stream, Val);
                opponentsList.Add(Val);
            }

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 115398234
    // Name : AnsAmigoSetSocialPoint
    public sealed class AnsAmigoSetSocialPoint : IMessage
    {
        public const int   nMsgID = 115398234;

        private bool bSubMessageFlag;

        /// <summary>
        /// The body holds only the header and returnMessage, so GetLength and Save have just those
        /// two parts after the optional ID.
        /// </summary>
        public AnsHeader header = new AnsHeader();
        public string returnMessage;

        public AnsAmigoSetSocialPoint()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoSetSocialPoint";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            // With the flag set, the length is only header plus string, because the ID prefix is
            // skipped in Save too.
            len += Serializer.GetMessageLength(header);

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            // The header is written before returnMessage, matching the order Load reads them in.
            Serializer.SaveMessage(stream, header);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoSetSocialPoint.Load() - Invalid message identifier");
                }
            }

            // Loaded into the existing header object rather than a new one.
            Serializer.LoadMessage(stream, header);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 178576122
    // Name : AnsAmigoSetSocialPointForFollower
    public sealed class AnsAmigoSetSocialPointForFollower : IMessage
    {
        /// <summary>
        /// Same layout as AnsAmigoSetSocialPoint. The two messages differ only in ID and name.
        /// </summary>
        public const int   nMsgID = 178576122;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public string returnMessage;

        public AnsAmigoSetSocialPointForFollower()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoSetSocialPointForFollower";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            // The header length comes from the header itself through Serializer, so changes to
            // AnsHeader change this total without any edit here.
            len += Serializer.GetMessageLength(header);

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoSetSocialPointForFollower.Load() - Invalid message identifier");
                }
            }

            // Header first, then returnMessage, the same two steps as in Save.
            Serializer.LoadMessage(stream, header);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 993386
    // Name : AnsAmigoGetSocialPoint
    public sealed class AnsAmigoGetSocialPoint : IMessage
    {
        public const int   nMsgID = 993386;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// A 64-bit field sent between the header and returnMessage. GetLength, Save and Load all
        /// place it there.
        /// </summary>
        public long       socialPoint;
        public string returnMessage;

        public AnsAmigoGetSocialPoint()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoGetSocialPoint";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // Added between header and string to mirror the write order in Save.
            len += Serializer.GetLongLength(socialPoint);

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // Written with Serializer.SaveLong, which LoadLong reverses in Load.
            Serializer.SaveLong(stream, socialPoint);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoGetSocialPoint.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Assigned directly from the stream, replacing any earlier value.
            socialPoint = Serializer.LoadLong(stream);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 162316074
    // Name : AnsAmigoGetSocialPointForFollower
    public sealed class AnsAmigoGetSocialPointForFollower : IMessage
    {
        public const int   nMsgID = 162316074;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Same position and handling as socialPoint in AnsAmigoGetSocialPoint. Only the ID
        /// differs.
        /// </summary>
        public long       socialPoint;
        public string returnMessage;

        public AnsAmigoGetSocialPointForFollower()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoGetSocialPointForFollower";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // The long's size is included between the header and string lengths.
            len += Serializer.GetLongLength(socialPoint);

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            Serializer.SaveLong(stream, socialPoint);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoGetSocialPointForFollower.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Read after the header and before returnMessage, the order Save uses.
            socialPoint = Serializer.LoadLong(stream);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 218495930
    // Name : AnsAmigoSetExtraData
    public sealed class AnsAmigoSetExtraData : IMessage
    {
        public const int   nMsgID = 218495930;

        private bool bSubMessageFlag;

        /// <summary>
        /// The body holds only the header and returnMessage.
        /// </summary>
        public AnsHeader header = new AnsHeader();
        public string returnMessage;

        public AnsAmigoSetExtraData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoSetExtraData";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // Uses the same UTF-8 encoding as Save, so the counted size matches the bytes written.
            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoSetExtraData.Load() - Invalid message identifier");
                }
            }

            // The header is filled in place, then the string is read.
            Serializer.LoadMessage(stream, header);

            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 35591050
    // Name : AnsAmigoSetExtraDataForFollower
    public sealed class AnsAmigoSetExtraDataForFollower : IMessage
    {
        /// <summary>
        /// Same layout as AnsAmigoSetExtraData under a different ID.
        /// </summary>
        public const int   nMsgID = 35591050;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public string returnMessage;

        public AnsAmigoSetExtraDataForFollower()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoSetExtraDataForFollower";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // String length is taken with the UTF-8 encoding that Save also uses.
            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoSetExtraDataForFollower.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // Read last, after the header, as Save writes it.
            returnMessage = Serializer.LoadString(stream, "utf-8");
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

    // MsgID: 238673706
    // Name : AnsAmigoGetExtraData
    public sealed class AnsAmigoGetExtraData : IMessage
    {
        public const int   nMsgID = 238673706;

        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// A second UTF-8 string, placed before returnMessage. Swapping their order in only one of
        /// GetLength, Save or Load would read each string into the other field.
        /// </summary>
        public string     extraData;
        public string returnMessage;

        public AnsAmigoGetExtraData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsAmigoGetExtraData";
        }

        public override int GetLength()
        {
            int len = 0;

            if (!bSubMessageFlag)
            {
                len += Serializer.GetIntLength(nMsgID);
            }

            len += Serializer.GetMessageLength(header);

            // extraData is counted before returnMessage. The two string lengths add up
            // independently.
            len += Serializer.GetStringLength(extraData, "utf-8");

            len += Serializer.GetStringLength(returnMessage, "utf-8");

            return len;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);

            // Written ahead of returnMessage. Load depends on this order to tell the two strings
            // apart.
            Serializer.SaveString(stream, extraData, "utf-8");

            Serializer.SaveString(stream, returnMessage, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int MsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (MsgID != nMsgID)
                {
                    throw new XDRException("AnsAmigoGetExtraData.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);

            // The first string after the header goes to extraData, and the second goes to
            // returnMessage.
            extraData = Serializer.LoadString(stream, "utf-8");

            returnMessage = Serializer.LoadString(stream, "utf-8");
        }
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }
        /// <summary>
        /// Reports the flag so that callers can check which framing GetLength, Save and Load will
        /// use.
        /// </summary>
        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }

    }

}
