/*
 * Encodes a paged request made of a request header, a game number, a member number, an offset, a
 * count, a list of UTF-8 relation code strings and a profile flag. Save writes these in a fixed
 * order and Load reads them back in that order after checking the identifier. GetLength adds up
 * their sizes in the same order. On the wire, offset and count come before the list even though
 * the list is declared first.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Collections.Generic;
using System;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetConditionalGameMateRelations : IMessage
	{
		public const int nMsgID	= 50491498;
		private bool bSubMessageFlag;

		public ReqHeader header	= new ReqHeader();
		public int gameNo;
		public long memberNo;
		public List<String> relationCodeList = new List<String>();
		public int offset;
		public int count;
		public bool setProfile;

		public ReqGetConditionalGameMateRelations()
		{
			this.bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetConditionalGameMateRelations";
		}

		public override int GetLength()
		{
			int length = 0;
			// The identifier is counted only for a top-level message; as a sub-message the
			// encoding begins at the header.
			if (this.bSubMessageFlag == false) length += Serializer.GetIntLength(ReqGetConditionalGameMateRelations.nMsgID);
			length += Serializer.GetMessageLength(header);
			length += Serializer.GetIntLength(this.gameNo);
			length += Serializer.GetLongLength(this.memberNo);
			// Offset and count are counted ahead of the list because Save writes them before it.
			length += Serializer.GetIntLength(this.offset);
			length += Serializer.GetIntLength(this.count);
			length += sizeof(int);	// add length for Vector length
			// Each code adds its own encoded length, so three codes add three string lengths to
			// the four bytes of count.
			foreach (String paper in this.relationCodeList)
			{
				length += Serializer.GetStringLength(paper, "utf-8");
			}
			length += Serializer.GetBooleanLength(this.setProfile);
			return length;
		}

		public override void Save(BinaryWriter stream)
		{
			if (this.bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(ReqGetConditionalGameMateRelations.nMsgID));
			Serializer.SaveMessage(stream, header);
			Serializer.SaveInt(stream, this.gameNo);
			Serializer.SaveLong(stream, this.memberNo);
			Serializer.SaveInt(stream, this.offset);
			Serializer.SaveInt(stream, this.count);
			// The list size goes out as a four-byte big-endian int, which matches the sizeof(int)
			// in GetLength.
			stream.Write(IPAddress.HostToNetworkOrder(this.relationCodeList.Count));
			foreach (String paper in this.relationCodeList)
			{
				Serializer.SaveString(stream, paper, "utf-8");
			}
			Serializer.SaveBoolean(stream, this.setProfile);
		}

		public override void Load(BinaryReader stream)
		{
			if (this.bSubMessageFlag == false)
			{
				// A mismatched identifier throws XDRException before any field is read, so a
				// different message type is not decoded as this one.
				int nCheck = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (nCheck != ReqGetConditionalGameMateRelations.nMsgID) throw new XDRException("ReqGetConditionalGameMateRelations.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, header);
			this.gameNo = Serializer.LoadInt(stream);
			this.memberNo = Serializer.LoadLong(stream);
			this.offset = Serializer.LoadInt(stream);
			this.count = Serializer.LoadInt(stream);
			// Clearing keeps codes from a previous Load of the same object out of the list.
			this.relationCodeList.Clear();

			// A count of zero or less reads no strings and leaves the list empty.
			int relationCodeListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());		
			for (int i = 0; i < relationCodeListSize; i++)
			{
				String paper = Serializer.LoadString(stream, "utf-8");
				this.relationCodeList.Add(paper);
			}
			// The flag is read last, as Save writes it after the list; reading it earlier would
			// shift every later value.
			this.setProfile	= Serializer.LoadBoolean(stream);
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
