/*
 * Serializes a request holding header and common-data sub-messages, a UTF-8 provider string, a
 * nested OAuth-data sub-message and one string dictionary. GetLength sums the sizes that Save
 * writes, in the same order and under the same sub-message flag test, and Load reads them back in
 * that order. The dictionary is the last item and carries a big-endian Int32 count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqMappingByOAuth : RENRELIA.XDR.IMessage
	{
		public const int	nMsgID 					= 0x0e4e66ea;
		private bool 		bSubMessageFlag;

		public ReqHeader				header 			= new ReqHeader();
		public LoginReqCommonData		commonData		= new LoginReqCommonData();
		public string	oAuthProvider;
		public LoginReqOAuthData		oAuthData		= new LoginReqOAuthData();

		/// <summary>
		/// The only collection here; it is written last and is preceded by its count.
		/// </summary>
		public Dictionary<string, string> biData		= new Dictionary<string, string>();

		public ReqMappingByOAuth()
		{
			bSubMessageFlag 	= false;
		}

		public override int GetID ()
		{
			return 0x0e4e66ea;
		}

		public override string GetName ()
		{
			return "ReqMappingByOAuth";
		}

		/// <summary>
		/// With the flag false and an empty dictionary, the result is the identifier length plus
		/// the four nested or string lengths plus 4 for the zero count.
		/// </summary>
		public override int GetLength()
		{
			int iSize = 0;

			if(false == bSubMessageFlag)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetIntLength (nMsgID);
			}
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(commonData);
			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (oAuthProvider, "utf-8");
			iSize += RENRELIA.XDR.Translator.Serializer.GetMessageLength(oAuthData);

			iSize += 4;
			foreach(KeyValuePair<string, string> item in biData)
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
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, oAuthProvider, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, oAuthData);

			// A zero count is still written, so Load always finds the 4-byte prefix.
			stream.Write (IPAddress.HostToNetworkOrder (biData.Count));
			foreach(KeyValuePair<string, string> item in biData)
			{
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Key, "utf-8");
				RENRELIA.XDR.Translator.Serializer.SaveString (stream, item.Value, "utf-8");
			}

		}

		public override void Load(BinaryReader stream)
		{
			// The identifier check runs only for top-level messages; embedded ones start directly
			// at the header.
			if (false == bSubMessageFlag)
			{
				int iTemp = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if(iTemp != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException ("ReqMappingByOAuth.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, commonData);
			oAuthProvider = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, oAuthData);

			// Cleared so that repeated loads start from empty. A repeated key makes Add throw, and
			// a negative count reads nothing.
			biData.Clear();
			int size_biData = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int i=0; i<size_biData; ++i)
			{
				string key = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				string value = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
				biData.Add(key, value);
			}
		}

		/// <summary>
		/// Must match on the writing and reading sides, because it controls the presence of the
		/// leading identifier.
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
