/*
 * Serializes a request to register a timeline activity: target member and template ids, a list of
 * object ids, a string-to-string map, a set of text and URL strings, thumbnail size, an app number
 * and three trailing strings. GetLength, Save and Load must list the fields in exactly the same
 * order, because the stream carries no field names; a change in one has to be made in all three.
 * Both collections are written as a four-byte count in network byte order followed by their
 * entries, and each map entry is its key string followed by its value string. The identifier
 * prefix is written and checked unless the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public  sealed class ReqRegisterLineTimelineActivity : IMessage
	{
		public	const int nMsgID = 102447386;

		private bool bSubMessageFlag;

		public	ReqHeader header = new ReqHeader();
		public 	long	targetMemberNo;
		public 	long	templateId;
		public 	List<long>	objId = new List<long>();
		/// <summary>
		/// Map entries are written in the dictionary's enumeration order. Keys must be unique
		/// because Load rebuilds the map with Add.
		/// </summary>
		public 	Dictionary<string, string> dynamicObj = new Dictionary<string, string>();
		public 	string	title;
		public 	string	text1;
		public 	string	text2;
		public 	string	aTargetUrl;
		public 	string	iTargetUrl;
		public 	string	aMarketUrl;
		public 	string	iMarketUrl;
		public 	string	thumbnailUrl;
		public 	int	thumbnailWidth;
		public 	int	thumbnailHeight;
		public 	long	appSn;
		public 	string	fromDevice;
		public 	string	region;
		public 	string	reserved;

		public ReqRegisterLineTimelineActivity()
		{
			this.bSubMessageFlag = false;
		}

		override public int GetID()
		{
			return nMsgID;
		}

		override public string GetName()
		{
			return "ReqRegisterLineTimelineActivity";
		}

		override public int GetLength()
		{
			int nLength = 0;

			if (!this.bSubMessageFlag)
			{
				nLength += Serializer.GetIntLength(nMsgID);
			}
			nLength += Serializer.GetMessageLength(this.header);
			nLength += Serializer.GetLongLength(targetMemberNo);
			nLength += Serializer.GetLongLength(templateId);
			// Four bytes for the object id count; with three ids the section costs sizeof(int)
			// plus three GetLongLength values.
			nLength += sizeof(int);
			foreach (long val in this.objId)
			{
				nLength += Serializer.GetLongLength(val);
			}
			// Four bytes for the map entry count, then each key and each value sized separately as
			// a UTF-8 string.
			nLength += sizeof(int);
			foreach (KeyValuePair<string, string> pair in this.dynamicObj)
			{
				nLength += Serializer.GetStringLength(pair.Key, "utf-8");
				nLength += Serializer.GetStringLength(pair.Value, "utf-8");
			}
			nLength += Serializer.GetStringLength(this.title, "utf-8");
			nLength += Serializer.GetStringLength(this.text1, "utf-8");
			nLength += Serializer.GetStringLength(this.text2, "utf-8");
			nLength += Serializer.GetStringLength(this.aTargetUrl, "utf-8");
			nLength += Serializer.GetStringLength(this.iTargetUrl, "utf-8");
			nLength += Serializer.GetStringLength(this.aMarketUrl, "utf-8");
			nLength += Serializer.GetStringLength(this.iMarketUrl, "utf-8");
			nLength += Serializer.GetStringLength(this.thumbnailUrl, "utf-8");
			nLength += Serializer.GetIntLength(thumbnailWidth);
			nLength += Serializer.GetIntLength(thumbnailHeight);
			nLength += Serializer.GetLongLength(appSn);
			nLength += Serializer.GetStringLength(this.fromDevice, "utf-8");
			nLength += Serializer.GetStringLength(this.region, "utf-8");
			nLength += Serializer.GetStringLength(this.reserved, "utf-8");

			return nLength;
		}

		override public void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
			{
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			}
			Serializer.SaveMessage(stream, this.header);
			Serializer.SaveLong(stream, targetMemberNo);
			Serializer.SaveLong(stream, templateId);
			// Counts are written raw in network byte order, not through Serializer, and Load reads
			// them back the same way.
			stream.Write(IPAddress.HostToNetworkOrder(this.objId.Count));
			foreach (long val in this.objId)
			{
				Serializer.SaveLong(stream, val);
			}
			stream.Write(IPAddress.HostToNetworkOrder(this.dynamicObj.Count));
			foreach (KeyValuePair<string, string> pair in this.dynamicObj)
			{
				Serializer.SaveString(stream, pair.Key, "utf-8");
				Serializer.SaveString(stream, pair.Value, "utf-8");
			}
			Serializer.SaveString(stream, this.title, "utf-8");
			Serializer.SaveString(stream, this.text1, "utf-8");
			Serializer.SaveString(stream, this.text2, "utf-8");
			Serializer.SaveString(stream, this.aTargetUrl, "utf-8");
			Serializer.SaveString(stream, this.iTargetUrl, "utf-8");
			Serializer.SaveString(stream, this.aMarketUrl, "utf-8");
			Serializer.SaveString(stream, this.iMarketUrl, "utf-8");
			Serializer.SaveString(stream, this.thumbnailUrl, "utf-8");
			Serializer.SaveInt(stream, thumbnailWidth);
			Serializer.SaveInt(stream, thumbnailHeight);
			Serializer.SaveLong(stream, appSn);
			Serializer.SaveString(stream, this.fromDevice, "utf-8");
			Serializer.SaveString(stream, this.region, "utf-8");
			Serializer.SaveString(stream, this.reserved, "utf-8");
		}

		override public void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msg_id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msg_id != nMsgID) throw new XDRException("ReqRegisterLineTimelineActivity.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);

			targetMemberNo = Serializer.LoadLong(stream);
			templateId = Serializer.LoadLong(stream);
			// Clearing before reading keeps a reused instance from accumulating ids across loads.
			this.objId.Clear();
			int objIdLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for(int i=0; i<objIdLength; i++)
			{
				long val = Serializer.LoadLong(stream);
				this.objId.Add(val);
			}
			// Dictionary.Add throws ArgumentException if the stream holds the same key twice, so a
			// duplicate key aborts the load partway through.
			this.dynamicObj.Clear();
			int dynamicObjLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A zero or negative count skips the loop and leaves the map empty.
			for(int i=0; i<dynamicObjLength; i++)
			{
				string var_key = Serializer.LoadString(stream, "utf-8");
				string var_val = Serializer.LoadString(stream, "utf-8");
				this.dynamicObj.Add(var_key, var_val);
			}
			// From here on every field sits at a fixed position, and the eight strings are read
			// back in the order Save wrote them.
			this.title = Serializer.LoadString(stream, "utf-8");
			this.text1 = Serializer.LoadString(stream, "utf-8");
			this.text2 = Serializer.LoadString(stream, "utf-8");
			this.aTargetUrl = Serializer.LoadString(stream, "utf-8");
			this.iTargetUrl = Serializer.LoadString(stream, "utf-8");
			this.aMarketUrl = Serializer.LoadString(stream, "utf-8");
			this.iMarketUrl = Serializer.LoadString(stream, "utf-8");
			this.thumbnailUrl = Serializer.LoadString(stream, "utf-8");
			// Width and height come after the eight strings and before appSn; moving any of these
			// shifts every field read after it.
			thumbnailWidth = Serializer.LoadInt(stream);
			thumbnailHeight = Serializer.LoadInt(stream);
			appSn = Serializer.LoadLong(stream);
			this.fromDevice = Serializer.LoadString(stream, "utf-8");
			this.region = Serializer.LoadString(stream, "utf-8");
			this.reserved = Serializer.LoadString(stream, "utf-8");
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
