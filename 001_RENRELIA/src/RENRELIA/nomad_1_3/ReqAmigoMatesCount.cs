/*
 * Carries a request of a header and four UTF-8 strings, serviceDomain, oauthProvider, gameNo and
 * memberNo, with no list or numeric fields. GetLength, Save and Load handle these in the same
 * order, behind an optional leading message ID that the sub-message flag controls. Load checks the
 * ID first and then overwrites each field.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoMatesCount : IMessage
	{
		/// <summary>
		/// This is the first int on the stream when the flag is false; Load throws an XDRException
		/// for any other value.
		/// </summary>
		public const int nMsgID = 48279882;
		public ReqHeader header = new ReqHeader( );
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		private bool bSubMessageFlag;

		public ReqAmigoMatesCount()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoMatesCount";
		}

		public override int GetLength()
		{
			int nBodySize = 0;
			if ( false == bSubMessageFlag )
				nBodySize += Translator.Serializer.GetIntLength( nMsgID );
			// The header's size is counted before the strings because Save writes it first.
			nBodySize += Translator.Serializer.GetMessageLength( header );
			nBodySize += Translator.Serializer.GetStringLength( serviceDomain, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( oauthProvider, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( gameNo, "utf-8" );
			nBodySize += Translator.Serializer.GetStringLength( memberNo, "utf-8" );
			return nBodySize;
		}

		public override void Save(BinaryWriter stream)
		{
			if ( false == bSubMessageFlag)
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			// The header is written right after the optional ID and before the four strings, and
			// Load expects this exact order.
			Translator.Serializer.SaveMessage( stream, header );
			Translator.Serializer.SaveString( stream, serviceDomain, "utf-8" );
			Translator.Serializer.SaveString( stream, oauthProvider, "utf-8" );
			Translator.Serializer.SaveString( stream, gameNo, "utf-8" );
			Translator.Serializer.SaveString( stream, memberNo, "utf-8" );
		}

		public override void Load(BinaryReader stream)
		{ 
			if ( false == bSubMessageFlag ) {
				int nMessageID;				
				nMessageID = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// The check runs before the header is read, so a wrong stream does not change this
				// object.
				if ( nMessageID != nMsgID ) 
					throw new XDRException( "ReqAmigoMatesCount.Load() - Invalid message identifier" );				
			}
			// The header is read into the existing object, and each string field is then replaced
			// by the value read from the stream.
			Translator.Serializer.LoadMessage( stream, header );
			serviceDomain = Translator.Serializer.LoadString( stream, "utf-8" );
			oauthProvider = Translator.Serializer.LoadString( stream, "utf-8" );
			gameNo = Translator.Serializer.LoadString( stream, "utf-8" );
			memberNo = Translator.Serializer.LoadString( stream, "utf-8" );
		}

		/// <summary>
		/// True removes the ID from GetLength, Save and Load together, so all three stay
		/// consistent.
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
