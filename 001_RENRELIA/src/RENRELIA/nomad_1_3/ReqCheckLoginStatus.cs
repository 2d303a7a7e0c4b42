/*
 * Encodes and decodes a short request: an optional identifier, the header and common-data
 * sub-messages, a UTF-8 session string, and one string dictionary with a big-endian Int32 count
 * prefix. GetLength mirrors Save field by field, and Load reads the same sequence back. Adding a
 * field therefore means inserting it at the same position in all three methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqCheckLoginStatus : RENRELIA.XDR.IMessage
	{
		public const int	nMsgID 					= 0x0b47112a;
		private bool 		bSubMessageFlag;

		public ReqHeader				header 			= new ReqHeader();
		public LoginReqCommonData		commonData		= new LoginReqCommonData();
		/// <summary>
		/// Goes on the wire between the common data and the dictionary; its position must match in
		/// GetLength, Save and Load.
		/// </summary>
		public string	sessionAuthData;

		public Dictionary<string, string> extraData		= new Dictionary<string, string>();

		public ReqCheckLoginStatus()
		{
			bSubMessageFlag 	= false;
		}

		public override int GetID ()
		{
			return 0x0b47112a;
		}

		public override string GetName ()
		{
			return "ReqCheckLoginStatus";
		}

		public override int GetLength()
		{
			int iSize = 0;

			if(false == bSubMessageFlag)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetIntLength (nMsgID);
			}
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(commonData);
			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (sessionAuthData, "utf-8");

			// Counts the Int32 prefix; an empty dictionary still costs these 4 bytes.
			iSize += 4;
			foreach(KeyValuePair<string, string> item in extraData)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Key, "utf-8");
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Value, "utf-8");
			}

			return iSize;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag)
			{
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, commonData);
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, sessionAuthData, "utf-8");

			stream.Write (IPAddress.HostToNetworkOrder (extraData.Count));
			foreach(KeyValuePair<string, string> item in extraData)
			{
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Key, "utf-8");
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Value, "utf-8");
			}
		}

		public override void Load(BinaryReader stream)
		{
			if (false == bSubMessageFlag)
			{
				int iTemp = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				// Rejects a stream whose first Int32 is a different message's identifier before
				// any field is touched.
				if(iTemp != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException ("ReqCheckLoginStatus.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, commonData);
			sessionAuthData = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");

			// Cleared so that repeated Load calls do not merge entries. A key repeated in the
			// stream makes Add throw, and a count of zero or less leaves the dictionary empty.
			extraData.Clear();
			int size_extraData = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int i=0; i<size_extraData; ++i)
			{
				string key = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				string value = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				extraData.Add(key, value);
			}
		}

		/// <summary>
		/// Must be set identically on both ends, because when it is true the identifier is neither
		/// written nor expected.
		/// </summary>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;		
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}

	}
}
