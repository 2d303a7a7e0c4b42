/*
 * Serializes one request to and from a binary stream and predicts its encoded size. GetLength,
 * Save and Load walk the same fields in the same order: an optional message identifier, the header
 * and common-data sub-messages, two string dictionaries, a long, a signed-byte list and two UTF-8
 * strings. Every collection goes out as a big-endian Int32 count followed by its items.
 * SetSubMessageFlag should be called before the other three, because the flag decides whether the
 * identifier is counted, written and checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAutoLogin : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Written first on the wire for a top-level message; GetID returns the same literal, so
		/// the two must change together.
		/// </summary>
		public const int	nMsgID 					= 0x00085c2a;
		/// <summary>
		/// GetLength, Save and Load all read this flag, and the writing and reading sides must use
		/// the same setting or every later field is read from the wrong offset.
		/// </summary>
		private bool 		bSubMessageFlag;

		/// <summary>
		/// Created here so that Load fills these instances in place through LoadMessage and Save
		/// never gets a null sub-message.
		/// </summary>
		public ReqHeader				header 			= new ReqHeader();
		public LoginReqCommonData		commonData		= new LoginReqCommonData();

		public Dictionary<string, string> biData		= new Dictionary<string, string>();

		public Dictionary<string, string> extraData		= new Dictionary<string, string>();
		public long	autoLoginTicketID;
		/// <summary>
		/// Sent as an Int32 count followed by one SaveSByte per element, so its encoded size grows
		/// with Count.
		/// </summary>
		public List<sbyte>	autoLoginTicket		= new List<sbyte>();
		public string	endpoint;
		public string	extraDataInfo;

		public ReqAutoLogin()
		{
			bSubMessageFlag 	= false;
		}

		public override int GetID ()
		{
			return 0x00085c2a;
		}

		public override string GetName ()
		{
			return "ReqAutoLogin";
		}

		/// <summary>
		/// Must add sizes in exactly the order and under the same flag test that Save writes them.
		/// With all three collections empty they contribute only their count prefixes, 4 + 4 + 4 =
		/// 12 bytes.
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

			// These 4 bytes are the Int32 entry count that Save writes before the pairs.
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
			iSize += RENRELIA.XDR.Translator.Serializer.GetLongLength(autoLoginTicketID);

			iSize += 4;
			foreach(sbyte item in autoLoginTicket)
			{
				iSize += RENRELIA.XDR.Translator.Serializer.GetSByteLength(item);
			}

			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (endpoint, "utf-8");
			iSize += RENRELIA.XDR.Translator.Serializer.GetStringLength (extraDataInfo, "utf-8");

			return iSize;
		}

		public override void Save(BinaryWriter stream)
		{
			if (false == bSubMessageFlag)
			{
				// HostToNetworkOrder makes the Int32 big-endian whatever the machine's byte order;
				// Load undoes it with NetworkToHostOrder.
				stream.Write (IPAddress.HostToNetworkOrder (nMsgID));
			}
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.SaveMessage (stream, commonData);

			// Pairs go out in the dictionary's enumeration order, key then value, and Load re-adds
			// them in that stream order.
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
			RENRELIA.XDR.Translator.Serializer.SaveLong (stream, autoLoginTicketID);
			
			stream.Write (IPAddress.HostToNetworkOrder (autoLoginTicket.Count));
			foreach(sbyte item in autoLoginTicket)
			{
				RENRELIA.XDR.Translator.Serializer.SaveSByte (stream, item);
			}

			
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, endpoint, "utf-8");
			RENRELIA.XDR.Translator.Serializer.SaveString (stream, extraDataInfo, "utf-8");
		}

		public override void Load(BinaryReader stream)
		{
			if (false == bSubMessageFlag)
			{
				// The identifier is read and compared before anything else. On a mismatch the
				// exception is thrown after only these 4 bytes are consumed, so no field of this
				// object has changed yet.
				int iTemp = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
				if(iTemp != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException ("ReqAutoLogin.Load() - Invalid message identifier");
				}
			}
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, header);
			RENRELIA.XDR.Translator.Serializer.LoadMessage (stream, commonData);

			// Clearing first leaves a reused instance holding only what this stream carries. A key
			// repeated in the stream makes Add throw, and a zero or negative count reads no pairs.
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
			autoLoginTicketID = RENRELIA.XDR.Translator.Serializer.LoadLong (stream);

			// Cleared for the same reason as the dictionaries, so an earlier Load's bytes are not
			// kept in front of the new ones.
			autoLoginTicket.Clear();
			int size_autoLoginTicket = IPAddress.NetworkToHostOrder (stream.ReadInt32 ());
			for (int i=0; i<size_autoLoginTicket; ++i)
			{
				sbyte element = RENRELIA.XDR.Translator.Serializer.LoadSByte(stream);
				autoLoginTicket.Add (element);
			}

			endpoint = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
			extraDataInfo = RENRELIA.XDR.Translator.Serializer.LoadString (stream, "utf-8");
		}

		/// <summary>
		/// Set to true to embed this message inside another without its leading identifier; the
		/// constructor starts it false.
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
