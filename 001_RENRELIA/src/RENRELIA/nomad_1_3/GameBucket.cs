/*
 * Binary message types that encode a member number with a bucket name (optionally with a value
 * string), plus three request messages. Each request carries a ReqHeader, a game number and a
 * count-prefixed list of those entries. Every type follows one pattern: GetLength adds up the
 * sizes Serializer reports for the fields, Save writes the fields in a fixed order, and Load reads
 * them back in that same order, so the three methods must always be changed together. Unless the
 * private sub-message flag is set, each message starts with its identifier, and Load throws
 * XDRException when the identifier in the stream does not match. The request types nest
 * GameBucketKey or GameBucketKeyValue entries through Serializer.SaveMessage and LoadMessage, and
 * Load builds a fresh entry instance for each one it reads.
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
    /// Pairs a 64-bit member number with a UTF-8 bucket name, and is the list entry type for
    /// ReqGetGameBucketList and ReqRemoveGameBucketList.
    /// </summary>
    public sealed class GameBucketKey : IMessage
    {
        /// <summary>
        /// Wire identifier that Save writes and Load checks for a top-level message; a stream
        /// holding another message type is rejected only because that type's identifier differs
        /// from this value.
        /// </summary>
        public const int nMsgID = 103552090;
        /// <summary>
        /// When true, GetLength, Save and Load all leave out the identifier; writer and reader must
        /// use the same setting, or the reader takes the first four bytes of data for the
        /// identifier.
        /// </summary>
        private bool bSubMessageFlag = false;
        public long memberNo;
        public string bucketName;

        public override int GetID()
        {
            return GameBucketKey.nMsgID;
        }

        public override string GetName()
        {
            return "GameBucketKey";
        }

        /// <summary>
        /// Counts the identifier only for a top-level message, then adds Serializer's sizes for
        /// exactly the fields Save writes, so the result matches the bytes Save produces.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(GameBucketKey.nMsgID);
            }
            _msgLength += Serializer.GetLongLength(memberNo); //member_no
            _msgLength += Serializer.GetStringLength(bucketName, "utf-8"); //bucket_name
            return _msgLength;
        }

        /// <summary>
        /// Writes the identifier when top-level, then memberNo, then bucketName as UTF-8; Load
        /// reads in this exact order, so reordering here without changing Load shifts every later
        /// field.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                // HostToNetworkOrder is applied before the raw Int32 write, and Load reverses it
                // with NetworkToHostOrder after ReadInt32.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong (stream, memberNo);
            Serializer.SaveString (stream, bucketName, "utf-8");
        }

        /// <summary>
        /// The identifier check comes first and throws before any field is touched, so a rejected
        /// stream leaves memberNo and bucketName as they were.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != GameBucketKey.nMsgID)
                {
                    throw new XDRException("GameBucketKey.Load() - Invalid message identifier");
                }
            }
            memberNo = Serializer.LoadLong (stream);
            bucketName = Serializer.LoadString (stream, "utf-8");
        }

        /// <summary>
        /// Must be called before Save or Load to change the layout; the constructor leaves it
        /// false, so a new instance reads and writes its identifier.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public GameBucketKey() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Same layout as GameBucketKey with a UTF-8 value string after bucketName; it is the entry
    /// type of ReqSetGameBucketList, and its extra field means the two entry types are not
    /// interchangeable on the wire.
    /// </summary>
    public sealed class GameBucketKeyValue : IMessage
    {
        public const int nMsgID = 213222922;
        private bool bSubMessageFlag = false;
        public long memberNo;
        public string bucketName;
        public string value;

        public override int GetID()
        {
            return GameBucketKeyValue.nMsgID;
        }

        public override string GetName()
        {
            return "GameBucketKeyValue";
        }

        /// <summary>
        /// Adds the size of value on top of the GameBucketKey layout; it must stay in step with the
        /// three field writes in Save.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(GameBucketKeyValue.nMsgID);
            }
            _msgLength += Serializer.GetLongLength(memberNo); //member_no
            _msgLength += Serializer.GetStringLength(bucketName, "utf-8"); //bucket_name
            _msgLength += Serializer.GetStringLength(value, "utf-8"); //value
            return _msgLength;
        }

        /// <summary>
        /// value is written last, after bucketName, and Load reads it last as well.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong (stream, memberNo);
            Serializer.SaveString (stream, bucketName, "utf-8");
            Serializer.SaveString (stream, value, "utf-8");
        }

        /// <summary>
        /// Validates the identifier for a top-level message, then fills memberNo, bucketName and
        /// value in the order Save wrote them.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != GameBucketKeyValue.nMsgID)
                {
                    throw new XDRException("GameBucketKeyValue.Load() - Invalid message identifier");
                }
            }
            memberNo = Serializer.LoadLong (stream);
            bucketName = Serializer.LoadString (stream, "utf-8");
            value = Serializer.LoadString (stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

        public GameBucketKeyValue() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Request with a header, a game number and a list of GameBucketKey entries; the list is
    /// preceded by its count so Load knows how many entries to read.
    /// </summary>
    public sealed class ReqGetGameBucketList : IMessage
    {
        public const int nMsgID = 159746762;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int gameNo;
        /// <summary>
        /// Starts empty, so GetLength and Save work with no entries; Load clears it and refills it
        /// from the stream.
        /// </summary>
        public List<GameBucketKey> gameBucketKeyList = new List<GameBucketKey>();

        public override int GetID()
        {
            return ReqGetGameBucketList.nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetGameBucketList";
        }

        /// <summary>
        /// Example: with two keys, the list part is 4 bytes for the count plus GetMessageLength for
        /// each key; an empty list still costs the 4-byte count.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {
                _msgLength += Serializer.GetIntLength(ReqGetGameBucketList.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(gameNo); //game_no
            // for add gameBucketKeyList
            _msgLength += sizeof(int);
            // The sizeof(int) above matches the raw Int32 count that Save writes, and each entry
            // is measured with GetMessageLength because Save writes it with SaveMessage.
            foreach (IMessage msg in this.gameBucketKeyList)
            {
              _msgLength += Serializer.GetMessageLength(msg);
            }
            return _msgLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            // The header goes first, then gameNo, then the count and the entries; Load depends on
            // this order.
            Serializer.SaveMessage (stream, header);
            Serializer.SaveInt (stream, gameNo);
            // add gameBucketKeyList
            stream.Write(IPAddress.HostToNetworkOrder(gameBucketKeyList.Count));
            // The count above is written raw in network order, like the identifier, rather than
            // through Serializer.SaveInt; each entry then goes through SaveMessage.
            foreach (IMessage msg in this.gameBucketKeyList)
            {
                Serializer.SaveMessage(stream, msg);
            }
        }

        /// <summary>
        /// Checks the identifier, loads into the existing header instance, reads gameNo, then
        /// rebuilds the list from the count.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqGetGameBucketList.nMsgID)
                {
                    throw new XDRException("ReqGetGameBucketList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            gameNo = Serializer.LoadInt (stream);
            // add gameBucketKeyList
            this.gameBucketKeyList.Clear();

            // The list was cleared just above so a reused instance does not keep entries from an
            // earlier Load; a count of zero or below reads no entries.
            int nLoad = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int _i = 0; _i < nLoad; _i++)
            {
                // A new GameBucketKey is created for each entry, so the list never holds the same
                // instance twice.
                GameBucketKey _sValue = new GameBucketKey ();
                Serializer.LoadMessage(stream, _sValue);
                this.gameBucketKeyList.Add(_sValue);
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

        public ReqGetGameBucketList() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Same layout as ReqGetGameBucketList, except that its list holds GameBucketKeyValue entries,
    /// each carrying a value string as well.
    /// </summary>
    public sealed class ReqSetGameBucketList : IMessage
    {
        public const int nMsgID = 252137050;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int gameNo;
        public List<GameBucketKeyValue> gameBucketKeyValueList = new List<GameBucketKeyValue>();

        public override int GetID()
        {
            return ReqSetGameBucketList.nMsgID;
        }

        public override string GetName()
        {
            return "ReqSetGameBucketList";
        }

        /// <summary>
        /// Example: with three key-value entries, the list part is 4 bytes for the count plus
        /// GetMessageLength for each of the three entries.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(ReqSetGameBucketList.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(gameNo); //game_no
            // for add gameBucketKeyValueList
            _msgLength += sizeof(int);
            foreach (IMessage msg in this.gameBucketKeyValueList)
            {
              _msgLength += Serializer.GetMessageLength(msg);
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
            Serializer.SaveInt (stream, gameNo);
            // add gameBucketKeyValueList
            stream.Write(IPAddress.HostToNetworkOrder(gameBucketKeyValueList.Count));
            foreach (IMessage msg in this.gameBucketKeyValueList)
            {
                Serializer.SaveMessage(stream, msg);
            }
        }

        /// <summary>
        /// Reads the header, gameNo and count in the order Save wrote them, then one new
        /// GameBucketKeyValue per entry.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqSetGameBucketList.nMsgID)
                {
                    throw new XDRException("ReqSetGameBucketList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            gameNo = Serializer.LoadInt (stream);
            // add gameBucketKeyValueList
            this.gameBucketKeyValueList.Clear();

            // Clearing first means the loaded list holds exactly the count read here; a count of
            // zero or below leaves it empty.
            int nLoad = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int _i = 0; _i < nLoad; _i++)
            {
                GameBucketKeyValue _sValue = new GameBucketKeyValue ();
                Serializer.LoadMessage(stream, _sValue);
                this.gameBucketKeyValueList.Add(_sValue);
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

        public ReqSetGameBucketList() {
            bSubMessageFlag = false;
        }

    }
    /// <summary>
    /// Its layout matches ReqGetGameBucketList byte for byte, so only the identifier tells the two
    /// apart, and Load of one type rejects a top-level stream of the other.
    /// </summary>
    public sealed class ReqRemoveGameBucketList : IMessage
    {
        public const int nMsgID = 244981290;
        private bool bSubMessageFlag = false;
        public ReqHeader header = new ReqHeader();
        public int gameNo;
        public List<GameBucketKey> gameBucketKeyList = new List<GameBucketKey>();

        public override int GetID()
        {
            return ReqRemoveGameBucketList.nMsgID;
        }

        public override string GetName()
        {
            return "ReqRemoveGameBucketList";
        }

        /// <summary>
        /// Same size rule as the other list requests: identifier when top-level, header, gameNo, a
        /// 4-byte count, then each key's message length.
        /// </summary>
        public override int GetLength()
        {
            int _msgLength = 0;
            if (!this.bSubMessageFlag) //subMessage
            {

                _msgLength += Serializer.GetIntLength(ReqRemoveGameBucketList.nMsgID);
            }
            _msgLength += Serializer.GetMessageLength (header); //header
            _msgLength += Serializer.GetIntLength(gameNo); //game_no
            // for add gameBucketKeyList
            _msgLength += sizeof(int);
            foreach (IMessage msg in this.gameBucketKeyList)
            {
              _msgLength += Serializer.GetMessageLength(msg);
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
            Serializer.SaveInt (stream, gameNo);
            // add gameBucketKeyList
            stream.Write(IPAddress.HostToNetworkOrder(gameBucketKeyList.Count));
            foreach (IMessage msg in this.gameBucketKeyList)
            {
                Serializer.SaveMessage(stream, msg);
            }
        }

        /// <summary>
        /// A mismatched identifier throws before the list is cleared, so an existing list survives
        /// a rejected stream.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!this.bSubMessageFlag) //subMessage
            {
                int saveMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (saveMsgID != ReqRemoveGameBucketList.nMsgID)
                {
                    throw new XDRException("ReqRemoveGameBucketList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage (stream, header);
            gameNo = Serializer.LoadInt (stream);
            // add gameBucketKeyList
            this.gameBucketKeyList.Clear();

            // Each pass reads one nested GameBucketKey in the format its own Save produced.
            int nLoad = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int _i = 0; _i < nLoad; _i++)
            {
                GameBucketKey _sValue = new GameBucketKey ();
                Serializer.LoadMessage(stream, _sValue);
                this.gameBucketKeyList.Add(_sValue);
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

        public ReqRemoveGameBucketList() {
            bSubMessageFlag = false;
        }

    }
}
