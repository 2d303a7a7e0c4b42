/*
 * Message classes that each compute their own encoded size, write themselves to a BinaryWriter,
 * and read themselves back from a BinaryReader in one fixed field order. Unless the sub-message
 * flag is set, each encoding starts with the class's own identifier as a 4-byte big-endian int,
 * and Load rejects a stream whose leading identifier differs. Most classes then carry an
 * AnsHeader, followed by counted lists of longs, counted long-to-string maps, or counted lists of
 * nested IdpAuthTicketItem messages. GetLength, Save and Load must walk the fields in the same
 * order with the same sizes, so a field added to one of them has to be added to all three. The
 * flag is per instance and changes the layout, so it must match on the writing and reading sides
 * before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
	/// <summary>
	/// Reply holding a header, a list of member numbers and a map from member number to a UTF-8
	/// string, each collection preceded by its element count.
	/// </summary>
	public sealed class AnsGetMemberPhoneNoList : IMessage {
		public const int nMsgID = 135063610;

		public AnsGetMemberPhoneNoList():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetMemberPhoneNoList";
		}
		/// <summary>
		/// Adds up the byte sizes of the parts in the same order Save writes them; the two 4-byte
		/// counts come from sizeof(int) because Save writes them directly with stream.Write rather
		/// than through Serializer.
		/// </summary>
		public override int GetLength() {
			int len = 0;

			// A sub-message carries no identifier of its own, so its 4 identifier bytes are left
			// out here and in Save and Load alike.
			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			len += sizeof(int);			// count for memberNoList
			// An empty list still costs its 4-byte count, so the smallest body here is the header
			// plus 8 bytes for the two counts.
			foreach (long memberNoListItem in memberNoList) {
				len += Serializer.GetLongLength(memberNoListItem);
			}

			len += sizeof(int);			// count for phoneNoMap
			foreach(KeyValuePair<long, string> phoneNoMapItem in phoneNoMap) {
				len += Serializer.GetLongLength(phoneNoMapItem.Key);
				len += Serializer.GetStringLength(phoneNoMapItem.Value, "utf-8");
			}
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				// HostToNetworkOrder swaps the int to big-endian, and BinaryWriter then writes its
				// 4 bytes, so on a little-endian host the identifier leaves its most significant
				// byte first.
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			// The count is written in the same big-endian form as the identifier; a list of 3
			// members, for example, gives the bytes 00 00 00 03 on a little-endian host, followed
			// by the 3 longs.
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long memberNoListItem in memberNoList) {
				Serializer.SaveLong(stream, memberNoListItem);
			}
			stream.Write(IPAddress.HostToNetworkOrder(phoneNoMap.Count));
			// Entries go out in the dictionary's enumeration order as key then value, and the
			// reader rebuilds a dictionary, so the order of entries carries no meaning.
			foreach(KeyValuePair<long, string> phoneNoMapItemKeyValue in phoneNoMap) {
				Serializer.SaveLong(stream, phoneNoMapItemKeyValue.Key);
				Serializer.SaveString(stream, phoneNoMapItemKeyValue.Value, "utf-8");
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				// _len holds the identifier read from the stream, not a length; it is converted
				// back from big-endian before the comparison.
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// A mismatch throws before the header is read, so a stream holding a different
				// message type is rejected without the header being read.
				if(_len != AnsGetMemberPhoneNoList.nMsgID) throw new XDRException("AnsGetMemberPhoneNoList.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			// A count of zero or below skips the loop, so a negative count on the wire gives an
			// empty list rather than an error.
			int memberNoListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Clearing first makes Load replace the list's contents, so one instance can be
			// reloaded without keeping members from an earlier read.
			memberNoList.Clear();
			for (int i = 0; i < memberNoListReserve; i++) {
				long memberNoListItem = Serializer.LoadLong(stream);
				memberNoList.Add(memberNoListItem);
			}

			int phoneNoMapReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			phoneNoMap.Clear();
			for(int i = 0; i < phoneNoMapReserve; i++) {
				long phoneNoMapItemKey = Serializer.LoadLong(stream);
				string phoneNoMapItemValue = Serializer.LoadString(stream, "utf-8");
				// Dictionary.Add throws on a key already present, so a stream repeating a member
				// number stops the load midway and leaves the map partly filled.
				phoneNoMap.Add(phoneNoMapItemKey, phoneNoMapItemValue);
			}
		}
		/// <summary>
		/// Must be called before GetLength, Save or Load, since all three check the flag to decide
		/// whether the identifier is part of the encoding.
		/// </summary>
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		/// <summary>
		/// Defaults to false from the constructor, so a freshly built message writes and expects
		/// its identifier unless told otherwise.
		/// </summary>
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Written and read in list order, so the receiver sees the members in the same order the
		/// sender added them.
		/// </summary>
		public List<long> memberNoList = new List<long>();
		public Dictionary<long, string> phoneNoMap = new Dictionary<long, string>(); //key, value
	}

	/// <summary>
	/// Reply made of nothing but a header, so its encoding is the optional identifier followed by
	/// the header's own bytes.
	/// </summary>
	public sealed class AnsSetIdpAuthTicket : IMessage {
		public const int nMsgID = 111758042;

		public AnsSetIdpAuthTicket():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsSetIdpAuthTicket";
		}
		/// <summary>
		/// With the flag clear, the length is the identifier's size plus the header's; with it set,
		/// only the header is counted.
		/// </summary>
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
		}
		/// <summary>
		/// Reads the identifier only when it is not a sub-message, then loads the header fields
		/// into the existing header instance.
		/// </summary>
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsSetIdpAuthTicket.nMsgID) throw new XDRException("AnsSetIdpAuthTicket.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
	}

	/// <summary>
	/// Nested item with three UTF-8 strings and no header; the two ticket replies below carry lists
	/// of these through Serializer.SaveMessage and LoadMessage.
	/// </summary>
	public sealed class IdpAuthTicketItem : IMessage {
		public const int nMsgID = 151975178;

		public IdpAuthTicketItem():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "IdpAuthTicketItem";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			// The three strings are counted in the same order Save writes and Load reads them:
			// code, id, then ticket.
			len += Serializer.GetStringLength(idpCode, "utf-8");
			len += Serializer.GetStringLength(idpId, "utf-8");
			len += Serializer.GetStringLength(idpAuthTicket, "utf-8");
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveString(stream, idpCode, "utf-8");
			Serializer.SaveString(stream, idpId, "utf-8");
			Serializer.SaveString(stream, idpAuthTicket, "utf-8");
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != IdpAuthTicketItem.nMsgID) throw new XDRException("IdpAuthTicketItem.Load() - Invalid message identifier");
			}

			// Each string is read back in write order, so swapping two Save calls would silently
			// exchange values rather than fail.
			this.idpCode = Serializer.LoadString(stream, "utf-8");
			this.idpId = Serializer.LoadString(stream, "utf-8");
			this.idpAuthTicket = Serializer.LoadString(stream, "utf-8");
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		/// <summary>
		/// The fields start as null and are only set by Load or by the caller, so a new item has no
		/// string values until one of those assigns them.
		/// </summary>
		private bool bSubMessageFlag;
		public string idpCode;
		public string idpId;
		public string idpAuthTicket;
	}

	/// <summary>
	/// Reply holding a header and a counted list of IdpAuthTicketItem messages.
	/// </summary>
	public sealed class AnsGetIdpAuthTicket : IMessage {
		public const int nMsgID = 108138250;

		public AnsGetIdpAuthTicket():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetIdpAuthTicket";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			len += sizeof(int);			// count for idpAuthTicketItemList
			foreach (IdpAuthTicketItem idpAuthTicketItemListItem in idpAuthTicketItemList) {
				// Each item's size comes from Serializer.GetMessageLength, so the item's own flag
				// setting decides whether its identifier is counted.
				len += Serializer.GetMessageLength(idpAuthTicketItemListItem);
			}

			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			// The item count is written big-endian ahead of the items, so a reader knows how many
			// nested messages to load before reaching the end of this reply.
			stream.Write(IPAddress.HostToNetworkOrder(idpAuthTicketItemList.Count));
			foreach (IdpAuthTicketItem idpAuthTicketItemListItem in idpAuthTicketItemList) {
				Serializer.SaveMessage(stream, idpAuthTicketItemListItem);
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsGetIdpAuthTicket.nMsgID) throw new XDRException("AnsGetIdpAuthTicket.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			// The count is read and converted back from big-endian; zero or a negative value
			// leaves the list empty after the Clear below.
			int idpAuthTicketItemListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			idpAuthTicketItemList.Clear();
			for (int i = 0; i < idpAuthTicketItemListReserve; i++) {
				// A new item is made for each entry, so the list never shares instances with items
				// loaded earlier.
				IdpAuthTicketItem idpAuthTicketItemListItem = new IdpAuthTicketItem();
				Serializer.LoadMessage(stream, idpAuthTicketItemListItem);
				idpAuthTicketItemList.Add(idpAuthTicketItemListItem);
			}
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<IdpAuthTicketItem> idpAuthTicketItemList = new List<IdpAuthTicketItem>();
	}

	/// <summary>
	/// Same layout as AnsSetIdpAuthTicket, a header alone; only the identifier tells the two apart
	/// on the wire.
	/// </summary>
	public sealed class AnsSetGameIdpAuthTicket : IMessage {
		public const int nMsgID = 59144058;

		public AnsSetGameIdpAuthTicket():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsSetGameIdpAuthTicket";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			// Only the header follows the optional identifier, so this length is the identifier's
			// size plus the header's.
			len += Serializer.GetMessageLength(header);
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Because the layout matches AnsSetIdpAuthTicket, this identifier check is the
				// only thing that stops one being loaded as the other.
				if(_len != AnsSetGameIdpAuthTicket.nMsgID) throw new XDRException("AnsSetGameIdpAuthTicket.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
	}

	/// <summary>
	/// Same layout as AnsGetIdpAuthTicket, a header and a counted list of IdpAuthTicketItem, told
	/// apart from it only by its identifier.
	/// </summary>
	public sealed class AnsGetGameIdpAuthTicket : IMessage {
		public const int nMsgID = 254737066;

		public AnsGetGameIdpAuthTicket():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetGameIdpAuthTicket";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			len += sizeof(int);			// count for idpAuthTicketItemList
			foreach (IdpAuthTicketItem idpAuthTicketItemListItem in idpAuthTicketItemList) {
				// Must use the same per-item length call as AnsGetIdpAuthTicket, since both encode
				// their items through Serializer.SaveMessage.
				len += Serializer.GetMessageLength(idpAuthTicketItemListItem);
			}

			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(idpAuthTicketItemList.Count));
			foreach (IdpAuthTicketItem idpAuthTicketItemListItem in idpAuthTicketItemList) {
				Serializer.SaveMessage(stream, idpAuthTicketItemListItem);
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsGetGameIdpAuthTicket.nMsgID) throw new XDRException("AnsGetGameIdpAuthTicket.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			int idpAuthTicketItemListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			idpAuthTicketItemList.Clear();
			for (int i = 0; i < idpAuthTicketItemListReserve; i++) {
				// Items are built fresh and loaded through Serializer.LoadMessage, mirroring how
				// Save wrote them with Serializer.SaveMessage.
				IdpAuthTicketItem idpAuthTicketItemListItem = new IdpAuthTicketItem();
				Serializer.LoadMessage(stream, idpAuthTicketItemListItem);
				idpAuthTicketItemList.Add(idpAuthTicketItemListItem);
			}
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<IdpAuthTicketItem> idpAuthTicketItemList = new List<IdpAuthTicketItem>();
	}

	/// <summary>
	/// Reply consisting of a header only, encoded as the optional identifier followed by the
	/// header.
	/// </summary>
	public sealed class AnsSetGameRecommender : IMessage {
		public const int nMsgID = 84182154;

		public AnsSetGameRecommender():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsSetGameRecommender";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				// Throws when the leading int differs from this class's identifier, before the
				// header is read.
				if(_len != AnsSetGameRecommender.nMsgID) throw new XDRException("AnsSetGameRecommender.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
	}

	/// <summary>
	/// Reply holding a header and a counted list of member numbers, with no map after it.
	/// </summary>
	public sealed class AnsGetGameRecommender : IMessage {
		public const int nMsgID = 138916746;

		public AnsGetGameRecommender():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetGameRecommender";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			// One 4-byte count plus one long per member follows the header; with two members the
			// body after the header is 4 bytes plus two long lengths.
			len += sizeof(int);			// count for memberNoList
			foreach (long memberNoListItem in memberNoList) {
				len += Serializer.GetLongLength(memberNoListItem);
			}

			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long memberNoListItem in memberNoList) {
				Serializer.SaveLong(stream, memberNoListItem);
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsGetGameRecommender.nMsgID) throw new XDRException("AnsGetGameRecommender.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			// The count read here must be the one Save wrote right after the header; a header that
			// consumed more or fewer bytes would shift this read.
			int memberNoListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			memberNoList.Clear();
			for (int i = 0; i < memberNoListReserve; i++) {
				long memberNoListItem = Serializer.LoadLong(stream);
				memberNoList.Add(memberNoListItem);
			}
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
	}

	/// <summary>
	/// Reply with a header, a list of member numbers and a map from member number to a UTF-8
	/// string, laid out like AnsGetMemberPhoneNoList.
	/// </summary>
	public sealed class AnsGetPhotoUrlList : IMessage {
		public const int nMsgID = 71462874;

		public AnsGetPhotoUrlList():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetPhotoUrlList";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			len += sizeof(int);			// count for memberNoList
			foreach (long memberNoListItem in memberNoList) {
				len += Serializer.GetLongLength(memberNoListItem);
			}

			// The map's count takes 4 bytes even when the map is empty, matching the direct
			// stream.Write in Save.
			len += sizeof(int);			// count for photoUrlMap
			foreach(KeyValuePair<long, string> photoUrlMapItem in photoUrlMap) {
				len += Serializer.GetLongLength(photoUrlMapItem.Key);
				len += Serializer.GetStringLength(photoUrlMapItem.Value, "utf-8");
			}
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long memberNoListItem in memberNoList) {
				Serializer.SaveLong(stream, memberNoListItem);
			}
			// The map is written after the whole list, so the reader has to finish the list before
			// it can find the map's count.
			stream.Write(IPAddress.HostToNetworkOrder(photoUrlMap.Count));
			foreach(KeyValuePair<long, string> photoUrlMapItemKeyValue in photoUrlMap) {
				Serializer.SaveLong(stream, photoUrlMapItemKeyValue.Key);
				Serializer.SaveString(stream, photoUrlMapItemKeyValue.Value, "utf-8");
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsGetPhotoUrlList.nMsgID) throw new XDRException("AnsGetPhotoUrlList.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			int memberNoListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			memberNoList.Clear();
			for (int i = 0; i < memberNoListReserve; i++) {
				long memberNoListItem = Serializer.LoadLong(stream);
				memberNoList.Add(memberNoListItem);
			}

			// Read after the list for the same reason; Load takes the two collections in the order
			// Save wrote them.
			int photoUrlMapReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			photoUrlMap.Clear();
			for(int i = 0; i < photoUrlMapReserve; i++) {
				long photoUrlMapItemKey = Serializer.LoadLong(stream);
				string photoUrlMapItemValue = Serializer.LoadString(stream, "utf-8");
				// A repeated key in the stream makes Add throw, leaving this map partly filled and
				// the list already loaded.
				photoUrlMap.Add(photoUrlMapItemKey, photoUrlMapItemValue);
			}
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
		public Dictionary<long, string> photoUrlMap = new Dictionary<long, string>(); //key, value
	}

	/// <summary>
	/// Reply with a header, a list of member numbers and a map from member number to a UTF-8
	/// string, in the same layout as the two map replies above.
	/// </summary>
	public sealed class AnsGetLastLoginDeviceKeyList : IMessage {
		public const int nMsgID = 267166090;

		public AnsGetLastLoginDeviceKeyList():base() {
			this.bSubMessageFlag = false; 
		}
		public override int GetID() { 
			return nMsgID;
		}
		public override string GetName() {
			return "AnsGetLastLoginDeviceKeyList";
		}
		public override int GetLength() {
			int len = 0;

			if(!this.bSubMessageFlag) {
				len += Serializer.GetIntLength(nMsgID);
			}

			len += Serializer.GetMessageLength(header);
			len += sizeof(int);			// count for memberNoList
			foreach (long memberNoListItem in memberNoList) {
				len += Serializer.GetLongLength(memberNoListItem);
			}

			// Each entry adds a long key and a UTF-8 string value; the string's size comes from
			// Serializer.GetStringLength with the same encoding name Save uses.
			len += sizeof(int);			// count for deviceKeyMap
			foreach(KeyValuePair<long, string> deviceKeyMapItem in deviceKeyMap) {
				len += Serializer.GetLongLength(deviceKeyMapItem.Key);
				len += Serializer.GetStringLength(deviceKeyMapItem.Value, "utf-8");
			}
			return len;
		}
		public override void Save(BinaryWriter stream) { 

			if(!this.bSubMessageFlag) {
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}

			Serializer.SaveMessage(stream, header);
			stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long memberNoListItem in memberNoList) {
				Serializer.SaveLong(stream, memberNoListItem);
			}
			// The entry count comes from the dictionary's Count, so it always equals the number of
			// pairs the loop below writes.
			stream.Write(IPAddress.HostToNetworkOrder(deviceKeyMap.Count));
			foreach(KeyValuePair<long, string> deviceKeyMapItemKeyValue in deviceKeyMap) {
				Serializer.SaveLong(stream, deviceKeyMapItemKeyValue.Key);
				Serializer.SaveString(stream, deviceKeyMapItemKeyValue.Value, "utf-8");
			}
		}
		public override void Load(BinaryReader stream) { 

			if(!this.bSubMessageFlag) {
				int _len = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if(_len != AnsGetLastLoginDeviceKeyList.nMsgID) throw new XDRException("AnsGetLastLoginDeviceKeyList.Load() - Invalid message identifier");
			}

			Serializer.LoadMessage(stream, header);

			int memberNoListReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			memberNoList.Clear();
			for (int i = 0; i < memberNoListReserve; i++) {
				long memberNoListItem = Serializer.LoadLong(stream);
				memberNoList.Add(memberNoListItem);
			}

			// Read only after all list entries, since the map's count sits directly behind the
			// last member number.
			int deviceKeyMapReserve = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			deviceKeyMap.Clear();
			for(int i = 0; i < deviceKeyMapReserve; i++) {
				long deviceKeyMapItemKey = Serializer.LoadLong(stream);
				string deviceKeyMapItemValue = Serializer.LoadString(stream, "utf-8");
				// Keys must be unique here; a stream with the same member number twice throws from
				// Add.
				deviceKeyMap.Add(deviceKeyMapItemKey, deviceKeyMapItemValue);
			}
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag) {
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag() {
			return this.bSubMessageFlag;
		}



		/// <summary>
		/// Kept private, so callers change it only through SetSubMessageFlag and read it through
		/// GetSubMessageFlag.
		/// </summary>
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
		public Dictionary<long, string> deviceKeyMap = new Dictionary<long, string>(); //key, value
	}
}
