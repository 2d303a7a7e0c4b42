/*
 * Serializes a request that adds a UTF-8 provider string and a nested OAuth-data sub-message after
 * the common data, then two string dictionaries and two trailing strings. GetLength, Save and Load
 * each follow that exact sequence, with collections prefixed by a big-endian Int32 count. The
 * sub-message flag, set before these calls, decides whether a leading message identifier is
 * included and verified. Nested messages are handed to the Serializer helpers, which size, write
 * or fill them in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqLoginByOAuth : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// GetID returns this same literal, and Load compares the first Int32 of the stream against
		/// it.
		/// </summary>
		public const int	nMsgID 					= 0x0f8f8e0a;
		private bool 		bSubMessageFlag;

		public ReqHeader				header 			= new ReqHeader();
		public LoginReqCommonData		commonData		= new LoginReqCommonData();
		/// <summary>
		/// Written between the common data and oAuthData, so on the wire it comes before the nested
		/// sub-message.
		/// </summary>
		public string	oAuthProvider;
		/// <summary>
		/// Allocated up front because Load fills the existing object through LoadMessage rather
		/// than replacing it.
		/// </summary>
		public LoginReqOAuthData		oAuthData		= new LoginReqOAuthData();

		public Dictionary<string, string> biData		= new Dictionary<string, string>();

		public Dictionary<string, string> extraData		= new Dictionary<string, string>();
		public string	endpoint;
		public string	extraDataInfo;

		public ReqLoginByOAuth()
		{
			bSubMessageFlag 	= false;
		}

		public override int GetID ()
		{
			return 0x0f8f8e0a;
		}

		public override string GetName ()
		{
			return "ReqLoginByOAuth";
		}

		public override int GetLength()
		{
			int iSize = 0;

			// When the flag is true the identifier bytes are left out, matching Save, which then
			// does not write them.
			if(false == bSubMessageFlag)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetIntLength (nMsgID);
			}
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(commonData);
			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (oAuthProvider, "utf-8");
			// The nested message's size comes from the Serializer, so any change in its layout
			// also changes this total.
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(oAuthData);

			// 4 bytes for the pair count. Two pairs add 4 plus the four encoded string lengths.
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
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, oAuthData);

			// Dictionaries are written in enumeration order, each key followed by its value.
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
				// Reads and checks the identifier before any field; an unexpected value raises
				// XDRException and stops the load.
				int iTemp = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if(iTemp != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException ("ReqLoginByOAuth.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, commonData);
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
			// Must run after the provider string is read, since Save wrote the provider first.
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, oAuthData);

			// Cleared before refilling so that only this stream's pairs remain; a duplicate key in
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
			// The final two strings close the message; nothing after them belongs to this object.
			endpoint = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
			extraDataInfo = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
		}

		/// <summary>
		/// When true, this message can sit inside another without its own identifier.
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
