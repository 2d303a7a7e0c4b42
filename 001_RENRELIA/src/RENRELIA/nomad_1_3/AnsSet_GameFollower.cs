/*
 * Defines the reply messages for follower, followee, game-mate relation count, social point and
 * social extra data requests, each able to size, write and read itself in a fixed binary layout.
 * Every class follows the same path: an optional 4-byte message identifier in network (big-endian)
 * byte order, then an AnsHeader, then any payload fields in a fixed order, with lists written as a
 * 4-byte count followed by their elements. GetLength, Save and Load must visit the same fields in
 * the same order, so a change to one must be made to all three. The per-instance sub-message flag
 * decides whether the identifier is present, and the writer and the reader must agree on it.
 */
using System.IO;
using System.Collections.Generic;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// Reply carrying only a header. Six other classes here share this layout, so the message
	/// identifier is the only thing on the wire that tells them apart.
	/// </summary>
	public sealed class AnsSetGameFollower : IMessage
	{
        /// <summary>
        /// Written ahead of the body by Save and compared by Load whenever the sub-message flag is
        /// false. Each class here uses its own value, and Load rejects any value other than its
        /// own.
        /// </summary>
        public const int nMsgID = (int)0x0CBF9F1A;

		/// <summary>
		/// When true, the identifier is left out of GetLength, Save and Load alike. If one side
		/// sets it and the other does not, every later field is read from the wrong offset.
		/// </summary>
		private bool bSubMessageFlag = false;
        /// <summary>
        /// Created with the message and serialized right after the identifier. Load fills this
        /// existing instance rather than creating a new one.
        /// </summary>
        public AnsHeader header = new AnsHeader();

        public AnsSetGameFollower() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsSetGameFollower"; }

        /// <summary>
        /// The result must equal the number of bytes Save writes, so every field Save emits has a
        /// matching term here, in the same conditions.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (bSubMessageFlag == false)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (false == bSubMessageFlag)
            {
                // BinaryWriter writes integers little-endian, so the value is swapped to network
                // order first. Load undoes this with NetworkToHostOrder.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                // ReadInt32 has already consumed 4 bytes by the time of the check, so on a
                // mismatch the exception leaves the stream past the identifier and the header
                // untouched.
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsSetGameFollower.Load() - Invalid message identifier");
                }
            }

            // Runs only after the identifier has been checked (or skipped), so a wrong message
            // type never reaches the header parser.
            Serializer.LoadMessage(stream, header);
        }

        /// <summary>
        /// Plain state: neither Save nor Load changes it, so it must be set before GetLength, Save
        /// or Load is called and stays in effect for later calls.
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
	/// Header-only reply with the same byte layout as AnsSetGameFollower. Only nMsgID differs, so
	/// with the sub-message flag set the two cannot be told apart from the bytes.
	/// </summary>
	public sealed class AnsSetGameFollowers : IMessage
	{
        public const int nMsgID = (int)0x0BB48E0A;

		/// <summary>
		/// Same meaning as in the other classes: true drops the 4-byte identifier from length,
		/// write and read.
		/// </summary>
		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsSetGameFollowers() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsSetGameFollowers"; }

        /// <summary>
        /// Identifier term (skipped for sub-messages) plus the header's own length, matching the
        /// two writes in Save.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                // Network byte order, mirrored by the NetworkToHostOrder read in Load.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                // Identifier is read and checked before the header. A mismatch throws XDRException
                // and stops loading.
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsSetGameFollowers.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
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
	/// Header-only reply. Its layout equals the other header-only classes here, distinguished only
	/// by nMsgID.
	/// </summary>
	public sealed class AnsDismissGameFollower : IMessage
	{
        public const int nMsgID = (int)0x0B034D9A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsDismissGameFollower() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsDismissGameFollower"; }

        /// <summary>
        /// Same two terms as the other header-only replies: the optional identifier and the header.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                // Any identifier but this class's own constant raises XDRException, including the
                // identifier of a sibling with an identical body.
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsDismissGameFollower.Load() - Invalid message identifier");
                }
            }

            // The header is loaded into the instance created at construction, so fields not
            // covered by the load keep their earlier values.
            Serializer.LoadMessage(stream, header);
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
	/// Header-only reply, sized, written and read exactly like AnsDismissGameFollower apart from
	/// its identifier.
	/// </summary>
	public sealed class AnsDismissGameFollowers : IMessage
	{
        public const int nMsgID = (int)0x0C33C18A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsDismissGameFollowers() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsDismissGameFollowers"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                // Big-endian identifier, skipped entirely when this message is embedded as a
                // sub-message.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsDismissGameFollowers.Load() - Invalid message identifier");
                }
            }

            // Header comes straight after the identifier check, the same order Save uses.
            Serializer.LoadMessage(stream, header);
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
	/// Reply with one integer after the header. For example, with the flag false the bytes are the
	/// identifier, the header, then count as written by Serializer.SaveInt.
	/// </summary>
	public sealed class AnsGetGameFollowersCount : IMessage
	{
        public const int nMsgID = (int)0x0F4EB58A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Written after the header and read back in the same position. No range is enforced here,
		/// so zero and negative values pass through unchanged.
		/// </summary>
		public int count;

        public AnsGetGameFollowersCount() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetGameFollowersCount"; }

        /// <summary>
        /// Third term sizes count with the same Serializer helper family that Save uses, keeping
        /// length and output in step.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetIntLength(count);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // Must stay after the header: Load reads the header first and then this integer.
            Serializer.SaveInt(stream, count);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetGameFollowersCount.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Overwrites any previous value; the header must already have been consumed for this
            // read to start at the right byte.
            count = Serializer.LoadInt(stream);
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
	/// Reply with a header followed by a counted list of GameMateRelation entries. For two entries
	/// the body is the header, the count bytes 00 00 00 02, then each entry's serialized form in
	/// list order.
	/// </summary>
	public sealed class AnsGetGameFollowers : IMessage
	{
        public const int nMsgID = (int)0x0AA385BA;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Serialized in list order, preceded by its Count. Load clears and refills this same list
        /// object.
        /// </summary>
        public List<GameMateRelation> gameMateRelationList = new List<GameMateRelation>();

        public AnsGetGameFollowers() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetGameFollowers"; }

        /// <summary>
        /// Total = identifier term + header length + 4 for the list count + each element's length.
        /// With an empty list, only the 4-byte count follows the header.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // The count is written with stream.Write of an int, which always takes 4 bytes, so a
            // fixed 4 is used instead of a Serializer helper.
            nLength += (int)4; // List[GameMateRelation].Count;
            foreach (GameMateRelation elem in gameMateRelationList)
            {
                nLength += Serializer.GetMessageLength(elem);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // The count goes out in network order before any element, so the reader knows how many
            // elements to parse.
            stream.Write(IPAddress.HostToNetworkOrder(gameMateRelationList.Count));
            foreach (GameMateRelation elem in gameMateRelationList)
            {
                // Elements are written one after another with no separators. The reader relies on
                // each element's own layout to find where the next begins.
                Serializer.SaveMessage(stream, elem);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetGameFollowers.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Cleared first so a reused message does not keep entries from an earlier load
            // appended ahead of the new ones.
            gameMateRelationList.Clear();
            // The count is converted from network order. If it is zero or negative, the loop below
            // does not run and the list stays empty.
            int _3list = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            int _3count;
            for (_3count = 0; _3count < _3list; ++_3count)
            {
                // A new object for each element, so entries in the list never share state.
                GameMateRelation _3elem = new GameMateRelation();
                Serializer.LoadMessage(stream, _3elem);
                gameMateRelationList.Add(_3elem);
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
	/// Same layout as AnsGetGameFollowersCount (header then one integer); only the identifier
	/// differs.
	/// </summary>
	public sealed class AnsGetGameFolloweesCount : IMessage
	{
        public const int nMsgID = (int)0x0D9F7C8A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
		public int count;

        public AnsGetGameFolloweesCount() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetGameFolloweesCount"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // Sized with the same helper used for the count field in AnsGetGameFollowersCount.
            nLength += Serializer.GetIntLength(count);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // Payload order is header first, then count, matching Load below.
            Serializer.SaveInt(stream, count);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetGameFolloweesCount.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Replaces any earlier count with the value read after the header.
            count = Serializer.LoadInt(stream);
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
	/// Same layout as AnsGetGameFollowers: header, 4-byte big-endian count, then GameMateRelation
	/// entries. Only nMsgID differs.
	/// </summary>
	public sealed class AnsGetGameFollowees : IMessage
	{
        public const int nMsgID = (int)0x0404DB5A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
        public List<GameMateRelation> gameMateRelationList = new List<GameMateRelation>();

        public AnsGetGameFollowees() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetGameFollowees"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // Fixed 4 bytes for the list count written by stream.Write in Save.
            nLength += (int)4; // List[GameMateRelation].Count;
            foreach (GameMateRelation elem in gameMateRelationList)
            {
                nLength += Serializer.GetMessageLength(elem);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // Count first, in network order, then the entries in list order.
            stream.Write(IPAddress.HostToNetworkOrder(gameMateRelationList.Count));
            foreach (GameMateRelation elem in gameMateRelationList)
            {
                Serializer.SaveMessage(stream, elem);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetGameFollowees.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Clearing before the loop makes Load replace the list contents instead of adding to
            // them.
            gameMateRelationList.Clear();
            // A non-positive count leaves the list empty; otherwise exactly that many entries are
            // read.
            int _3list = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            int _3count;
            for (_3count = 0; _3count < _3list; ++_3count)
            {
                GameMateRelation _3elem = new GameMateRelation();
                Serializer.LoadMessage(stream, _3elem);
                gameMateRelationList.Add(_3elem);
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
	/// Reply with two independent lists after the header: relation codes as UTF-8 strings, then
	/// integers. For codes ["a","b"] and counts [3,5] the body is the header, 00 00 00 02, both
	/// strings, 00 00 00 02, then both integers.
	/// </summary>
	public sealed class AnsGetGameMateRelationsCount : IMessage
	{
        public const int nMsgID = (int)0x0D2206AA;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Each list carries its own count on the wire. Nothing here pairs the entries by index or
        /// checks that the two lists have equal length.
        /// </summary>
        public List<string> relationCodeList = new List<string>();
        public List<int> countList = new List<int>();

        public AnsGetGameMateRelationsCount() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetGameMateRelationsCount"; }

        /// <summary>
        /// Both lists add a fixed 4-byte count plus their elements. Strings are sized with the same
        /// "utf-8" encoding name that Save and Load pass, so the length matches the encoded bytes.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            nLength += (int)4; // List[string].Count;
            foreach (string elem in relationCodeList)
            {
                // The encoding passed here must match the one in SaveString and LoadString, or the
                // computed length and the written bytes diverge.
                nLength += Serializer.GetStringLength(elem, "utf-8");
            }
            nLength += (int)4; // List[int].Count;
            foreach (int elem in countList)
            {
                nLength += Serializer.GetIntLength(elem);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // All strings are written before any integer, each block preceded by its own count, so
            // the reader can parse the two blocks one after the other.
            stream.Write(IPAddress.HostToNetworkOrder(relationCodeList.Count));
            foreach (string elem in relationCodeList)
            {
                Serializer.SaveString(stream, elem, "utf-8");
            }
            // The integer count is independent of the string count above and is written even when
            // the string list is empty.
            stream.Write(IPAddress.HostToNetworkOrder(countList.Count));
            foreach (int elem in countList)
            {
                Serializer.SaveInt(stream, elem);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetGameMateRelationsCount.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Both lists are cleared before filling, so reloading replaces their earlier contents.
            relationCodeList.Clear();
            // The string block is read completely before the integer block, the same order Save
            // writes them.
            int _3list = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            int _3count;
            for (_3count = 0; _3count < _3list; ++_3count)
            {
                string _3elem = Serializer.LoadString(stream, "utf-8");
                relationCodeList.Add(_3elem);
            }
            countList.Clear();
            // The count and loop variables are reused for the second list; the count is re-read
            // from the stream, and a non-positive value leaves countList empty.
            _3list = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (_3count = 0; _3count < _3list; ++_3count)
            {
                int _3elem = Serializer.LoadInt(stream);
                countList.Add(_3elem);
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
	/// Header-only reply with the same byte layout as the other header-only messages here; only its
	/// identifier sets it apart.
	/// </summary>
	public sealed class AnsSetSocialPoint : IMessage
	{
        public const int nMsgID = (int)0x0947083A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsSetSocialPoint() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsSetSocialPoint"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            // Optional identifier plus header; no payload follows.
            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsSetSocialPoint.Load() - Invalid message identifier");
                }
            }

            // Only the header is read after the identifier check, so the stream stays positioned
            // just past it.
            Serializer.LoadMessage(stream, header);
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
	/// Header-only reply, identical in layout to AnsSetSocialPoint except for nMsgID.
	/// </summary>
	public sealed class AnsAddSocialPoint : IMessage
	{
        public const int nMsgID = (int)0x03470C0A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsAddSocialPoint() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsAddSocialPoint"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            // Nothing follows the header for this message.
            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsAddSocialPoint.Load() - Invalid message identifier");
                }
            }

            // Header is the whole body; loading it completes the message.
            Serializer.LoadMessage(stream, header);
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
	/// Reply with the header followed by one integer, socialPoint.
	/// </summary>
	public sealed class AnsGetSocialPoint : IMessage
	{
        public const int nMsgID = (int)0x0C8B4C0A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Written after the header and read back in the same place. Its value is not range-checked
		/// here.
		/// </summary>
		public int socialPoint;

        public AnsGetSocialPoint() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetSocialPoint"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // Sized with the same integer helper used for the other single-integer replies.
            nLength += Serializer.GetIntLength(socialPoint);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // Must follow the header to match the read order in Load.
            Serializer.SaveInt(stream, socialPoint);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetSocialPoint.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // Replaces any previous value once the header has been read.
            socialPoint = Serializer.LoadInt(stream);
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
	/// Header-only reply, sized and serialized like the other header-only classes in this group.
	/// </summary>
	public sealed class AnsSetSocialExtraData : IMessage
	{
        public const int nMsgID = (int)0x00E3B77A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();

        public AnsSetSocialExtraData() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsSetSocialExtraData"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // Identifier term (when not a sub-message) plus the header length, and nothing else.
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsSetSocialExtraData.Load() - Invalid message identifier");
                }
            }

            // Loading the header completes the message; no payload fields follow.
            Serializer.LoadMessage(stream, header);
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
	/// Reply with the header followed by one UTF-8 string, extraData.
	/// </summary>
	public sealed class AnsGetSocialExtraData : IMessage
	{
        public const int nMsgID = (int)0x04B09B4A;

		private bool bSubMessageFlag = false;
        public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Serialized with the "utf-8" encoding name in GetLength, Save and Load alike. Load
		/// replaces it with the decoded string.
		/// </summary>
		public string extraData;

        public AnsGetSocialExtraData() { }

        public override int GetID() { return nMsgID; }
        public override string GetName() { return "AnsGetSocialExtraData"; }

        public override int GetLength()
        {
            int nLength = 0;
            if (false == bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(header);
            // The string's length is computed with the same encoding Save uses, so the total
            // matches the written bytes.
            nLength += Serializer.GetStringLength(extraData, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            // Written last, after the header, the same position Load reads it from.
            Serializer.SaveString(stream, extraData, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (bSubMessageFlag == false)
            {
                int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("AnsGetSocialExtraData.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, header);
            // The string is read only after the identifier check and the header, mirroring Save.
            extraData = Serializer.LoadString(stream, "utf-8");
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
}
