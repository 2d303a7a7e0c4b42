/*
 * Serializes a reply with a header and a variable-length list of Mail objects. After the ID (left
 * out when the sub-message flag is set) and the header, the list goes on the wire as a 4-byte
 * big-endian count followed by each Mail in list order. Load clears and rebuilds mailList from
 * that count, so the object can be reused for several loads.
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
	public sealed class AnsGetReceivedGameMails : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 49788362;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		public System.Collections.Generic.List<Mail> mailList = new System.Collections.Generic.List<Mail>();
		
		public  AnsGetReceivedGameMails()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetReceivedGameMails";
		}
		
		public override int GetLength()
		{
			int _n = 0;
			
			if( this.bSubMessageFlag == false )
			{
				_n = _n + Serializer.GetIntLength( nMsgID );
			}
			_n = _n + Serializer.GetMessageLength( header );
			// Four bytes for the element count that Save writes with BinaryWriter.Write(int); for
			// example, two mails of 20 and 30 bytes add 4 + 20 + 30 = 54 to the total.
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
				if(_msgid != AnsGetReceivedGameMails.nMsgID) throw new XDRException( "AnsGetReceivedGameMails.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			{
				// Clearing first keeps a second Load from appending to the entries of an earlier
				// one.
				mailList.Clear();
				int _n3 = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				Mail elem;
				// A count of zero or below runs no iterations and leaves the list empty.
				for( int _i4 = 0; _i4 < _n3; _i4++ )
				{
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
