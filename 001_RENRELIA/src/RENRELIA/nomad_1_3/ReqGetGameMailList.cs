/*
 * Serializes a request for a list of game mail: a game number, a list of content type codes, a
 * target option string, and an offset and count. GetLength, Save and Load walk the fields in one
 * shared order. The list goes on the wire as a four-byte element count followed by its entries.
 * The identifier prefix is present unless the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqGetGameMailList : IMessage
	{
		public	const int nMsgID = 36566010;

		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		public 	int	gameNo;
		public 	List<int>	contentTypeList = new List<int>();
		public 	string	targetOption;
		public 	int	offset;
		public 	int	count;

		public ReqGetGameMailList()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqGetGameMailList";
		}

		override public int GetLength()
		{
			int nLength = 0;

			if (!this.bSubMessageFlag)
			{
				nLength += Serializer.GetIntLength(nMsgID);
			}
			nLength += Serializer.GetMessageLength(this.header);
			nLength += Serializer.GetIntLength(gameNo);
			// Accounts for the four-byte element count that Save writes before the list; for two
			// entries the list costs sizeof(int) plus two GetIntLength values.
			nLength += sizeof(int);
			foreach (int val in this.contentTypeList)
			{
				nLength += Serializer.GetIntLength(val);
			}
			nLength += Serializer.GetStringLength(this.targetOption, "utf-8");
			nLength += Serializer.GetIntLength(offset);
			nLength += Serializer.GetIntLength(count);

			return nLength;
		}

		override public void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveInt(stream, gameNo);
			// The count goes straight through BinaryWriter in network byte order rather than
			// through Serializer, which matches the raw ReadInt32 in Load.
			stream.Write(IPAddress.HostToNetworkOrder(this.contentTypeList.Count));
			foreach (int val in this.contentTypeList)
			{
				Serializer.SaveInt(stream, val);
			}
			Serializer.SaveString(stream, this.targetOption, "utf-8");
			Serializer.SaveInt(stream, offset);
			Serializer.SaveInt(stream, count);
		}

		override public void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msg_id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msg_id != nMsgID) throw new XDRException("ReqGetGameMailList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			this.gameNo = Serializer.LoadInt(stream);
			// Clearing first means loading into a reused instance replaces the list instead of
			// appending to it; a zero or negative count leaves it empty.
			this.contentTypeList.Clear();
			int contentTypeListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for(int i=0; i<contentTypeListLength; i++)
			{
				int val = Serializer.LoadInt(stream);
				this.contentTypeList.Add(val);
			}
			this.targetOption = Serializer.LoadString(stream, "utf-8");
			this.offset = Serializer.LoadInt(stream);
			this.count = Serializer.LoadInt(stream);
		}

		override public void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		override public bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
