/*
 * Encodes and decodes a request with a header, four UTF-8 strings and a list of opponent strings.
 * The layout is: optional 4-byte message ID, header, serviceDomain, oauthProvider, gameNo,
 * memberNo, a 4-byte count, then the opponents in list order. GetLength follows the same sequence
 * as Save, so the size it returns matches the bytes written for the same field values and flag.
 * Load reverses the sequence and rebuilds the list from the count it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using Translator = RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	public sealed class ReqAmigoProposeMates : IMessage
	{
		/// <summary>
		/// Written first unless the sub-message flag is set; Load throws if the value read differs.
		/// </summary>
		public const int nMsgID = 216291066;
		public ReqHeader header = new ReqHeader( );
		public string serviceDomain;
		public string oauthProvider;
		public string gameNo;
		public string memberNo;
		/// <summary>
		/// Starts as an empty list; Save writes as many strings as it holds, and Load replaces its
		/// contents.
		/// </summary>
		public List< string > opponents = new List< string >( );
		private bool bSubMessageFlag;

		public ReqAmigoProposeMates()
		{
			bSubMessageFlag = false;
		}

		public override int GetID()
		{
			return nMsgID;
		}

		public override string GetName()
		{
			return "ReqAmigoProposeMates";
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
			// The count takes 4 bytes, so with two opponents the tail costs 4 plus both string
			// lengths, and with none it costs 4.
			nBodySize += 4;//nArraySize of opponents
			foreach ( string element in opponents ) {
				nBodySize += Translator.Serializer.GetStringLength( element, "utf-8" );
			}
			return nBodySize;
		}

		public override void Save(BinaryWriter stream)
		{
			if ( false == bSubMessageFlag)
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			Translator.Serializer.SaveMessage( stream, header );
			Translator.Serializer.SaveString( stream, serviceDomain, "utf-8" );
			Translator.Serializer.SaveString( stream, oauthProvider, "utf-8" );
			Translator.Serializer.SaveString( stream, gameNo, "utf-8" );
			Translator.Serializer.SaveString( stream, memberNo, "utf-8" );
			// The count goes first so that Load knows how many strings to read.
			stream.Write( IPAddress.HostToNetworkOrder( opponents.Count ) );
			foreach ( string element in opponents )  {
				Translator.Serializer.SaveString( stream, element, "utf-8" );
			}
		}

		public override void Load(BinaryReader stream)
		{ 
			if ( false == bSubMessageFlag ) {
				int nMessageID;				
				nMessageID = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// A mismatch stops Load before any field is changed.
				if ( nMessageID != nMsgID ) 
					throw new XDRException( "ReqAmigoProposeMates.Load() - Invalid message identifier" );				
			}
			Translator.Serializer.LoadMessage( stream, header );
			serviceDomain = Translator.Serializer.LoadString( stream, "utf-8" );
			oauthProvider = Translator.Serializer.LoadString( stream, "utf-8" );
			gameNo = Translator.Serializer.LoadString( stream, "utf-8" );
			memberNo = Translator.Serializer.LoadString( stream, "utf-8" );
			int opponentsCount = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			// Clear runs before the loop so a reused instance holds only the opponents from this
			// stream; a count of zero or below leaves it empty.
			opponents.Clear();
			for ( int i = 0; i < opponentsCount; ++i ) {
				string element = Translator.Serializer.LoadString( stream, "utf-8" );
				opponents.Add( element );
			}
		}

		/// <summary>
		/// The flag is checked by GetLength, Save and Load, so set it before calling any of them.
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
