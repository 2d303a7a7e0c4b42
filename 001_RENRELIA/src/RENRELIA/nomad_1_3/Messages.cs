/*
 * Defines request messages that each write themselves to a binary stream and read themselves back
 * through the shared IMessage contract. In every class, GetLength adds up the sizes of the same
 * fields, in the same order, that Save writes and Load reads, so a field added to one of the three
 * must be added to all three. Unless the sub-message flag is set, the stream starts with the
 * class's numeric identifier, and Load checks it before reading anything else. All classes except
 * the two Expose option classes then carry a ReqHeader before their own fields. Lists go out as an
 * Int32 count in network byte order, followed by each element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// Carries a requester number, a list of member numbers and a realTime flag. On the wire the
	/// order is identifier, header, requesterMemberNo, count, each member number, then realTime,
	/// which is not the order the fields are declared in.
	/// </summary>
	public sealed class ReqGetProfileList2 : IMessage
	{
		/// <summary>
		/// Written first by Save and compared by Load, where a mismatch throws XDRException, so
		/// both ends must agree on this value.
		/// </summary>
		public const int nMsgID = 227880874;

		/// <summary>
		/// Initialized here because Load hands this existing instance to LoadMessage instead of
		/// assigning a new one.
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// Initialized so that GetLength and Save can iterate over it even when no members were
		/// added; foreach over a null list would throw.
		/// </summary>
		public List<long> memberNoList = new List<long>();

		public long requesterMemberNo;

		public bool realTime;

		/// <summary>
		/// When true, the identifier is neither written nor checked, so the message can sit inside
		/// another one. Sender and receiver must set it the same way, or the reader is shifted by
		/// the four identifier bytes.
		/// </summary>
		private bool bSubMessageFlag;

		public ReqGetProfileList2()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileList2";
		}

		/// <summary>
		/// Mirrors Save step by step. The literal 4 stands for the Int32 count that Save writes
		/// directly with stream.Write. With two member numbers, for example, the total is
		/// identifier + header + requester + 4 + two long lengths + the boolean length.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			num += 4;
			foreach (long item in memberNoList)
			{
				num += Serializer.GetLongLength(item);
			}
			// The boolean is counted last because Save writes it after the list.
			return num + Serializer.GetBooleanLength(realTime);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			// The header precedes every body field here and in GetLength and Load; moving it in
			// one method only would misalign the other two.
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			// The count is converted to network byte order, and Load converts it back with
			// NetworkToHostOrder. On a little-endian host a Count of 3 goes out as bytes 00 00 00
			// 03.
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long item in memberNoList)
			{
				Serializer.SaveLong(stream, item);
			}
			Serializer.SaveBoolean(stream, realTime);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				// The identifier is read before anything else. If it does not match, the exception
				// leaves the stream just past those four bytes and every field unchanged.
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileList2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			requesterMemberNo = Serializer.LoadLong(stream);
			// Clearing first makes loading into a reused instance replace the old entries rather
			// than append to them.
			memberNoList.Clear();
			// A zero or negative count skips the loop and leaves the list empty. The count has no
			// upper bound, so a large value keeps reading elements from the stream.
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				long item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
			}
			realTime = Serializer.LoadBoolean(stream);
		}

		/// <summary>
		/// Must be set before GetLength, Save or Load is called, since all three read the flag.
		/// GetLength leaves out the identifier's size while it is true.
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
	/// Works like the member-number list request, but names profiles by strings. requesterMemberNo
	/// is declared and written before the list, and no flag follows it.
	/// </summary>
	public sealed class ReqGetProfileListByHidList : IMessage
	{
		public const int nMsgID = 259016058;

		public ReqHeader header = new ReqHeader();

		public long requesterMemberNo;

		public List<string> hidList = new List<string>();

		private bool bSubMessageFlag;

		public ReqGetProfileListByHidList()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileListByHidList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			num += 4;
			foreach (string hid in hidList)
			{
				// Each entry's size depends on its UTF-8 encoding, so the total grows with the
				// string contents and not just the entry count. Save and Load pass the same
				// encoding name, and the three must keep matching.
				num += Serializer.GetStringLength(hid, "utf-8");
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			// An empty list still writes its zero count, so the reader always finds the four count
			// bytes.
			stream.Write(IPAddress.HostToNetworkOrder(hidList.Count));
			foreach (string hid in hidList)
			{
				Serializer.SaveString(stream, hid, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileListByHidList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			requesterMemberNo = Serializer.LoadLong(stream);
			// Cleared before refilling, as in the other list requests, so a reused instance holds
			// only the freshly read strings.
			hidList.Clear();
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				string item = Serializer.LoadString(stream, "utf-8");
				hidList.Add(item);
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
	/// Same layout as ReqGetProfileList2 without the trailing realTime boolean: identifier, header,
	/// requesterMemberNo, count, then member numbers.
	/// </summary>
	public sealed class ReqGetProfileOnlineList : IMessage
	{
		public const int nMsgID = 49779066;

		public ReqHeader header = new ReqHeader();

		public List<long> memberNoList = new List<long>();

		public long requesterMemberNo;

		private bool bSubMessageFlag;

		public ReqGetProfileOnlineList()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileOnlineList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			// Space for the Int32 count, which Save writes even when the list is empty.
			num += 4;
			foreach (long item in memberNoList)
			{
				num += Serializer.GetLongLength(item);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long item in memberNoList)
			{
				Serializer.SaveLong(stream, item);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileOnlineList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			requesterMemberNo = Serializer.LoadLong(stream);
			memberNoList.Clear();
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				long item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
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
	/// Has the same fields and wire layout as ReqGetProfileOnlineList. Only the identifier and name
	/// differ, so Load of either rejects the other's bytes through the identifier check, unless the
	/// sub-message flag skips that check.
	/// </summary>
	public sealed class ReqGetProfileOnline2List : IMessage
	{
		public const int nMsgID = 95297530;

		public ReqHeader header = new ReqHeader();

		public List<long> memberNoList = new List<long>();

		public long requesterMemberNo;

		private bool bSubMessageFlag;

		public ReqGetProfileOnline2List()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileOnline2List";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			num += 4;
			foreach (long item in memberNoList)
			{
				num += Serializer.GetLongLength(item);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long item in memberNoList)
			{
				Serializer.SaveLong(stream, item);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileOnline2List.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			requesterMemberNo = Serializer.LoadLong(stream);
			memberNoList.Clear();
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				long item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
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
	/// Places gameNo, an Int32, between the header and the member list and ends with realTime.
	/// Unlike the other list requests it has no requester number.
	/// </summary>
	public sealed class ReqGetExtendedProfileList : IMessage
	{
		public const int nMsgID = 79316634;

		public ReqHeader header = new ReqHeader();

		public List<long> memberNoList = new List<long>();

		public int gameNo;

		public bool realTime;

		private bool bSubMessageFlag;

		public ReqGetExtendedProfileList()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetExtendedProfileList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			// gameNo is measured before the count prefix because Save writes it right after the
			// header.
			num += Serializer.GetIntLength(gameNo);
			num += 4;
			foreach (long item in memberNoList)
			{
				num += Serializer.GetLongLength(item);
			}
			return num + Serializer.GetBooleanLength(realTime);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, gameNo);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long item in memberNoList)
			{
				Serializer.SaveLong(stream, item);
			}
			Serializer.SaveBoolean(stream, realTime);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetExtendedProfileList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Read as an Int32 at the same position Save wrote it, before the list count; reading
			// the count first would take gameNo's bytes as the list length.
			gameNo = Serializer.LoadInt(stream);
			memberNoList.Clear();
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				long item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
			}
			realTime = Serializer.LoadBoolean(stream);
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
	/// The smallest of the requests that carry a header: identifier, header, then one long.
	/// </summary>
	public sealed class ReqGetMyProfile : IMessage
	{
		public const int nMsgID = 229191402;

		public ReqHeader header = new ReqHeader();

		public long memberNo;

		private bool bSubMessageFlag;

		public ReqGetMyProfile()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetMyProfile";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			return num + Serializer.GetLongLength(memberNo);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, memberNo);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetMyProfile.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			memberNo = Serializer.LoadLong(stream);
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
	/// Two longs follow the header, requesterMemberNo before memberNo. Both have the same type, so
	/// swapping the two Save or the two Load calls would silently exchange the values instead of
	/// failing.
	/// </summary>
	public sealed class ReqGetProfileDetail : IMessage
	{
		public const int nMsgID = 167459338;

		public ReqHeader header = new ReqHeader();

		public long requesterMemberNo;

		public long memberNo;

		private bool bSubMessageFlag;

		public ReqGetProfileDetail()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileDetail";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			return num + Serializer.GetLongLength(memberNo);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			Serializer.SaveLong(stream, memberNo);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileDetail.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Must stay in the same order as the writes in Save for the reason given on the class.
			requesterMemberNo = Serializer.LoadLong(stream);
			memberNo = Serializer.LoadLong(stream);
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
	/// Extends ReqGetProfileDetail's layout with a trailing Int32 gameNo. On the wire the two
	/// differ only by that field and the identifier.
	/// </summary>
	public sealed class ReqGetProfileDetail2 : IMessage
	{
		public const int nMsgID = 111393546;

		public ReqHeader header = new ReqHeader();

		public long requesterMemberNo;

		public long memberNo;

		public int gameNo;

		private bool bSubMessageFlag;

		public ReqGetProfileDetail2()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetProfileDetail2";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += Serializer.GetLongLength(requesterMemberNo);
			num += Serializer.GetLongLength(memberNo);
			return num + Serializer.GetIntLength(gameNo);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, requesterMemberNo);
			Serializer.SaveLong(stream, memberNo);
			// gameNo is written last, after both longs, and GetLength adds its size last as well.
			Serializer.SaveInt(stream, gameNo);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetProfileDetail2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			requesterMemberNo = Serializer.LoadLong(stream);
			memberNo = Serializer.LoadLong(stream);
			gameNo = Serializer.LoadInt(stream);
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
	/// Carries only the header and a list of member numbers, with no requester number and no
	/// trailing flag.
	/// </summary>
	public sealed class ReqGetCurrentGameNo : IMessage
	{
		public const int nMsgID = 97885690;

		public ReqHeader header = new ReqHeader();

		public List<long> memberNoList = new List<long>();

		private bool bSubMessageFlag;

		public ReqGetCurrentGameNo()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetCurrentGameNo";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(nMsgID);
			}
			num += Serializer.GetMessageLength(header);
			num += 4;
			foreach (long item in memberNoList)
			{
				num += Serializer.GetLongLength(item);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long item in memberNoList)
			{
				Serializer.SaveLong(stream, item);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nMsgID != identifier)
				{
					throw new XDRException("ReqGetCurrentGameNo.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// As in the other list requests, the list is cleared before the count is read, so a
			// failed identifier check above leaves the old entries in place.
			memberNoList.Clear();
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num; i++)
			{
				long item = Serializer.LoadLong(stream);
				memberNoList.Add(item);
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
	/// Carries no ReqHeader, only a UTF-8 string and a boolean after the optional identifier.
	/// </summary>
	public sealed class ExposePropertyOption : IMessage
	{
		private bool bSubMessageFlag;

		public const int nMsgID = 223697914;

		public string exposeCode;

		public bool expose;

		public ExposePropertyOption()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			// Returns the literal rather than nMsgID. The same number is repeated in GetLength,
			// Save and Load, so changing the identifier means changing every copy.
			return 223697914;
		}

		public override string GetName()
		{
			return "ExposePropertyOption";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(223697914);
			}
			// The string is measured with the same encoding name that Save uses, so the reported
			// length matches the bytes produced.
			num += Serializer.GetStringLength(exposeCode, "utf-8");
			return num + Serializer.GetBooleanLength(expose);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(223697914));
			}
			Serializer.SaveString(stream, exposeCode, "utf-8");
			Serializer.SaveBoolean(stream, expose);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (223697914 != identifier)
				{
					throw new XDRException("ExposePropertyOption.Load() - Invalid message identifier");
				}
			}
			// Fields are read in the order Save wrote them: the string first, then the boolean.
			exposeCode = Serializer.LoadString(stream, "utf-8");
			expose = Serializer.LoadBoolean(stream);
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
	/// Identical in layout to ExposePropertyOption, holding idpCode in place of exposeCode. Only
	/// the identifier tells the two apart on the wire, and when the sub-message flag is set not
	/// even that does.
	/// </summary>
	public sealed class ExposeIdpOption : IMessage
	{
		private bool bSubMessageFlag;

		public const int nMsgID = 140369690;

		public string idpCode;

		public bool expose;

		public ExposeIdpOption()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			// The literal here has the same value as nMsgID and is repeated in GetLength, Save and
			// Load, so all copies must change together.
			return 140369690;
		}

		public override string GetName()
		{
			return "ExposeIdpOption";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!bSubMessageFlag)
			{
				num += Serializer.GetIntLength(140369690);
			}
			num += Serializer.GetStringLength(idpCode, "utf-8");
			return num + Serializer.GetBooleanLength(expose);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(140369690));
			}
			Serializer.SaveString(stream, idpCode, "utf-8");
			Serializer.SaveBoolean(stream, expose);
		}

		public override void Load(BinaryReader stream)
		{
			if (!bSubMessageFlag)
			{
				int identifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Compares against the literal, which has the same value as nMsgID, and throws
				// before idpCode or expose is touched.
				if (140369690 != identifier)
				{
					throw new XDRException("ExposeIdpOption.Load() - Invalid message identifier");
				}
			}
			idpCode = Serializer.LoadString(stream, "utf-8");
			expose = Serializer.LoadBoolean(stream);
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
