/*
 * Encodes a request that forwards raw bytes: a request header, sender and receiver member numbers,
 * a game number, a type int, and a count-prefixed list of signed bytes. Save writes these fields
 * in that order, Load reads them back in the same order, and GetLength sums their sizes in that
 * order. Each byte is counted, saved and loaded one at a time through the serializer.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Collections.Generic;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqSendPacket : IMessage
	{
		public const int nMsgID	= 41270922;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public long senderMemberNo;
		public long receiverMemberNo;
		public int gameNo;
		public int type;
		/// <summary>
		/// The bytes are kept as signed values, and their order in the list is their order on the
		/// wire.
		/// </summary>
		public List<sbyte> packet	= new List<sbyte>();

		public ReqSendPacket()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqSendPacket";
		}

		public override int GetLength()
		{
			int length = 0;
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqSendPacket.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetLongLength(this.senderMemberNo);
			length += Serializer.GetLongLength(this.receiverMemberNo);
			length += Serializer.GetIntLength(this.gameNo);
			length += Serializer.GetIntLength(this.type);
			length += sizeof(int);	// add length for Vector length
			// For example, a five-byte packet adds four bytes of count plus five GetSByteLength
			// results.
			foreach (sbyte paper in this.packet)
			{
				length += Serializer.GetSByteLength(paper);
			}
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqSendPacket.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveLong(stream, this.senderMemberNo);
			Serializer.SaveLong(stream, this.receiverMemberNo);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveInt(stream, this.type);
			// The byte count is written as a four-byte big-endian int, which matches the
			// sizeof(int) in GetLength.
			stream.Write(IPAddress.HostToNetworkOrder(this.packet.Count));
			foreach (sbyte paper in this.packet)
			{
				Serializer.SaveSByte(stream, paper);
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != ReqSendPacket.nMsgID) throw new XDRException("ReqSendPacket.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.senderMemberNo = Serializer.LoadLong(stream);
			this.receiverMemberNo = Serializer.LoadLong(stream);
			this.gameNo = Serializer.LoadInt(stream);
			this.type = Serializer.LoadInt(stream);
			// Clearing first keeps bytes from a previous Load of this object out of the packet.
			this.packet.Clear();

			// A count of zero or less leaves the packet empty; otherwise one sbyte is read per
			// entry.
			int packetSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());		
			for (int i = 0; i < packetSize; i++)
			{
				sbyte paper = Serializer.LoadSByte(stream);
				this.packet.Add(paper);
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
