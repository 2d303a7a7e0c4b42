/*
 * Serializes a reply holding a header, a list of Mail2 objects and a totalCount integer. It
 * matches the other list replies except that its elements are Mail2, so Mail and Mail2 data are
 * not interchangeable here. The order is the ID unless the sub-message flag is set, then the
 * header, a 4-byte big-endian count, the elements, and totalCount.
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
	public sealed class AnsGetReceivedGameMails6 : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 20048266;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Load builds each element as Mail2, so GetLength, Save and Load all depend on Mail2's own
		/// encoding.
		/// </summary>
		public System.Collections.Generic.List<Mail2> mailList = new System.Collections.Generic.List<Mail2>();
		public int totalCount;
		
		public  AnsGetReceivedGameMails6()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetReceivedGameMails6";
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
			// Count first, then elements: Load uses this number as its loop bound, so it must
			// equal the number of SaveMessage calls below.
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
				if(_msgid != AnsGetReceivedGameMails6.nMsgID) throw new XDRException( "AnsGetReceivedGameMails6.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			{
				mailList.Clear();
				int _n3 = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				Mail2 elem;
				for( int _i4 = 0; _i4 < _n3; _i4++ )
				{
					// A fresh Mail2 for each entry; reusing one object would leave every list slot
					// pointing at the last element read.
					elem = new Mail2();
					Serializer.LoadMessage( stream, elem );
					mailList.Add( elem );
				}
			}
			totalCount = Serializer.LoadInt( stream );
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
