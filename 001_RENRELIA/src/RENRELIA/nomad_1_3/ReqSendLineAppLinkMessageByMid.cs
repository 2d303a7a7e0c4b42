/*
 * Serializes a request to send a link message from one member to a list of receivers identified by
 * strings, along with several text and link strings. The sender number precedes the receiver list
 * on the wire even though the list is declared first. GetLength, Save and Load must all keep that
 * same order, with the identifier prefix first unless the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqSendLineAppLinkMessageByMid : IMessage
	{
		public	const int nMsgID = 226024090;

		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		/// <summary>
		/// Serialized after senderMemberNo. Each entry is a separate UTF-8 string, so the list's
		/// encoded size depends on its contents and not only on its count.
		/// </summary>
		public 	List<string>	receiverMidList = new List<string>();
		public 	long	senderMemberNo;
		public 	string	text;
		public 	string	previewUrl;
		public 	string	subText;
		public 	string	altText;
		public 	string	linkText;
		public 	string	iLinkUri;
		public 	string	aLinkUri;

		public ReqSendLineAppLinkMessageByMid()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqSendLineAppLinkMessageByMid";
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
			// Four bytes for the receiver count plus each string's own GetStringLength, so two
			// receivers cost sizeof(int) plus two string lengths.
			nLength += sizeof(int);
			foreach (string val in this.receiverMidList)
			{
				nLength += Serializer.GetStringLength(val, "utf-8");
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
			// The count is written raw in network byte order to match the ReadInt32 and
			// NetworkToHostOrder pair in Load.
			stream.Write(IPAddress.HostToNetworkOrder(this.receiverMidList.Count));
			foreach (string val in this.receiverMidList)
			{
				Serializer.SaveString(stream, val, "utf-8");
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
				// A mismatched identifier throws XDRException before the header is read, leaving
				// every field unchanged.
				if (msg_id != nMsgID) throw new XDRException("ReqSendLineAppLinkMessageByMid.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			senderMemberNo = Serializer.LoadLong(stream);
			// Clearing first stops a reused instance from appending to receivers left by an
			// earlier load; a zero or negative count leaves the list empty.
			this.receiverMidList.Clear();
			int receiverMidListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for(int i=0; i<receiverMidListLength; i++)
			{
				string val = Serializer.LoadString(stream, "utf-8");
				this.receiverMidList.Add(val);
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
