/*
 * Answer messages that convert themselves to and from a binary stream in network byte order. Every
 * class here uses the same layout. GetLength adds up the bytes that Save will write. Save writes
 * an optional 4-byte message identifier, then the header, then the other fields in a fixed order.
 * Load reads them back in that same order and throws XDRException if the identifier does not
 * match. The sub-message flag is false by default; when set, the identifier is left out of all
 * three steps. Collections go on the wire as a 4-byte count followed by each element.
 */
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// Answer holding a game number and a list of ranking items. The wire order is identifier,
	/// header, gameNo, item count, then the items.
	/// </summary>
	public sealed class AnsGetRankingListNearMember2 : IMessage
	{
		/// <summary>
		/// Same value as the literal repeated in GetID, GetLength, Save and Load. Changing the
		/// identifier means editing all five places, or the written and checked values will
		/// disagree.
		/// </summary>
		public const int nMsgID = 152035002;

		public int gameNo;

		public AnsHeader header = new AnsHeader();

		public List<RankingItem> rankingList = new List<RankingItem>();

		/// <summary>
		/// When true, the 4-byte identifier is skipped in GetLength, Save and Load. The writer and
		/// the reader must use the same setting, or the reader's fields shift by 4 bytes.
		/// </summary>
		private bool bSubMessageFlag;

		public AnsGetRankingListNearMember2()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 152035002;
		}

		public override string GetName()
		{
			return "AnsGetRankingListNearMember2";
		}

		/// <summary>
		/// Must count exactly the fields Save writes, in step with it. For example, with the flag
		/// false and an empty list, the result is the identifier length plus the header length plus
		/// the gameNo length plus 4 for the zero count.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(152035002);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetIntLength(this.gameNo);
			// Counts the list-length prefix. Save writes it with BinaryWriter.Write(int), which is
			// always 4 bytes, so it is not taken from Serializer.
			num += 4;
			foreach (RankingItem current in this.rankingList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				// HostToNetworkOrder puts the value in big-endian order. The bytes on the wire are
				// then the same on any host, and Load undoes the swap with NetworkToHostOrder.
				stream.Write(IPAddress.HostToNetworkOrder(152035002));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, this.gameNo);
			// The count comes before the items so that Load knows how many to read. For example, 3
			// items are written as 00 00 00 03 and then three RankingItem bodies; an empty list
			// writes only the four zero bytes.
			stream.Write(IPAddress.HostToNetworkOrder(this.rankingList.Count));
			foreach (RankingItem current in this.rankingList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				// The identifier is read first and compared with this class's value. On a mismatch
				// the exception is thrown after 4 bytes have already been taken from the stream,
				// and no fields have been changed.
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 152035002)
				{
					throw new XDRException("AnsGetRankingListNearMember2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.gameNo = Serializer.LoadInt(stream);
			// Clearing first means a Load on a reused instance replaces the list instead of adding
			// to items from an earlier load.
			this.rankingList.Clear();
			// A count of zero or less skips the loop, so the list stays empty.
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				// A fresh RankingItem on each pass keeps every list entry a separate object filled
				// by LoadMessage.
				RankingItem rankingItem = new RankingItem();
				Serializer.LoadMessage(stream, rankingItem);
				this.rankingList.Add(rankingItem);
			}
		}

		/// <summary>
		/// Call this before GetLength, Save or Load, since all three read the flag.
		/// </summary>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
	/// <summary>
	/// Answer with a game number, one ranking entry for the member, and a ranking list.
	/// memberRanking sits between gameNo and the list count on the wire.
	/// </summary>
	public sealed class AnsGetGameMateRankingListByRankingKey : IMessage
	{
		public const int nMsgID = 136996474;

		public int gameNo;

		public AnsHeader header = new AnsHeader();

		public RankingItem memberRanking = new RankingItem();

		public List<RankingItem> rankingList = new List<RankingItem>();

		private bool bSubMessageFlag;

		public AnsGetGameMateRankingListByRankingKey()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 136996474;
		}

		public override string GetName()
		{
			return "AnsGetGameMateRankingListByRankingKey";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(136996474);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetIntLength(this.gameNo);
			// memberRanking is always counted and written, even when it still holds a freshly
			// constructed RankingItem.
			num += Serializer.GetMessageLength(this.memberRanking);
			num += 4;
			foreach (RankingItem current in this.rankingList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(136996474));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, this.gameNo);
			// Written after gameNo and before the list count; Load reads it back in the same
			// position.
			Serializer.SaveMessage(stream, this.memberRanking);
			stream.Write(IPAddress.HostToNetworkOrder(this.rankingList.Count));
			foreach (RankingItem current in this.rankingList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 136996474)
				{
					throw new XDRException("AnsGetGameMateRankingListByRankingKey.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.gameNo = Serializer.LoadInt(stream);
			// LoadMessage fills the existing memberRanking object in place rather than assigning a
			// new one.
			Serializer.LoadMessage(stream, this.memberRanking);
			this.rankingList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				RankingItem rankingItem = new RankingItem();
				Serializer.LoadMessage(stream, rankingItem);
				this.rankingList.Add(rankingItem);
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
	}
	/// <summary>
	/// Same fields and wire layout as AnsGetGameMateRankingListByRankingKey. Only the identifier
	/// and the name differ, so a stream written by one fails the identifier check in the other.
	/// </summary>
	public sealed class AnsGetGameMateRankingListByRankingKey2 : IMessage
	{
		public const int nMsgID = 205829322;

		public int gameNo;

		public AnsHeader header = new AnsHeader();

		public RankingItem memberRanking = new RankingItem();

		public List<RankingItem> rankingList = new List<RankingItem>();

		private bool bSubMessageFlag;

		public AnsGetGameMateRankingListByRankingKey2()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 205829322;
		}

		public override string GetName()
		{
			return "AnsGetGameMateRankingListByRankingKey2";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(205829322);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetIntLength(this.gameNo);
			// The member entry's length sits between gameNo and the 4-byte list count, matching
			// the order in Save.
			num += Serializer.GetMessageLength(this.memberRanking);
			num += 4;
			foreach (RankingItem current in this.rankingList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(205829322));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveMessage(stream, this.memberRanking);
			stream.Write(IPAddress.HostToNetworkOrder(this.rankingList.Count));
			foreach (RankingItem current in this.rankingList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 205829322)
				{
					throw new XDRException("AnsGetGameMateRankingListByRankingKey2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.gameNo = Serializer.LoadInt(stream);
			// Read in place into memberRanking before the list, in the order Save wrote it.
			Serializer.LoadMessage(stream, this.memberRanking);
			this.rankingList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				RankingItem rankingItem = new RankingItem();
				Serializer.LoadMessage(stream, rankingItem);
				this.rankingList.Add(rankingItem);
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
	}
	/// <summary>
	/// Answer with a game number, a single targetMemberRanking entry, and a ranking list. The wire
	/// order is header, gameNo, targetMemberRanking, count, items.
	/// </summary>
	public sealed class AnsGetRankingListByMemberNoList : IMessage
	{
		public const int nMsgID = 162520698;

		public int gameNo;

		public AnsHeader header = new AnsHeader();

		public RankingItem targetMemberRanking = new RankingItem();

		public List<RankingItem> rankingList = new List<RankingItem>();

		private bool bSubMessageFlag;

		public AnsGetRankingListByMemberNoList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 162520698;
		}

		public override string GetName()
		{
			return "AnsGetRankingListByMemberNoList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(162520698);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetIntLength(this.gameNo);
			// targetMemberRanking is always included; there is no flag marking it as absent.
			num += Serializer.GetMessageLength(this.targetMemberRanking);
			num += 4;
			foreach (RankingItem current in this.rankingList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(162520698));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveMessage(stream, this.targetMemberRanking);
			stream.Write(IPAddress.HostToNetworkOrder(this.rankingList.Count));
			foreach (RankingItem current in this.rankingList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 162520698)
				{
					throw new XDRException("AnsGetRankingListByMemberNoList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.gameNo = Serializer.LoadInt(stream);
			// Filled in place, directly after gameNo and before the list count.
			Serializer.LoadMessage(stream, this.targetMemberRanking);
			this.rankingList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				RankingItem rankingItem = new RankingItem();
				Serializer.LoadMessage(stream, rankingItem);
				this.rankingList.Add(rankingItem);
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
	}
	/// <summary>
	/// Same layout as AnsGetRankingListNearMember2, with header, gameNo, count and items, under its
	/// own identifier.
	/// </summary>
	public sealed class AnsGetRankingListByMemberNoList2 : IMessage
	{
		public const int nMsgID = 159861866;

		public int gameNo;

		public AnsHeader header = new AnsHeader();

		public List<RankingItem> rankingList = new List<RankingItem>();

		private bool bSubMessageFlag;

		public AnsGetRankingListByMemberNoList2()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 159861866;
		}

		public override string GetName()
		{
			return "AnsGetRankingListByMemberNoList2";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(159861866);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetIntLength(this.gameNo);
			// The 4 bytes of the list count, written directly by Save.
			num += 4;
			foreach (RankingItem current in this.rankingList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(159861866));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, this.gameNo);
			stream.Write(IPAddress.HostToNetworkOrder(this.rankingList.Count));
			foreach (RankingItem current in this.rankingList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 159861866)
				{
					throw new XDRException("AnsGetRankingListByMemberNoList2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.gameNo = Serializer.LoadInt(stream);
			// The list is cleared before reading so a reused instance holds only the new entries.
			this.rankingList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				RankingItem rankingItem = new RankingItem();
				Serializer.LoadMessage(stream, rankingItem);
				this.rankingList.Add(rankingItem);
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
	}
	/// <summary>
	/// Answer with only the header after the optional identifier.
	/// </summary>
	public sealed class AnsDeleteRankingMultiList : IMessage
	{
		public const int nMsgID = 198672698;

		public AnsHeader header = new AnsHeader();

		private bool bSubMessageFlag;

		public AnsDeleteRankingMultiList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 198672698;
		}

		public override string GetName()
		{
			return "AnsDeleteRankingMultiList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(198672698);
			}
			// With the flag false, this is the identifier length plus the header length; with it
			// true, only the header length.
			return num + Serializer.GetMessageLength(this.header);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(198672698));
			}
			Serializer.SaveMessage(stream, this.header);
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 198672698)
				{
					throw new XDRException("AnsDeleteRankingMultiList.Load() - Invalid message identifier");
				}
			}
			// The header is the whole body, so Load ends as soon as it is read.
			Serializer.LoadMessage(stream, this.header);
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
	/// <summary>
	/// Answer with the header followed by two signed-byte relation values, forward first and then
	/// backward.
	/// </summary>
	public sealed class AnsGetBothRelation : IMessage
	{
		public const int nMsgID = 257983914;

		public AnsHeader header = new AnsHeader();

		public sbyte forwardRelationType;

		public sbyte backwardRelationType;

		private bool bSubMessageFlag;

		public AnsGetBothRelation()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 257983914;
		}

		public override string GetName()
		{
			return "AnsGetBothRelation";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(257983914);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetSByteLength(this.forwardRelationType);
			// Each relation value is counted with Serializer's sbyte length, matching SaveSByte in
			// Save.
			return num + Serializer.GetSByteLength(this.backwardRelationType);
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(257983914));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveSByte(stream, this.forwardRelationType);
			// Backward is written after forward; Load reads them in the same order, so swapping
			// either side swaps the values.
			Serializer.SaveSByte(stream, this.backwardRelationType);
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 257983914)
				{
					throw new XDRException("AnsGetBothRelation.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.forwardRelationType = Serializer.LoadSByte(stream);
			this.backwardRelationType = Serializer.LoadSByte(stream);
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
	/// <summary>
	/// Answer with a list of member numbers and two maps from member number to relation value. Each
	/// of the three is written as its own 4-byte count followed by its entries.
	/// </summary>
	public sealed class AnsGetBothRelationList : IMessage
	{
		public const int nMsgID = 213339370;

		public AnsHeader header = new AnsHeader();

		public List<long> targetMemberNoList = new List<long>();

		public Dictionary<long, sbyte> forwardRelationTypeMap = new Dictionary<long, sbyte>();

		public Dictionary<long, sbyte> backwardRelationTypeMap = new Dictionary<long, sbyte>();

		private bool bSubMessageFlag;

		public AnsGetBothRelationList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 213339370;
		}

		public override string GetName()
		{
			return "AnsGetBothRelationList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(213339370);
			}
			num += Serializer.GetMessageLength(this.header);
			// Each of the three collections adds a 4-byte count here and again before the two
			// maps.
			num += 4;
			foreach (long current in this.targetMemberNoList)
			{
				num += Serializer.GetLongLength(current);
			}
			num += 4;
			// Each map entry counts one long key plus one sbyte value, in the same order that Save
			// writes the pair.
			foreach (KeyValuePair<long, sbyte> current2 in this.forwardRelationTypeMap)
			{
				num += Serializer.GetLongLength(current2.Key);
				num += Serializer.GetSByteLength(current2.Value);
			}
			num += 4;
			foreach (KeyValuePair<long, sbyte> current3 in this.backwardRelationTypeMap)
			{
				num += Serializer.GetLongLength(current3.Key);
				num += Serializer.GetSByteLength(current3.Value);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(213339370));
			}
			Serializer.SaveMessage(stream, this.header);
			stream.Write(IPAddress.HostToNetworkOrder(this.targetMemberNoList.Count));
			foreach (long current in this.targetMemberNoList)
			{
				Serializer.SaveLong(stream, current);
			}
			// Map pairs are written in the dictionary's enumeration order. Load rebuilds the map
			// by key, so the order in which pairs arrive does not change the result.
			stream.Write(IPAddress.HostToNetworkOrder(this.forwardRelationTypeMap.Count));
			foreach (KeyValuePair<long, sbyte> current2 in this.forwardRelationTypeMap)
			{
				long key = current2.Key;
				// The key goes before its value in each pair. For example, the pair (42, 1) is
				// written as a long 42 followed by an sbyte 1.
				Serializer.SaveLong(stream, key);
				sbyte value = current2.Value;
				Serializer.SaveSByte(stream, value);
			}
			stream.Write(IPAddress.HostToNetworkOrder(this.backwardRelationTypeMap.Count));
			foreach (KeyValuePair<long, sbyte> current3 in this.backwardRelationTypeMap)
			{
				long key2 = current3.Key;
				Serializer.SaveLong(stream, key2);
				sbyte value2 = current3.Value;
				Serializer.SaveSByte(stream, value2);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 213339370)
				{
					throw new XDRException("AnsGetBothRelationList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			// Each collection is cleared just before its own count is read. A failure part way
			// through leaves the earlier collections already replaced.
			this.targetMemberNoList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				long item = Serializer.LoadLong(stream);
				this.targetMemberNoList.Add(item);
			}
			this.forwardRelationTypeMap.Clear();
			// The forward-map count comes right after the last member number, so the list count
			// must be exact for this read to line up.
			int num3 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int j = 0; j < num3; j++)
			{
				long key = Serializer.LoadLong(stream);
				sbyte value = Serializer.LoadSByte(stream);
				// Dictionary.Add throws if the same key appears twice in one map's entries in the
				// stream.
				this.forwardRelationTypeMap.Add(key, value);
			}
			this.backwardRelationTypeMap.Clear();
			int num4 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int k = 0; k < num4; k++)
			{
				long key2 = Serializer.LoadLong(stream);
				sbyte value2 = Serializer.LoadSByte(stream);
				// The backward map is rebuilt the same way as the forward map: key, value, then
				// Add, which rejects duplicate keys.
				this.backwardRelationTypeMap.Add(key2, value2);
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
	}
	/// <summary>
	/// Answer with the header and a list of Profile messages.
	/// </summary>
	public sealed class AnsGetRelationList : IMessage
	{
		public const int nMsgID = 52211258;

		public AnsHeader header = new AnsHeader();

		public List<Profile> profileList = new List<Profile>();

		private bool bSubMessageFlag;

		public AnsGetRelationList()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 52211258;
		}

		public override string GetName()
		{
			return "AnsGetRelationList";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(52211258);
			}
			num += Serializer.GetMessageLength(this.header);
			// The 4-byte count of profiles comes before the profile bodies.
			num += 4;
			foreach (Profile current in this.profileList)
			{
				num += Serializer.GetMessageLength(current);
			}
			return num;
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(52211258));
			}
			Serializer.SaveMessage(stream, this.header);
			// The count is written big-endian so that Load's NetworkToHostOrder recovers it.
			stream.Write(IPAddress.HostToNetworkOrder(this.profileList.Count));
			foreach (Profile current in this.profileList)
			{
				Serializer.SaveMessage(stream, current);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 52211258)
				{
					throw new XDRException("AnsGetRelationList.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.profileList.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				// A new Profile on each pass is filled by LoadMessage and added, so entries never
				// share an object.
				Profile profile = new Profile();
				Serializer.LoadMessage(stream, profile);
				this.profileList.Add(profile);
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
	}
}
