using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	/// <summary>
	/// ReqFinishItemDelivery Message class
	/// </summary>
	public sealed class ReqFinishItemDelivery : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 191471914;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// DeliveryHeader deliveryHeader
		/// </summary>
		public DeliveryHeader deliveryHeader = new DeliveryHeader();

		/// <summary>
		/// Long itemDeliverySequences
		/// </summary>
		public List<long> itemDeliverySequences = new List<long>();

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqFinishItemDelivery()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqFinishItemDelivery";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			// The identifier is counted only for a root message. A sub message is written inside
			// its parent without its own identifier, so this test must match the ones in Save and
			// Load.
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			// The terms must stay in the order and number of the writes in Save, since callers can
			// size a buffer from this total. For a root message with three sequences the total is
			// the identifier length plus the two header lengths, plus 4 for the count, plus three
			// long lengths.
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetMessageLength(deliveryHeader);
			// These four bytes are for the Int32 element count that Save writes before the list.
			// They are counted even when the list is empty.
			length += 4;
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				length += Serializer.GetLongLength(itemDeliverySequencesInfo);
			}
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			// The identifier goes first and only for a root message. The reader's sub message flag
			// must match the writer's, or every later field is read four bytes off.
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			// The write order is the wire layout: header, delivery header, count, sequences. Load
			// reads the same order, and any change must be made in GetLength, Save and Load
			// together.
			Serializer.SaveMessage(stream, header);
			Serializer.SaveMessage(stream, deliveryHeader);
			// The count is written with the writer's own Int32 overload after conversion to
			// network order, so it takes exactly the four bytes that GetLength adds. Load reads it
			// back with ReadInt32 at this same spot.
			stream.Write(IPAddress.HostToNetworkOrder(itemDeliverySequences.Count));
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				Serializer.SaveLong(stream, itemDeliverySequencesInfo);
			}
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			// A sub message has no identifier of its own on the wire, so nothing is read or
			// checked here.
			if( !bSubMessageFlag )
			{
				// The identifier is read before any field, so a message of another type fails here
				// with an XDRException instead of being parsed as this one.
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					throw new XDRException("ReqFinishItemDelivery.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			Serializer.LoadMessage(stream, deliveryHeader);
			// Clearing first lets one instance be loaded again without keeping sequences from an
			// earlier stream.
			itemDeliverySequences.Clear();
			// The count arrives in network byte order and is converted back. A count of zero or
			// below runs the loop zero times and leaves the list empty.
			int itemDeliverySequencesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int itemDeliverySequencesIndex=0; itemDeliverySequencesIndex<itemDeliverySequencesCount; itemDeliverySequencesIndex++)
			{
				long itemDeliverySequencesInfo = Serializer.LoadLong(stream);
				itemDeliverySequences.Add(itemDeliverySequencesInfo);
			}
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			// Set this before calling GetLength, Save or Load. It decides whether the four-byte
			// identifier is counted, written and expected.
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqFinishItemDelivery2 Message class
	/// </summary>
	public sealed class ReqFinishItemDelivery2 : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 134909130;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// DeliveryHeader deliveryHeader
		/// </summary>
		public DeliveryHeader deliveryHeader = new DeliveryHeader();

		/// <summary>
		/// Long itemDeliverySequences
		/// </summary>
		public List<long> itemDeliverySequences = new List<long>();

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqFinishItemDelivery2()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqFinishItemDelivery2";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetMessageLength(deliveryHeader);
			// These four bytes are for the Int32 element count written before the list, and they
			// are counted even when the list is empty.
			length += 4;
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				length += Serializer.GetLongLength(itemDeliverySequencesInfo);
			}
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveMessage(stream, deliveryHeader);
			// The count is written as a raw four-byte Int32 in network order, which matches the 4
			// added in GetLength and the ReadInt32 in Load.
			stream.Write(IPAddress.HostToNetworkOrder(itemDeliverySequences.Count));
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				Serializer.SaveLong(stream, itemDeliverySequencesInfo);
			}
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					// The stream is rejected before any field is read when the leading identifier
					// is not this message's.
					throw new XDRException("ReqFinishItemDelivery2.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			Serializer.LoadMessage(stream, deliveryHeader);
			// Clearing first keeps sequences from an earlier load out of this instance.
			itemDeliverySequences.Clear();
			// A count of zero or below adds no elements.
			int itemDeliverySequencesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int itemDeliverySequencesIndex=0; itemDeliverySequencesIndex<itemDeliverySequencesCount; itemDeliverySequencesIndex++)
			{
				long itemDeliverySequencesInfo = Serializer.LoadLong(stream);
				itemDeliverySequences.Add(itemDeliverySequencesInfo);
			}
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqVerifyDeliveryReceipt Message class
	/// </summary>
	public sealed class ReqVerifyDeliveryReceipt : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 22388186;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// DeliveryHeader deliveryHeader
		/// </summary>
		public DeliveryHeader deliveryHeader = new DeliveryHeader();

		/// <summary>
		/// Long itemDeliverySequences
		/// </summary>
		public List<long> itemDeliverySequences = new List<long>();

		/// <summary>
		/// string deliveryReceipt
		/// </summary>
		public string deliveryReceipt;

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqVerifyDeliveryReceipt()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqVerifyDeliveryReceipt";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetMessageLength(deliveryHeader);
			// These four bytes are for the sequence count. The receipt string follows the list, so
			// its length is added after the per-element terms.
			length += 4;
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				length += Serializer.GetLongLength(itemDeliverySequencesInfo);
			}
			// The receipt is measured as UTF-8, so its share depends on the encoded bytes rather
			// than the character count. It must use the same encoding as SaveString and
			// LoadString.
			length += Serializer.GetStringLength(deliveryReceipt, "utf-8");
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			Serializer.SaveMessage(stream, deliveryHeader);
			stream.Write(IPAddress.HostToNetworkOrder(itemDeliverySequences.Count));
			foreach (long itemDeliverySequencesInfo in itemDeliverySequences)
			{
				Serializer.SaveLong(stream, itemDeliverySequencesInfo);
			}
			// The receipt comes last, after the list, and Load reads it only once every counted
			// sequence has been read.
			Serializer.SaveString(stream, deliveryReceipt, "utf-8");
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					throw new XDRException("ReqVerifyDeliveryReceipt.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			Serializer.LoadMessage(stream, deliveryHeader);
			// Clearing first keeps sequences from an earlier load out of this instance. The
			// receipt field is always overwritten below.
			itemDeliverySequences.Clear();
			int itemDeliverySequencesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int itemDeliverySequencesIndex=0; itemDeliverySequencesIndex<itemDeliverySequencesCount; itemDeliverySequencesIndex++)
			{
				long itemDeliverySequencesInfo = Serializer.LoadLong(stream);
				itemDeliverySequences.Add(itemDeliverySequencesInfo);
			}
			// The receipt must be read after the sequence loop, in the same UTF-8 encoding it was
			// written with.
			deliveryReceipt = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqJpDrametorGetCoinBalance Message class
	/// </summary>
	public sealed class ReqJpDrametorGetCoinBalance : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 228223146;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// string chnl
		/// </summary>
		public string chnl;

		/// <summary>
		/// long memberNo
		/// </summary>
		public long memberNo;

		/// <summary>
		/// string coinType
		/// </summary>
		public string coinType;

		/// <summary>
		/// string reserved
		/// </summary>
		public string reserved;

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqJpDrametorGetCoinBalance()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqJpDrametorGetCoinBalance";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			// The string fields are measured in UTF-8, and their order here must match the write
			// order in Save and the read order in Load: chnl, memberNo, coinType, reserved.
			length += Serializer.GetStringLength(chnl, "utf-8");
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetStringLength(coinType, "utf-8");
			length += Serializer.GetStringLength(reserved, "utf-8");
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			// Fields go out in a fixed positional order with no tags, so inserting or reordering
			// one breaks every reader of this message.
			Serializer.SaveString(stream, chnl, "utf-8");
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveString(stream, coinType, "utf-8");
			Serializer.SaveString(stream, reserved, "utf-8");
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					throw new XDRException("ReqJpDrametorGetCoinBalance.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Fields are read by position alone, so this order must match Save exactly.
			chnl = Serializer.LoadString(stream, "utf-8");
			memberNo = Serializer.LoadLong(stream);
			coinType = Serializer.LoadString(stream, "utf-8");
			reserved = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqJpDrametorChargeCoin Message class
	/// </summary>
	public sealed class ReqJpDrametorChargeCoin : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 95976346;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// string chnl
		/// </summary>
		public string chnl;

		/// <summary>
		/// long memberNo
		/// </summary>
		public long memberNo;

		/// <summary>
		/// string pgId
		/// </summary>
		public string pgId;

		/// <summary>
		/// string coinType
		/// </summary>
		public string coinType;

		/// <summary>
		/// int payAmt
		/// </summary>
		public int payAmt;

		/// <summary>
		/// string location
		/// </summary>
		public string location;

		/// <summary>
		/// string title
		/// </summary>
		public string title;

		/// <summary>
		/// string memo
		/// </summary>
		public string memo;

		/// <summary>
		/// string mgrId
		/// </summary>
		public string mgrId;

		/// <summary>
		/// string svcInf
		/// </summary>
		public string svcInf;

		/// <summary>
		/// string chkDup
		/// </summary>
		public string chkDup;

		/// <summary>
		/// string reserved
		/// </summary>
		public string reserved;

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqJpDrametorChargeCoin()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqJpDrametorChargeCoin";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			// The terms follow the write order in Save one for one. payAmt is an int and is sized
			// with GetIntLength, unlike memberNo, which is a long.
			length += Serializer.GetStringLength(chnl, "utf-8");
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetStringLength(pgId, "utf-8");
			length += Serializer.GetStringLength(coinType, "utf-8");
			length += Serializer.GetIntLength(payAmt);
			length += Serializer.GetStringLength(location, "utf-8");
			length += Serializer.GetStringLength(title, "utf-8");
			length += Serializer.GetStringLength(memo, "utf-8");
			length += Serializer.GetStringLength(mgrId, "utf-8");
			length += Serializer.GetStringLength(svcInf, "utf-8");
			length += Serializer.GetStringLength(chkDup, "utf-8");
			length += Serializer.GetStringLength(reserved, "utf-8");
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			// The layout is positional and has no field tags. payAmt sits between coinType and
			// location and is written as an int, so its width and position must match Load.
			Serializer.SaveString(stream, chnl, "utf-8");
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveString(stream, pgId, "utf-8");
			Serializer.SaveString(stream, coinType, "utf-8");
			Serializer.SaveInt(stream, payAmt);
			Serializer.SaveString(stream, location, "utf-8");
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveString(stream, memo, "utf-8");
			Serializer.SaveString(stream, mgrId, "utf-8");
			Serializer.SaveString(stream, svcInf, "utf-8");
			Serializer.SaveString(stream, chkDup, "utf-8");
			Serializer.SaveString(stream, reserved, "utf-8");
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					throw new XDRException("ReqJpDrametorChargeCoin.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// The fields are read back by position in the same order Save wrote them. A mismatch
			// shifts every later field.
			chnl = Serializer.LoadString(stream, "utf-8");
			memberNo = Serializer.LoadLong(stream);
			pgId = Serializer.LoadString(stream, "utf-8");
			coinType = Serializer.LoadString(stream, "utf-8");
			payAmt = Serializer.LoadInt(stream);
			location = Serializer.LoadString(stream, "utf-8");
			title = Serializer.LoadString(stream, "utf-8");
			memo = Serializer.LoadString(stream, "utf-8");
			mgrId = Serializer.LoadString(stream, "utf-8");
			svcInf = Serializer.LoadString(stream, "utf-8");
			chkDup = Serializer.LoadString(stream, "utf-8");
			reserved = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqJpDrametorUseCoin Message class
	/// </summary>
	public sealed class ReqJpDrametorUseCoin : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 133102394;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// string chnl
		/// </summary>
		public string chnl;

		/// <summary>
		/// long memberNo
		/// </summary>
		public long memberNo;

		/// <summary>
		/// string coinType
		/// </summary>
		public string coinType;

		/// <summary>
		/// string cpId
		/// </summary>
		public string cpId;

		/// <summary>
		/// string itemId
		/// </summary>
		public string itemId;

		/// <summary>
		/// int useAmt
		/// </summary>
		public int useAmt;

		/// <summary>
		/// string location
		/// </summary>
		public string location;

		/// <summary>
		/// string title
		/// </summary>
		public string title;

		/// <summary>
		/// string memo
		/// </summary>
		public string memo;

		/// <summary>
		/// string mgrId
		/// </summary>
		public string mgrId;

		/// <summary>
		/// string svcInf
		/// </summary>
		public string svcInf;

		/// <summary>
		/// string chkDup
		/// </summary>
		public string chkDup;

		/// <summary>
		/// string reserved
		/// </summary>
		public string reserved;

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqJpDrametorUseCoin()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqJpDrametorUseCoin";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			// The terms follow the write order in Save. cpId and itemId come between coinType and
			// useAmt, which differs from the charge message, so the two layouts cannot be shared.
			length += Serializer.GetStringLength(chnl, "utf-8");
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetStringLength(coinType, "utf-8");
			length += Serializer.GetStringLength(cpId, "utf-8");
			length += Serializer.GetStringLength(itemId, "utf-8");
			length += Serializer.GetIntLength(useAmt);
			length += Serializer.GetStringLength(location, "utf-8");
			length += Serializer.GetStringLength(title, "utf-8");
			length += Serializer.GetStringLength(memo, "utf-8");
			length += Serializer.GetStringLength(mgrId, "utf-8");
			length += Serializer.GetStringLength(svcInf, "utf-8");
			length += Serializer.GetStringLength(chkDup, "utf-8");
			length += Serializer.GetStringLength(reserved, "utf-8");
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			// The layout is positional. useAmt is written as an int after itemId, and Load must
			// read it in the same place.
			Serializer.SaveString(stream, chnl, "utf-8");
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveString(stream, coinType, "utf-8");
			Serializer.SaveString(stream, cpId, "utf-8");
			Serializer.SaveString(stream, itemId, "utf-8");
			Serializer.SaveInt(stream, useAmt);
			Serializer.SaveString(stream, location, "utf-8");
			Serializer.SaveString(stream, title, "utf-8");
			Serializer.SaveString(stream, memo, "utf-8");
			Serializer.SaveString(stream, mgrId, "utf-8");
			Serializer.SaveString(stream, svcInf, "utf-8");
			Serializer.SaveString(stream, chkDup, "utf-8");
			Serializer.SaveString(stream, reserved, "utf-8");
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					throw new XDRException("ReqJpDrametorUseCoin.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Read order must match Save exactly, since nothing on the wire marks where each field
			// begins.
			chnl = Serializer.LoadString(stream, "utf-8");
			memberNo = Serializer.LoadLong(stream);
			coinType = Serializer.LoadString(stream, "utf-8");
			cpId = Serializer.LoadString(stream, "utf-8");
			itemId = Serializer.LoadString(stream, "utf-8");
			useAmt = Serializer.LoadInt(stream);
			location = Serializer.LoadString(stream, "utf-8");
			title = Serializer.LoadString(stream, "utf-8");
			memo = Serializer.LoadString(stream, "utf-8");
			mgrId = Serializer.LoadString(stream, "utf-8");
			svcInf = Serializer.LoadString(stream, "utf-8");
			chkDup = Serializer.LoadString(stream, "utf-8");
			reserved = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
	/// <summary>
	/// ReqJpDrametorGetChargeCoinHistory Message class
	/// </summary>
	public sealed class ReqJpDrametorGetChargeCoinHistory : IMessage
	{
		/// <summary>
		/// Message Identifier
		/// </summary>
		public const int nMsgID = 170290714;
    			
		/// <summary>
		/// Is Sub Message or not
		/// </summary>
		private bool bSubMessageFlag;

		/// <summary>
		/// ReqHeader header
		/// </summary>
		public ReqHeader header = new ReqHeader();

		/// <summary>
		/// string chnl
		/// </summary>
		public string chnl;

		/// <summary>
		/// long memberNo
		/// </summary>
		public long memberNo;

		/// <summary>
		/// string coinType
		/// </summary>
		public string coinType;

		/// <summary>
		/// string stDt
		/// </summary>
		public string stDt;

		/// <summary>
		/// string edDt
		/// </summary>
		public string edDt;

		/// <summary>
		/// int pageNo
		/// </summary>
		public int pageNo;

		/// <summary>
		/// int pageSize
		/// </summary>
		public int pageSize;

		/// <summary>
		/// string excludePgIds
		/// </summary>
		public string excludePgIds;

		/// <summary>
		/// string reserved
		/// </summary>
		public string reserved;

		/// <summary>
		/// Constructor
		/// </summary>
		public ReqJpDrametorGetChargeCoinHistory()
		{
			bSubMessageFlag = false;
		}
		/// <summary>
		/// Get message identifier
		/// </summary>
		/// <returns>Message ID</returns>
		public override int GetID()
		{
			return nMsgID;
		}
		/// <summary>
		/// Get message name
		/// </summary>
		/// <returns>Message Name</returns>
		public override string GetName()
		{
			return "ReqJpDrametorGetChargeCoinHistory";
		}

		/// <summary>
		/// Get the Message size
		/// </summary>
		/// <returns>Message size</returns>
		public override int GetLength()
		{
			int length = 0;
			if( !bSubMessageFlag )
			{
				length += Serializer.GetIntLength(nMsgID);
			}
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetStringLength(chnl, "utf-8");
			length += Serializer.GetLongLength(memberNo);
			length += Serializer.GetStringLength(coinType, "utf-8");
			// stDt and edDt are strings here, not numbers, so their size depends on their UTF-8
			// bytes. pageNo and pageSize are ints sized with GetIntLength.
			length += Serializer.GetStringLength(stDt, "utf-8");
			length += Serializer.GetStringLength(edDt, "utf-8");
			length += Serializer.GetIntLength(pageNo);
			length += Serializer.GetIntLength(pageSize);
			length += Serializer.GetStringLength(excludePgIds, "utf-8");
			length += Serializer.GetStringLength(reserved, "utf-8");
			return length;
		}
		
		/// <summary>
		/// Serialize the message
		/// </summary>
		/// <param name="stream">Binary stream for output</param>
		public override void Save(BinaryWriter stream)
		{
			if( !bSubMessageFlag )
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, header);
			// The layout is positional. The two page ints come after the two date strings and
			// before excludePgIds.
			Serializer.SaveString(stream, chnl, "utf-8");
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveString(stream, coinType, "utf-8");
			Serializer.SaveString(stream, stDt, "utf-8");
			Serializer.SaveString(stream, edDt, "utf-8");
			Serializer.SaveInt(stream, pageNo);
			Serializer.SaveInt(stream, pageSize);
			Serializer.SaveString(stream, excludePgIds, "utf-8");
			Serializer.SaveString(stream, reserved, "utf-8");
		}

		/// <summary>
		/// Deserialize the message
		/// </summary>
		/// <param name="stream">Binary stream for input</param>
		public override void Load(BinaryReader stream)
		{
			if( !bSubMessageFlag )
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if( msgID!=nMsgID ) 
				{
					// A mismatched identifier stops the load before any field is read.
					throw new XDRException("ReqJpDrametorGetChargeCoinHistory.Load() - Invalid message identifier");
				}
			}
			Serializer.LoadMessage(stream, header);
			// Read order must match Save, with the two page ints read as ints between edDt and
			// excludePgIds.
			chnl = Serializer.LoadString(stream, "utf-8");
			memberNo = Serializer.LoadLong(stream);
			coinType = Serializer.LoadString(stream, "utf-8");
			stDt = Serializer.LoadString(stream, "utf-8");
			edDt = Serializer.LoadString(stream, "utf-8");
			pageNo = Serializer.LoadInt(stream);
			pageSize = Serializer.LoadInt(stream);
			excludePgIds = Serializer.LoadString(stream, "utf-8");
			reserved = Serializer.LoadString(stream, "utf-8");
		}

		/// <summary>
		/// Set the sub message flag
		/// </summary>
		/// <param name="bSubMessageFlag">true : Sub Message, false : Root Message</param>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		/// <summary>
		/// Query the sub message flag
		/// </summary>
		/// <returns>true : Sub Message, false : Root Message</returns>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	};
}
