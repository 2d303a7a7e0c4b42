/*
 * Serializes a reply with a header and a list of Mail objects, with no trailing total. Save writes
 * the ID unless the sub-message flag is set, then the header, a 4-byte big-endian count and each
 * Mail. Load reads the same sequence back and rebuilds mailList from the count.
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
	public sealed class AnsGetReceivedGameMails3 : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 88353418;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		public System.Collections.Generic.List<Mail> mailList = new System.Collections.Generic.List<Mail>();
		
		public  AnsGetReceivedGameMails3()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetReceivedGameMails3";
		}
		
		public override int GetLength()
		{
			int _n = 0;
			
			if( this.bSubMessageFlag == false )
			{
				_n = _n + Serializer.GetIntLength( nMsgID );
			}
			_n = _n + Serializer.GetMessageLength( header );
			// Even an empty list costs these 4 bytes for its zero count.
			_n = _n + 4;
			foreach( var elem in mailList )
			{
				_n = _n + Serializer.GetMessageLength( elem );
			}
			return _n;
		}
		
		public override void Save( BinaryWriter stream )
		{
			if( this.bSubMessageFlag == false )
			{
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			}
			Serializer.SaveMessage( stream, header );
			// The count is written before the elements and Load reads exactly that many, so it
			// must equal the number of SaveMessage calls that follow.
			stream.Write( IPAddress.HostToNetworkOrder( mailList.Count ) );
			foreach( var elem in mailList )
			{
				Serializer.SaveMessage( stream, elem );
			}
		}
		
		public override void Load( BinaryReader stream )
		{
			if( this.bSubMessageFlag == false )
			{
				int _msgid = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if(_msgid != AnsGetReceivedGameMails3.nMsgID) throw new XDRException( "AnsGetReceivedGameMails3.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			{
				mailList.Clear();
				int _n3 = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				Mail elem;
				for( int _i4 = 0; _i4 < _n3; _i4++ )
				{
					// A new Mail for each iteration keeps every list entry a separate object.
					elem = new Mail();
					Serializer.LoadMessage( stream, elem );
					mailList.Add( elem );
				}
			}
		}
		
		public override void SetSubMessageFlag( bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
