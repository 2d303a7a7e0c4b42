/*
 * Seven sealed IMessage classes each encode and decode one binary message that has a fixed integer
 * identifier and a set of public fields. For each message, GetLength adds up the encoded size,
 * Save writes the fields to a BinaryWriter, and Load reads them back in the same order after
 * checking the identifier. A per-instance sub-message flag, set through SetSubMessageFlag, decides
 * whether the leading identifier is present, so one class can be encoded with or without that
 * prefix. Serializer handles the nested header, member and encryption parts, while the signed-byte
 * ticket lists use a count-prefixed layout written inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// Carries a header, member data, encryption data and four scalar fields; its wire layout
	/// matches AnsDeviceLogin and AnsGuestLogin field for field, and only the identifier and names
	/// differ.
	/// </summary>
	public sealed class AnsManualLoginByOAuth : IMessage
	{
		/// <summary>
		/// Must equal the literal used in GetID, GetLength, Save and Load, which repeat the number
		/// instead of referring to this constant; changing one without the others makes Load reject
		/// streams that Save produced.
		/// </summary>
		public const int nMsgID = 9453338;
		/// <summary>
		/// When true, the identifier prefix is left out of the computed length, the written bytes
		/// and the read bytes alike; all three methods must see the same value or every later field
		/// is misaligned by the prefix.
		/// </summary>
		private bool bSubMessageFlag;
		public string extra;
		public string returnMessage;
		public bool firstLogin;
		public string itemDeliveryInfo;
		/// <summary>
		/// Load passes these existing objects to Serializer.LoadMessage instead of assigning new
		/// ones, so the initializers provide the instances that get read into.
		/// </summary>
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public LoginAnsEncryptData encryptData = new LoginAnsEncryptData();

		public AnsManualLoginByOAuth()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 9453338;
		}

		public override string GetName()
		{
			return "AnsManualLoginByOAuth";
		}

		/// <summary>
		/// The sum follows the exact field order of Save; if a field is added, its length term must
		/// be added here too or a buffer sized from this value will not match what Save writes.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(9453338);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetMessageLength(this.encryptData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetStringLength(this.returnMessage, "utf-8");
			num += Serializer.GetBooleanLength(this.firstLogin);
			return num + Serializer.GetStringLength(this.itemDeliveryInfo, "utf-8");
		}

		/// <summary>
		/// Wire order is header, memberData, encryptData, extra, returnMessage, firstLogin,
		/// itemDeliveryInfo, which differs from the order the fields are declared in; Load must
		/// read in this same sequence.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				// The identifier is converted to network (big-endian) byte order before
				// BinaryWriter writes it, because BinaryWriter itself writes integers
				// little-endian.
				stream.Write(IPAddress.HostToNetworkOrder(9453338));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveMessage(stream, this.encryptData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
			Serializer.SaveBoolean(stream, this.firstLogin);
			Serializer.SaveString(stream, this.itemDeliveryInfo, "utf-8");
		}

		/// <summary>
		/// The identifier check runs before any field is touched, so a mismatch leaves the object
		/// unchanged; a failure later in the sequence leaves the fields already read overwritten.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				// Reads four bytes and swaps them back from network order so they can be compared
				// with the host-order constant.
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 9453338)
				{
					throw new XDRException("AnsManualLoginByOAuth.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			Serializer.LoadMessage(stream, this.encryptData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
			this.firstLogin = Serializer.LoadBoolean(stream);
			this.itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Callers set this before GetLength, Save or Load; flipping it between the Save and the
		/// Load of the same bytes shifts every later field by the identifier.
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
	/// Has no member or encryption parts: after the header it carries two longs, two ints and three
	/// strings.
	/// </summary>
	public sealed class AnsGetRecommendLoginType : IMessage
	{
		public const int nMsgID = 146473674;
		private bool bSubMessageFlag;
		public long sessionID;
		public long serverTime;
		public int loginTypeRecommendedByServer;
		public int lastLoggedInIDPCode;
		public string lastLoggedInIDPUserID;
		public string defaultNickname;
		public string returnMessage;
		public AnsHeader header = new AnsHeader();

		public AnsGetRecommendLoginType()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 146473674;
		}

		public override string GetName()
		{
			return "AnsGetRecommendLoginType";
		}

		/// <summary>
		/// With the flag clear, the total is the identifier length plus the header length, two long
		/// lengths, two int lengths and three string lengths, in the order Save writes them.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(146473674);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetLongLength(this.sessionID);
			num += Serializer.GetLongLength(this.serverTime);
			num += Serializer.GetIntLength(this.loginTypeRecommendedByServer);
			num += Serializer.GetIntLength(this.lastLoggedInIDPCode);
			num += Serializer.GetStringLength(this.lastLoggedInIDPUserID, "utf-8");
			num += Serializer.GetStringLength(this.defaultNickname, "utf-8");
			return num + Serializer.GetStringLength(this.returnMessage, "utf-8");
		}

		/// <summary>
		/// Fixed-width numbers come first, then the three variable-length strings; Load relies on
		/// this order.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(146473674));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveLong(stream, this.sessionID);
			Serializer.SaveLong(stream, this.serverTime);
			Serializer.SaveInt(stream, this.loginTypeRecommendedByServer);
			Serializer.SaveInt(stream, this.lastLoggedInIDPCode);
			Serializer.SaveString(stream, this.lastLoggedInIDPUserID, "utf-8");
			Serializer.SaveString(stream, this.defaultNickname, "utf-8");
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
		}

		/// <summary>
		/// Throws XDRException if the first four bytes, read in network order, are not this
		/// message's identifier; with the sub-message flag set, no identifier is read and the first
		/// bytes are taken as the header.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 146473674)
				{
					throw new XDRException("AnsGetRecommendLoginType.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			this.sessionID = Serializer.LoadLong(stream);
			this.serverTime = Serializer.LoadLong(stream);
			this.loginTypeRecommendedByServer = Serializer.LoadInt(stream);
			this.lastLoggedInIDPCode = Serializer.LoadInt(stream);
			this.lastLoggedInIDPUserID = Serializer.LoadString(stream, "utf-8");
			this.defaultNickname = Serializer.LoadString(stream, "utf-8");
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Only stores the value; it takes effect the next time GetLength, Save or Load runs.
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
	/// Same layout as AnsManualLoginByOAuth and AnsGuestLogin; a stream written by one is rejected
	/// by another only because the leading identifier differs, and with the sub-message flag set on
	/// both, nothing in the bytes tells them apart.
	/// </summary>
	public sealed class AnsDeviceLogin : IMessage
	{
		public const int nMsgID = 245219674;
		private bool bSubMessageFlag;
		public string extra;
		public string returnMessage;
		public bool firstLogin;
		public string itemDeliveryInfo;
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public LoginAnsEncryptData encryptData = new LoginAnsEncryptData();

		public AnsDeviceLogin()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 245219674;
		}

		public override string GetName()
		{
			return "AnsDeviceLogin";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(245219674);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetMessageLength(this.encryptData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetStringLength(this.returnMessage, "utf-8");
			num += Serializer.GetBooleanLength(this.firstLogin);
			return num + Serializer.GetStringLength(this.itemDeliveryInfo, "utf-8");
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(245219674));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveMessage(stream, this.encryptData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
			Serializer.SaveBoolean(stream, this.firstLogin);
			Serializer.SaveString(stream, this.itemDeliveryInfo, "utf-8");
		}

		/// <summary>
		/// Fields are assigned one after another as they are read, mirroring Save exactly.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 245219674)
				{
					throw new XDRException("AnsDeviceLogin.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			Serializer.LoadMessage(stream, this.encryptData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
			this.firstLogin = Serializer.LoadBoolean(stream);
			this.itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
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
	/// Uses the shared seven-field layout again; the ordering rules noted on AnsManualLoginByOAuth
	/// apply here unchanged.
	/// </summary>
	public sealed class AnsGuestLogin : IMessage
	{
		public const int nMsgID = 116110618;
		private bool bSubMessageFlag;
		public string extra;
		public string returnMessage;
		public bool firstLogin;
		public string itemDeliveryInfo;
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public LoginAnsEncryptData encryptData = new LoginAnsEncryptData();

		public AnsGuestLogin()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 116110618;
		}

		public override string GetName()
		{
			return "AnsGuestLogin";
		}

		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(116110618);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetMessageLength(this.encryptData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetStringLength(this.returnMessage, "utf-8");
			num += Serializer.GetBooleanLength(this.firstLogin);
			return num + Serializer.GetStringLength(this.itemDeliveryInfo, "utf-8");
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(116110618));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveMessage(stream, this.encryptData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
			Serializer.SaveBoolean(stream, this.firstLogin);
			Serializer.SaveString(stream, this.itemDeliveryInfo, "utf-8");
		}

		/// <summary>
		/// Rejects a stream whose leading identifier differs, and this is what keeps a device or
		/// OAuth stream from being decoded as this message when the prefix is present.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 116110618)
				{
					throw new XDRException("AnsGuestLogin.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			Serializer.LoadMessage(stream, this.encryptData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
			this.firstLogin = Serializer.LoadBoolean(stream);
			this.itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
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
	/// Extends the shared seven-field layout with a ticket identifier and a ticket byte list, both
	/// placed between extra and returnMessage on the wire.
	/// </summary>
	public sealed class AnsLoginByOAuth : IMessage
	{
		public const int nMsgID = 218222474;
		private bool bSubMessageFlag;
		public string extra;
		public long nextAutoLoginTicketID;
		public string returnMessage;
		public bool firstLogin;
		public string itemDeliveryInfo;
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public LoginAnsEncryptData encryptData = new LoginAnsEncryptData();
		/// <summary>
		/// Held as a list of signed bytes; Load clears and refills this same list object, so
		/// references taken to it before a Load see the new contents.
		/// </summary>
		public List<sbyte> nextAutoLoginTicket = new List<sbyte>();

		public AnsLoginByOAuth()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 218222474;
		}

		public override string GetName()
		{
			return "AnsLoginByOAuth";
		}

		/// <summary>
		/// For the ticket part, a three-element ticket adds the fixed 4 for the count plus three
		/// GetSByteLength terms, one per element.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(218222474);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetMessageLength(this.encryptData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetLongLength(this.nextAutoLoginTicketID);
			// Accounts for the Int32 count that Save writes with stream.Write, which BinaryWriter
			// always emits as four bytes.
			num += 4;
			foreach (sbyte b in this.nextAutoLoginTicket)
			{
				num += Serializer.GetSByteLength(b);
			}
			num += Serializer.GetStringLength(this.returnMessage, "utf-8");
			num += Serializer.GetBooleanLength(this.firstLogin);
			return num + Serializer.GetStringLength(this.itemDeliveryInfo, "utf-8");
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(218222474));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveMessage(stream, this.encryptData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveLong(stream, this.nextAutoLoginTicketID);
			// The element count is written directly in network order instead of through
			// Serializer, and Load reads it back the same way.
			stream.Write(IPAddress.HostToNetworkOrder(this.nextAutoLoginTicket.Count));
			foreach (sbyte value in this.nextAutoLoginTicket)
			{
				Serializer.SaveSByte(stream, value);
			}
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
			Serializer.SaveBoolean(stream, this.firstLogin);
			Serializer.SaveString(stream, this.itemDeliveryInfo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 218222474)
				{
					throw new XDRException("AnsLoginByOAuth.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			Serializer.LoadMessage(stream, this.encryptData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.nextAutoLoginTicketID = Serializer.LoadLong(stream);
			// Cleared first so that reusing an instance for a second Load replaces the ticket
			// instead of appending to the old bytes.
			this.nextAutoLoginTicket.Clear();
			// A count of zero or a negative count runs the loop no times and leaves the ticket
			// empty; otherwise the count alone decides how many elements are read.
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				sbyte item = Serializer.LoadSByte(stream);
				this.nextAutoLoginTicket.Add(item);
			}
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
			this.firstLogin = Serializer.LoadBoolean(stream);
			this.itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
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
	/// Identical wire layout to AnsLoginByOAuth, including the count-prefixed ticket; only the
	/// identifier and names differ.
	/// </summary>
	public sealed class AnsAutoLogin : IMessage
	{
		public const int nMsgID = 22535306;
		private bool bSubMessageFlag;
		public string extra;
		public long nextAutoLoginTicketID;
		public string returnMessage;
		public bool firstLogin;
		public string itemDeliveryInfo;
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public LoginAnsEncryptData encryptData = new LoginAnsEncryptData();
		public List<sbyte> nextAutoLoginTicket = new List<sbyte>();

		public AnsAutoLogin()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 22535306;
		}

		public override string GetName()
		{
			return "AnsAutoLogin";
		}

		/// <summary>
		/// Ticket size is counted as 4 plus one GetSByteLength term per element, so an empty ticket
		/// still contributes 4.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(22535306);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetMessageLength(this.encryptData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetLongLength(this.nextAutoLoginTicketID);
			num += 4;
			foreach (sbyte b in this.nextAutoLoginTicket)
			{
				num += Serializer.GetSByteLength(b);
			}
			num += Serializer.GetStringLength(this.returnMessage, "utf-8");
			num += Serializer.GetBooleanLength(this.firstLogin);
			return num + Serializer.GetStringLength(this.itemDeliveryInfo, "utf-8");
		}

		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(22535306));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveMessage(stream, this.encryptData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveLong(stream, this.nextAutoLoginTicketID);
			// The count goes first so the reader knows how many signed-byte entries follow before
			// returnMessage.
			stream.Write(IPAddress.HostToNetworkOrder(this.nextAutoLoginTicket.Count));
			foreach (sbyte value in this.nextAutoLoginTicket)
			{
				Serializer.SaveSByte(stream, value);
			}
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
			Serializer.SaveBoolean(stream, this.firstLogin);
			Serializer.SaveString(stream, this.itemDeliveryInfo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 22535306)
				{
					throw new XDRException("AnsAutoLogin.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			Serializer.LoadMessage(stream, this.encryptData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.nextAutoLoginTicketID = Serializer.LoadLong(stream);
			this.nextAutoLoginTicket.Clear();
			// The loop below runs exactly this many times, reading one signed byte per pass.
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				sbyte item = Serializer.LoadSByte(stream);
				this.nextAutoLoginTicket.Add(item);
			}
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
			this.firstLogin = Serializer.LoadBoolean(stream);
			this.itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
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
	/// Shorter than the login layouts: it has no encryption data, firstLogin or itemDeliveryInfo,
	/// and returnMessage is the last field on the wire.
	/// </summary>
	public sealed class AnsMappingByOAuth : IMessage
	{
		public const int nMsgID = 156468346;
		private bool bSubMessageFlag;
		public string extra;
		public long nextAutoLoginTicketID;
		public string returnMessage;
		public AnsHeader header = new AnsHeader();
		public LoginAnsMemberData memberData = new LoginAnsMemberData();
		public List<sbyte> nextAutoLoginTicket = new List<sbyte>();

		public AnsMappingByOAuth()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return 156468346;
		}

		public override string GetName()
		{
			return "AnsMappingByOAuth";
		}

		/// <summary>
		/// Terms follow Save: identifier (unless the sub-message flag is set), header, memberData,
		/// extra, ticket ID, 4 for the count, each ticket element, then returnMessage.
		/// </summary>
		public override int GetLength()
		{
			int num = 0;
			if (!this.bSubMessageFlag)
			{
				num += Serializer.GetIntLength(156468346);
			}
			num += Serializer.GetMessageLength(this.header);
			num += Serializer.GetMessageLength(this.memberData);
			num += Serializer.GetStringLength(this.extra, "utf-8");
			num += Serializer.GetLongLength(this.nextAutoLoginTicketID);
			num += 4;
			foreach (sbyte b in this.nextAutoLoginTicket)
			{
				num += Serializer.GetSByteLength(b);
			}
			return num + Serializer.GetStringLength(this.returnMessage, "utf-8");
		}

		/// <summary>
		/// Writes memberData directly after header with no encryption block, so a reader expecting
		/// the seven-field login layout would misread everything after memberData.
		/// </summary>
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(156468346));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveMessage(stream, this.memberData);
			Serializer.SaveString(stream, this.extra, "utf-8");
			Serializer.SaveLong(stream, this.nextAutoLoginTicketID);
			stream.Write(IPAddress.HostToNetworkOrder(this.nextAutoLoginTicket.Count));
			foreach (sbyte value in this.nextAutoLoginTicket)
			{
				Serializer.SaveSByte(stream, value);
			}
			Serializer.SaveString(stream, this.returnMessage, "utf-8");
		}

		/// <summary>
		/// Mirrors Save field for field; reading stops after returnMessage and leaves any following
		/// bytes in the stream for the caller.
		/// </summary>
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (num != 156468346)
				{
					throw new XDRException("AnsMappingByOAuth.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, this.header);
			Serializer.LoadMessage(stream, this.memberData);
			this.extra = Serializer.LoadString(stream, "utf-8");
			this.nextAutoLoginTicketID = Serializer.LoadLong(stream);
			// Clearing keeps a reused instance from carrying ticket bytes over from an earlier
			// Load.
			this.nextAutoLoginTicket.Clear();
			int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < num2; i++)
			{
				sbyte item = Serializer.LoadSByte(stream);
				this.nextAutoLoginTicket.Add(item);
			}
			this.returnMessage = Serializer.LoadString(stream, "utf-8");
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
