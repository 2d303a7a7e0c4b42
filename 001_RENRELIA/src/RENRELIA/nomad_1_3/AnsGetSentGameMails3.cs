/*
 * Serializes a reply with a header, a list of Mail objects and a totalCount integer, in the same
 * field layout as AnsGetReceivedGameMails4 but under a different message ID. GetLength, Save and
 * Load share the sequence: the ID (when the sub-message flag is false), the header, a 4-byte
 * big-endian count, each Mail, then totalCount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	// 메시지 정보를 표현하는 클래스입니다.
	public sealed class AnsGetSentGameMails3 : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 215513706;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		public System.Collections.Generic.List<Mail> mailList = new System.Collections.Generic.List<Mail>();
		public int totalCount;
		
		public  AnsGetSentGameMails3()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetSentGameMails3";
		}
		
		public override int GetLength()
		{
			int _n = 0;
			
			if( this.bSubMessageFlag == false )
			{
				_n = _n + Serializer.GetIntLength( nMsgID );
			}
			_n = _n + Serializer.GetMessageLength( header );
			_n = _n + 4;
			foreach( var elem in mailList )
			{
				_n = _n + Serializer.GetMessageLength( elem );
			}
			_n = _n + Serializer.GetIntLength( totalCount );
			return _n;
		}
		
		public override void Save( BinaryWriter stream )
		{
			if( this.bSubMessageFlag == false )
			{
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			}
			Serializer.SaveMessage( stream, header );
			stream.Write( IPAddress.HostToNetworkOrder( mailList.Count ) );
			foreach( var elem in mailList )
			{
				Serializer.SaveMessage( stream, elem );
			}
			Serializer.SaveInt( stream, totalCount );
		}
		
		public override void Load( BinaryReader stream )
		{
			if( this.bSubMessageFlag == false )
			{
				int _msgid = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// Because the layout matches other list replies, this ID comparison is what stops
				// a stream holding one of them from loading here.
				if(_msgid != AnsGetSentGameMails3.nMsgID) throw new XDRException( "AnsGetSentGameMails3.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			{
				mailList.Clear();
				int _n3 = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				Mail elem;
				for( int _i4 = 0; _i4 < _n3; _i4++ )
				{
					elem = new Mail();
					Serializer.LoadMessage( stream, elem );
					mailList.Add( elem );
				}
			}
			// totalCount is independent of mailList.Count; after Load it holds whatever the sender
			// wrote.
			totalCount = Serializer.LoadInt( stream );
		}
		
		public override void SetSubMessageFlag( bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		/// <summary>
		/// Returns the flag last set, which is false unless SetSubMessageFlag was called with true.
		/// </summary>
		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
