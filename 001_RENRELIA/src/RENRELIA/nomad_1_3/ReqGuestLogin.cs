/*
 * Serializes a request made of the header and common-data sub-messages, two UTF-8 string
 * dictionaries and two trailing strings, in that order, optionally preceded by a big-endian Int32
 * message identifier. GetLength predicts the byte count Save produces by visiting the same fields
 * under the same flag test, and Load consumes them in the same sequence. The layout matches the
 * auto-login request above, minus the long and the signed-byte list between the dictionaries and
 * the strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGuestLogin : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Written and checked only when the sub-message flag is false; GetID returns the same
		/// literal.
		/// </summary>
		public const int	nMsgID 					= 0x0cbc704a;
		private bool 		bSubMessageFlag;

		public ReqHeader				header 			= new ReqHeader();
		public LoginReqCommonData		commonData		= new LoginReqCommonData();

		public Dictionary<string, string> biData		= new Dictionary<string, string>();

		public Dictionary<string, string> extraData		= new Dictionary<string, string>();
		public string	endpoint;
		public string	extraDataInfo;

		public ReqGuestLogin()
		{
			bSubMessageFlag 	= false;
		}

		public override int GetID ()
		{
			return 0x0cbc704a;
		}

		public override string GetName ()
		{
			return "ReqGuestLogin";
		}

		public override int GetLength()
		{
			int iSize = 0;

			// A sub-message is written without its identifier, so the identifier's length is
			// counted only here, on the top-level path.
			if(false == bSubMessageFlag)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetIntLength (nMsgID);
			}
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(commonData);

			// Each dictionary adds a 4-byte count plus both strings of every pair. With the flag
			// true and both dictionaries empty, the collections add just 8 bytes.
			iSize += 4;
			foreach(KeyValuePair<string, string> item in biData)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Key, "utf-8");
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Value, "utf-8");
			}

			iSize += 4;
			foreach(KeyValuePair<string, string> item in extraData)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Key, "utf-8");
				iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength(item.Value, "utf-8");
			}

			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (endpoint, "utf-8");
			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (extraDataInfo, "utf-8");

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

			// Count first, in network order, so that Load knows how many key/value pairs to read.
			stream.Write (IPAddress.HostToNetworkOrder (biData.Count));
			foreach(KeyValuePair<string, string> item in biData)
			{
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Key, "utf-8");
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Value, "utf-8");
			}

			stream.Write (IPAddress.HostToNetworkOrder (extraData.Count));
			foreach(KeyValuePair<string, string> item in extraData)
			{
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Key, "utf-8");
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Value, "utf-8");
			}
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, endpoint, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, extraDataInfo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (false == bSubMessageFlag)
			{
				int iTemp = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				// A mismatch throws before the header is read, leaving the earlier field values
				// untouched.
				if(iTemp != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException ("ReqGuestLogin.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, commonData);

			// Clearing keeps a reused instance from mixing old and new entries; a repeated key in
			// the stream makes Add throw.
			biData.Clear();
			int size_biData = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int i=0; i<size_biData; ++i)
			{
				string key = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				string value = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				biData.Add(key, value);
			}

			extraData.Clear();
			int size_extraData = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int i=0; i<size_extraData; ++i)
			{
				string key = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				string value = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				extraData.Add(key, value);
			}
			// The two strings are read last because Save writes them last; moving either one
			// shifts every byte after it.
			endpoint = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
			extraDataInfo = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
		}

		/// <summary>
		/// Call before GetLength, Save or Load so that all three agree on whether the identifier is
		/// present.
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
