/*
 * Request messages that send a ReqHeader and then one of three payloads: an OS number with an
 * offset and count, an OS number with a count-prefixed list of game numbers, or just a single game
 * number. Some variants also add a UTF-8 market code after the OS number. Each type computes its
 * size in GetLength, writes its fields in Save and reads them in Load in one fixed order, and
 * since the stream has no field tags the three methods must be changed together. A top-level
 * message starts with its identifier in network byte order, and Load compares it with the type's
 * constant before reading anything else, throwing XDRException on a mismatch; setting the
 * sub-message flag drops the identifier from all three methods. Integer lists are written as a raw
 * count followed by one Serializer int per entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// Carries the header, OS number, offset and count, in that order on the wire.
    /// </summary>
    public sealed class ReqGetReleasedGameClientList : IMessage
    {
        public const int nMsgID = 65591994;
        /// <summary>
        /// When true, the identifier is left out of GetLength, Save and Load alike; both ends must
        /// agree on this setting.
        /// </summary>
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int osNo;
        public int offset;
        public int count;

        public override int GetID()
        {
            return ReqGetReleasedGameClientList.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReleasedGameClientList";
        }

        /// <summary>
        /// Adds the identifier only for a top-level message, then the header and three ints,
        /// mirroring Save field for field.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {
                _msgLength += Serializer.GetIntLength(ReqGetReleasedGameClientList.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(osNo); //os_no
            _msgLength += Serializer.GetIntLength(offset); //offset
            _msgLength += Serializer.GetIntLength(count); //count
            return _msgLength;
        }

        /// <summary>
        /// Field order here is the wire order; Load reads osNo, offset and count back in this
        /// sequence.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, osNo);
            Serializer.SaveInt (stream, offset);
            Serializer.SaveInt (stream, count);
        }

        /// <summary>
        /// Throws XDRException on a wrong identifier before reading the header, then overwrites the
        /// three ints in Save's order.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetReleasedGameClientList.nMsgID)
                {
                    throw new XDRException("ReqGetReleasedGameClientList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            osNo = Serializer.LoadInt (stream);
            offset = Serializer.LoadInt (stream);
            count = Serializer.LoadInt (stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetReleasedGameClientList() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Replaces the offset and count of ReqGetReleasedGameClientList with a list of game numbers.
    /// </summary>
    public sealed class ReqGetReleasedGameClientByGameNo : IMessage
    {
        public const int nMsgID = 233510890;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int osNo;
        /// <summary>
        /// Starts empty, so an unfilled request sends a count of zero; Load clears it before
        /// refilling.
        /// </summary>
        public List<int> gameNoList = new List<int>();

        public override int GetID()
        {
            return ReqGetReleasedGameClientByGameNo.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReleasedGameClientByGameNo";
        }

        /// <summary>
        /// Example: a gameNoList of {5, 9, 12} adds 4 bytes for the count plus GetIntLength for
        /// each of the three values; an empty list adds only the 4-byte count.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {
                _msgLength += Serializer.GetIntLength(ReqGetReleasedGameClientByGameNo.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(osNo); //os_no
            // for add gameNoList
            _msgLength += sizeof(int);
            // The count uses sizeof(int) rather than GetIntLength because Save writes it as a raw
            // Int32, not through Serializer.
            foreach (int val in this.gameNoList)
            {
              _msgLength += Serializer.GetIntLength(val);
            }
            return _msgLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, osNo);
            // add gameNoList
            stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
            // The count above goes out in network order, like the identifier, and then each game
            // number is written through Serializer.SaveInt.
            foreach (int val in this.gameNoList)
            {
                Serializer.SaveInt(stream, val);
            }
        }

        /// <summary>
        /// Reads the header and osNo, clears the list, then reads exactly as many ints as the count
        /// says.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetReleasedGameClientByGameNo.nMsgID)
                {
                    throw new XDRException("ReqGetReleasedGameClientByGameNo.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            osNo = Serializer.LoadInt (stream);
            // add gameNoList
            this.gameNoList.Clear();

            // Clearing above keeps a reused instance from appending to old numbers; a count of
            // zero or below adds nothing.
            int nLoad = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int _i = 0; _i < nLoad; _i++)
            {
                int _sValue = Serializer.LoadInt(stream);
                this.gameNoList.Add(_sValue);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetReleasedGameClientByGameNo() {
            bSubMessageFlag = false;
        }

    }


    /// <summary>
    /// Same fields and order as ReqGetReleasedGameClientList; only the identifier distinguishes
    /// them, so a top-level stream of one fails Load on the other.
    /// </summary>
    public sealed class ReqGetSvcGameClientList : IMessage
    {
        public const int nMsgID = 255102314;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int osNo;
        public int offset;
        public int count;

        public override int GetID()
        {
            return ReqGetSvcGameClientList.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetSvcGameClientList";
        }

        /// <summary>
        /// Identifier when top-level, then the header, osNo, offset and count, in the order Save
        /// writes them.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(ReqGetSvcGameClientList.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(osNo); //os_no
            _msgLength += Serializer.GetIntLength(offset); //offset
            _msgLength += Serializer.GetIntLength(count); //count
            return _msgLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, osNo);
            Serializer.SaveInt (stream, offset);
            Serializer.SaveInt (stream, count);
        }

        /// <summary>
        /// Checks the identifier, then fills header, osNo, offset and count in Save's order.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetSvcGameClientList.nMsgID)
                {
                    throw new XDRException("ReqGetSvcGameClientList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            osNo = Serializer.LoadInt (stream);
            offset = Serializer.LoadInt (stream);
            count = Serializer.LoadInt (stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetSvcGameClientList() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Inserts a UTF-8 marketCode between osNo and offset, compared with
    /// ReqGetReleasedGameClientList.
    /// </summary>
    public sealed class ReqGetReleasedGameClient2List : IMessage
    {
        public const int nMsgID = 211004842;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int osNo;
        public string marketCode;
        public int offset;
        public int count;

        public override int GetID()
        {
            return ReqGetReleasedGameClient2List.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReleasedGameClient2List";
        }

        /// <summary>
        /// Adds marketCode's size as reported by GetStringLength between osNo and offset, the same
        /// position it holds in Save and Load.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(ReqGetReleasedGameClient2List.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(osNo); //os_no
            _msgLength += Serializer.GetStringLength(marketCode, "utf-8"); //market_code
            _msgLength += Serializer.GetIntLength(offset); //offset
            _msgLength += Serializer.GetIntLength(count); //count
            return _msgLength;
        }

        /// <summary>
        /// marketCode must stay between osNo and offset here; moving it in one method only would
        /// shift offset and count for the reader.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, osNo);
            Serializer.SaveString (stream, marketCode, "utf-8");
            Serializer.SaveInt (stream, offset);
            Serializer.SaveInt (stream, count);
        }

        /// <summary>
        /// Validates the identifier, then reads header, osNo, marketCode, offset and count in that
        /// order.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetReleasedGameClient2List.nMsgID)
                {
                    throw new XDRException("ReqGetReleasedGameClient2List.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            osNo = Serializer.LoadInt (stream);
            marketCode = Serializer.LoadString (stream, "utf-8");
            offset = Serializer.LoadInt (stream);
            count = Serializer.LoadInt (stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetReleasedGameClient2List() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// The ByGameNo layout with a UTF-8 marketCode placed after osNo and before the game number
    /// list.
    /// </summary>
    public sealed class ReqGetReleasedGameClient2ByGameNo : IMessage
    {
        public const int nMsgID = 248402682;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int osNo;
        public string marketCode;
        public List<int> gameNoList = new List<int>();

        public override int GetID()
        {
            return ReqGetReleasedGameClient2ByGameNo.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReleasedGameClient2ByGameNo";
        }

        /// <summary>
        /// Example: marketCode plus two game numbers adds marketCode's string length, 4 bytes for
        /// the count, and GetIntLength for each of the two numbers.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(ReqGetReleasedGameClient2ByGameNo.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(osNo); //os_no
            _msgLength += Serializer.GetStringLength(marketCode, "utf-8"); //market_code
            // for add gameNoList
            _msgLength += sizeof(int);
            foreach (int val in this.gameNoList)
            {
              _msgLength += Serializer.GetIntLength(val);
            }
            return _msgLength;
        }

        /// <summary>
        /// Writes header, osNo and marketCode, then the list as a raw network-order count followed
        /// by one Serializer int per number.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, osNo);
            Serializer.SaveString (stream, marketCode, "utf-8");
            // add gameNoList
            stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
            // Each game number is written through Serializer.SaveInt, and Load reads it back with
            // LoadInt.
            foreach (int val in this.gameNoList)
            {
                Serializer.SaveInt(stream, val);
            }
        }

        /// <summary>
        /// Checks the identifier, reads header, osNo and marketCode, then clears and refills
        /// gameNoList from the count.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetReleasedGameClient2ByGameNo.nMsgID)
                {
                    throw new XDRException("ReqGetReleasedGameClient2ByGameNo.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            osNo = Serializer.LoadInt (stream);
            marketCode = Serializer.LoadString (stream, "utf-8");
            // add gameNoList
            this.gameNoList.Clear();

            // The raw count read here governs the loop; zero or below leaves the list empty after
            // the Clear above.
            int nLoad = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int _i = 0; _i < nLoad; _i++)
            {
                int _sValue = Serializer.LoadInt(stream);
                this.gameNoList.Add(_sValue);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetReleasedGameClient2ByGameNo() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// The smallest of these requests: a header and one game number, with no OS number, market code
    /// or list.
    /// </summary>
    public sealed class ReqGetReleasedGameClient3ByGameNo : IMessage
    {
        public const int nMsgID = 34469962;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int gameNo;

        public override int GetID()
        {
            return ReqGetReleasedGameClient3ByGameNo.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReleasedGameClient3ByGameNo";
        }

        /// <summary>
        /// Identifier when top-level, then the header and one int; nothing else contributes.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {
                _msgLength += Serializer.GetIntLength(ReqGetReleasedGameClient3ByGameNo.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(gameNo); //game_no
            return _msgLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, gameNo);
        }

        /// <summary>
        /// Throws XDRException before reading anything if the identifier differs, then loads the
        /// header and gameNo.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetReleasedGameClient3ByGameNo.nMsgID)
                {
                    throw new XDRException("ReqGetReleasedGameClient3ByGameNo.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            gameNo = Serializer.LoadInt (stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public ReqGetReleasedGameClient3ByGameNo() {
            bSubMessageFlag = false;
        }

    }
}
