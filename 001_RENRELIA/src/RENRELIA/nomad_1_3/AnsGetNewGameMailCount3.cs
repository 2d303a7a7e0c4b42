/*
 * Serializes a header plus a mailCount integer under its own ID, which Load checks so that a
 * different message in the stream fails instead of being parsed. The field order is the ID when
 * the sub-message flag is false, then header, then mailCount, in GetLength, Save and Load alike.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	// 메시지 정보를 표현하는 클래스입니다.
	public sealed class AnsGetNewGameMailCount3 : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 214695274;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		public int mailCount;
		
		public  AnsGetNewGameMailCount3()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetNewGameMailCount3";
		}
		
		public override int GetLength()
		{
			int _n = 0;
			
			if( this.bSubMessageFlag == false )
			{
				_n = _n + Serializer.GetIntLength( nMsgID );
			}
			// It adds the same parts Save writes, in the same order, so the total only matches
			// Save's output while both see the same flag value.
			_n = _n + Serializer.GetMessageLength( header );
			_n = _n + Serializer.GetIntLength( mailCount );
			return _n;
		}
		
		public override void Save( BinaryWriter stream )
		{
			if( this.bSubMessageFlag == false )
			{
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			}
			Serializer.SaveMessage( stream, header );
			Serializer.SaveInt( stream, mailCount );
		}
		
		public override void Load( BinaryReader stream )
		{
			if( this.bSubMessageFlag == false )
			{
				int _msgid = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if(_msgid != AnsGetNewGameMailCount3.nMsgID) throw new XDRException( "AnsGetNewGameMailCount3.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			// mailCount is read last, so any change to the header's encoding shifts where this
			// integer is found.
			mailCount = Serializer.LoadInt( stream );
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
