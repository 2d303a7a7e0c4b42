/*
 * Serializes a request to send a link message from one member to a list of receiver member
 * numbers, with several text and link strings. GetLength, Save and Load share one field order,
 * which is not the declaration order: after the header, the sender number goes on the wire before
 * the receiver list. The identifier prefix is present unless the sub-message flag is set, and Load
 * rejects a stream whose identifier does not match.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqSendLineAppLinkMessageByMemberNo : IMessage
	{
		public	const int nMsgID = 39006698;

		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		/// <summary>
		/// Declared before senderMemberNo but serialized after it; reordering the calls to follow
		/// the declarations would no longer match readers that use the current order.
		/// </summary>
		public 	List<long>	receiverMemberNoList = new List<long>();
		public 	long	senderMemberNo;
		public 	string	text;
		public 	string	previewUrl;
		public 	string	subText;
		public 	string	altText;
		public 	string	linkText;
		public 	string	iLinkUri;
		public 	string	aLinkUri;

		public ReqSendLineAppLinkMessageByMemberNo()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqSendLineAppLinkMessageByMemberNo";
		}

		override public int GetLength()
		{
			int nLength = 0;

			if (!this.bSubMessageFlag)
			{
				nLength += Serializer.GetIntLength(nMsgID);
			}
			nLength += Serializer.GetMessageLength(this.header);
			nLength += Serializer.GetLongLength(senderMemberNo);
			// Four bytes for the receiver count, then one GetLongLength per receiver; two
			// receivers cost sizeof(int) plus two long lengths.
			nLength += sizeof(int);
			foreach (long val in this.receiverMemberNoList)
			{
				nLength += Serializer.GetLongLength(val);
			}
			nLength += Serializer.GetStringLength(this.text, "utf-8");
			nLength += Serializer.GetStringLength(this.previewUrl, "utf-8");
			nLength += Serializer.GetStringLength(this.subText, "utf-8");
			nLength += Serializer.GetStringLength(this.altText, "utf-8");
			nLength += Serializer.GetStringLength(this.linkText, "utf-8");
			nLength += Serializer.GetStringLength(this.iLinkUri, "utf-8");
			nLength += Serializer.GetStringLength(this.aLinkUri, "utf-8");

			return nLength;
		}

		override public void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveLong(stream, senderMemberNo);
			// The count is written raw in network byte order so Load can read it back with
			// ReadInt32 and NetworkToHostOrder.
			stream.Write(IPAddress.HostToNetworkOrder(this.receiverMemberNoList.Count));
			foreach (long val in this.receiverMemberNoList)
			{
				Serializer.SaveLong(stream, val);
			}
			Serializer.SaveString(stream, this.text, "utf-8");
			Serializer.SaveString(stream, this.previewUrl, "utf-8");
			Serializer.SaveString(stream, this.subText, "utf-8");
			Serializer.SaveString(stream, this.altText, "utf-8");
			Serializer.SaveString(stream, this.linkText, "utf-8");
			Serializer.SaveString(stream, this.iLinkUri, "utf-8");
			Serializer.SaveString(stream, this.aLinkUri, "utf-8");
		}

		override public void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msg_id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msg_id != nMsgID) throw new XDRException("ReqSendLineAppLinkMessageByMemberNo.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			senderMemberNo = Serializer.LoadLong(stream);
			// Clearing first keeps a reused instance from holding receivers left by an earlier
			// load; a zero or negative count leaves the list empty.
			this.receiverMemberNoList.Clear();
			int receiverMemberNoListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for(int i=0; i<receiverMemberNoListLength; i++)
			{
				long val = Serializer.LoadLong(stream);
				this.receiverMemberNoList.Add(val);
			}
			// The seven strings follow in the same order Save wrote them.
			this.text = Serializer.LoadString(stream, "utf-8");
			this.previewUrl = Serializer.LoadString(stream, "utf-8");
			this.subText = Serializer.LoadString(stream, "utf-8");
			this.altText = Serializer.LoadString(stream, "utf-8");
			this.linkText = Serializer.LoadString(stream, "utf-8");
			this.iLinkUri = Serializer.LoadString(stream, "utf-8");
			this.aLinkUri = Serializer.LoadString(stream, "utf-8");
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
