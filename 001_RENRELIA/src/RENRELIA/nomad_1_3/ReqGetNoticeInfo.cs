/*
 * Encodes a request of a header and a single int gameNo, after an optional 4-byte message ID.
 * GetLength, Save and Load follow this order, and the sub-message flag decides whether the ID is
 * part of the encoding.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqGetNoticeInfo : IMessage
	{
		public const int nMsgID = 127374490;
		public ReqHeader header = new ReqHeader( );
		/// <summary>
		/// Here gameNo is an int written with SaveInt, not a UTF-8 string as in the other requests.
		/// </summary>
		public int gameNo;
		private bool bSubMessageFlag;

		public ReqGetNoticeInfo()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqGetNoticeInfo";
		}

		public override int GetLength()
		{
			int nBodySize = 0;
			if ( false == bSubMessageFlag )
				nBodySize += Translator.Serializer.GetIntLength( nMsgID );
			nBodySize += Translator.Serializer.GetMessageLength( header );
			nBodySize += Translator.Serializer.GetIntLength( gameNo );
			return nBodySize;
		}

		public override void Save(BinaryWriter stream)
		{
			// The ID is byte-swapped with HostToNetworkOrder before BinaryWriter writes it, and
			// Load undoes this.
			if ( false == bSubMessageFlag )
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			Translator.Serializer.SaveMessage( stream, header );
			Translator.Serializer.SaveInt( stream, gameNo );
		}

		public override void Load(BinaryReader stream)
		{ 
			if ( false == bSubMessageFlag ) {
				int nMessageID;				
				nMessageID = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// A wrong ID throws before the header or gameNo is read.
				if ( nMessageID != nMsgID ) 
					throw new XDRException( "ReqGetNoticeInfo.Load() - Invalid message identifier" );				
			}
			Translator.Serializer.LoadMessage( stream, header );
			gameNo = Translator.Serializer.LoadInt( stream );
		}

		/// <summary>
		/// Set this before encoding; all three methods check it.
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
