/*
 * Encodes a request of a header, four UTF-8 strings and two 64-bit values, offsetNum and count,
 * and decodes it back into the same fields. GetLength, Save and Load walk the fields in the same
 * order, and the message ID leads only while the sub-message flag is false. Load overwrites every
 * field in place and reads into the existing header object. Unlike the opponent-list requests,
 * this message has no variable-length part apart from the strings.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoMateProposedFromList : IMessage
	{
		/// <summary>
		/// Checked against the first int on Load when the flag is false.
		/// </summary>
		public const int nMsgID = 171327866;
		public ReqHeader header = new ReqHeader( );
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		/// <summary>
		/// Both longs are written with SaveLong and read with LoadLong, and GetLongLength counts
		/// their size in GetLength.
		/// </summary>
		public long	offsetNum;
		public long	count;
		private bool bSubMessageFlag;

		public ReqAmigoMateProposedFromList()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoMateProposedFromList";
		}

		public override int GetLength()
		{
			int nBodySize = 0;
			if ( false == bSubMessageFlag )
				nBodySize += Translator.Serializer.GetIntLength( nMsgID );
			nBodySize += Translator.Serializer.GetMessageLength( header );
			nBodySize += Translator.Serializer.GetStringLength( serviceDomain, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( oauthProvider, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( gameNo, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( memberNo, "utf-8" );
			// The two longs come last in the byte count, in the same order Save writes them.
			nBodySize += Translator.Serializer.GetLongLength( offsetNum );
			nBodySize += Translator.Serializer.GetLongLength( count );
			return nBodySize;
		}

		public override void Save(BinaryWriter stream)
		{
			// Leaving out the ID here, but not on the reading side, would make Load take the
			// header's first bytes as the ID.
			if ( false == bSubMessageFlag)
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			Translator.Serializer.SaveMessage( stream, header );
			Translator.Serializer.SaveString( stream, serviceDomain, "utf-8" );
			Translator.Serializer.SaveString( stream, oauthProvider, "utf-8" );
			Translator.Serializer.SaveString( stream, gameNo, "utf-8" );
			Translator.Serializer.SaveString( stream, memberNo, "utf-8" );
			Translator.Serializer.SaveLong( stream, offsetNum );
			Translator.Serializer.SaveLong( stream, count );
		}

		public override void Load(BinaryReader stream)
		{ 
			if ( false == bSubMessageFlag ) {
				int nMessageID;				
				nMessageID = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// A mismatch throws before the header is touched, so a stream meant for another
				// message type is not partly loaded.
				if ( nMessageID != nMsgID ) 
					throw new XDRException( "ReqAmigoMateProposedFromList.Load() - Invalid message identifier" );				
			}
			// The header is read into the existing object, not a new one.
			Translator.Serializer.LoadMessage( stream, header );
			serviceDomain = Translator.Serializer.LoadString( stream, "utf-8" );
			oauthProvider = Translator.Serializer.LoadString( stream, "utf-8" );
			gameNo = Translator.Serializer.LoadString( stream, "utf-8" );
			memberNo = Translator.Serializer.LoadString( stream, "utf-8" );
			offsetNum = Translator.Serializer.LoadLong( stream );
			count = Translator.Serializer.LoadLong( stream );
		}

		/// <summary>
		/// All three encoding methods check this flag, so changing it between GetLength and Save
		/// makes the computed length wrong.
		/// </summary>
		public override void SetSubMessageFlag( bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
}
